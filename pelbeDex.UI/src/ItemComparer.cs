/*
 * Orders ListItems for a sort: the constructor fixes one SortType, and Compare casts both
 * arguments to ListItem and compares their Text or Value with culture-aware rules, swapping the
 * operands for the descending orders.
 */
using System;
using System.Collections;
using System.Web.UI.WebControls;

namespace pelbeDex.UI
{
	/// <summary>
	/// Compares two ListItems by text or value, ascending or descending, as the SortType says.
	/// </summary>
	public class ItemComparer : IComparer
	{
		private SortType m_sortType;

		public ItemComparer(SortType sortType)
		{
			m_sortType = sortType;
		}

		public int Compare(object x, object y)
		{
			ListItem first = (ListItem)x;
			ListItem second = (ListItem)y;

			// TextAscending and any value outside the three named cases fall to the default
			// branch, text ascending.
			switch(m_sortType)
			{
				case SortType.TextDescending:
					return String.Compare(second.Text, first.Text, StringComparison.CurrentCulture);
				case SortType.ValueAscending:
					return String.Compare(first.Value, second.Value, StringComparison.CurrentCulture);
				case SortType.ValueDescending:
					return String.Compare(second.Value, first.Value, StringComparison.CurrentCulture);
				default:
					return String.Compare(first.Text, second.Text, StringComparison.CurrentCulture);
			}
		}
	}
}
