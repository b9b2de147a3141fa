/*
 * Event arguments naming the field, column, search and event ids of a grid item search.
 */
using System;

namespace torrelio
{
    public class GridItemSearchEventArgs : EventArgs {
        public string FieldId { get; set; }
        public string ColId { get; set; }
        public string SearchId { get; set; }
        public string EventId { get; set; }
    }
}
