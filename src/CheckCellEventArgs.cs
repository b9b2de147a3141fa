/*
 * Event arguments with no members beyond those of EventArgs.
 */
using System;

namespace torrelio
{
    public class CheckCellEventArgs : EventArgs {}
}
