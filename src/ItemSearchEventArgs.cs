/*
 * Event arguments carrying an object id and a search id.
 */
using System;

namespace torrelio
{
    public class ItemSearchEventArgs : EventArgs {
        public string ObjectId { get; set; }
        public string SearchId { get; set; }
    }
}
