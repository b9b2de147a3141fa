using System;

namespace torrelio
{
    public class SelectRowEventArgs : EventArgs {}
}
