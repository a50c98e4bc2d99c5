namespace pelbeDex.UI
{
	//Define the sort orders of an OrderedListBox
	public enum SortType
	{
		/// <summary>
		/// TextAscending is zero, so it is the default sort order.
		/// </summary>
		TextAscending = 0,
		TextDescending = 1,
		ValueAscending = 2,
		ValueDescending = 3
	}
}
