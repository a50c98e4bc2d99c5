using System.Web.UI.WebControls;

namespace pelbeDex.UI
{
	public delegate void OrderedListBoxEventHandler(object sender, OrderedListBoxEventArgs e);

	/// <summary>
	/// Carries the item an OrderedListBox event is about, and the list it is in (for a move to
	/// another list, that list).
	/// </summary>
	public class OrderedListBoxEventArgs : System.EventArgs
	{
		private ListItem m_item;
		private OrderedListBox m_list;

		public OrderedListBoxEventArgs(ListItem item, OrderedListBox list)
		{
			m_item = item;
			m_list = list;
		}

		public ListItem Item
		{
			get
			{
				return m_item;
			}
		}

		public OrderedListBox List
		{
			get
			{
				return m_list;
			}
		}
	}
}
