using System.Web.UI.WebControls;

namespace pelbeDex.UI
{
	/// <summary>
	/// An item posted back from an OrderedListBox's client script, and whether it is new to the
	/// list or moved within it.
	/// </summary>
	internal class PostedItem
	{
		private ListItem m_item;
		private bool m_isNew;
		private bool m_isMoved;

		public PostedItem(ListItem item, bool isNew, bool isMoved)
		{
			m_item = item;
			m_isNew = isNew;
			m_isMoved = isMoved;
		}

		public ListItem Item
		{
			get
			{
				return m_item;
			}
		}

		public bool IsNew
		{
			get
			{
				return m_isNew;
			}
		}

		public bool IsMoved
		{
			get
			{
				return m_isMoved;
			}
		}
	}
}
