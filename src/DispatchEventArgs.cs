/*
 * Event arguments carrying a string array of parameters in paramAry.
 */
using System;

namespace torrelio
{
    public class DispatchEventArgs : EventArgs {
        public string[] paramAry { get; set; }
    }
}
