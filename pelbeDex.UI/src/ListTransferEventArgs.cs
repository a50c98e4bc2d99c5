/*
 * Carries one list item together with the source and destination list boxes of a transfer, set
 * once in the constructor and exposed read-only.
 */
using System.Web.UI.WebControls;

namespace pelbeDex.UI
{
    public class ListTransferEventArgs : System.EventArgs
    {
		private ListItem listItem;
		private ListBox transferFrom;
		private ListBox transferTo;

        /// <summary>
        /// Stores the arguments as given, with no null checks, so any of the three may be null.
        /// </summary>
        public ListTransferEventArgs(ListItem listItem, ListBox transferFrom, ListBox transferTo)
        {
            this.listItem = listItem;
            this.transferFrom = transferFrom;
            this.transferTo = transferTo;
        }

		public ListItem Item
		{
			get
			{
				return listItem;
			}
		}

		public ListBox TransferFrom
		{
			get
			{
				return transferFrom;
			}
		}

		public ListBox TransferTo
		{
			get
			{
				return transferTo;
			}
		}

    }
    
}
