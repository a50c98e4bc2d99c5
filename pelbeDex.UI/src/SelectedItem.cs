namespace pelbeDex.UI
{
	/// <summary>
	/// A selected item of an OrderedListBox with its index before a move: the TransferListItem
	/// of a ListTransfer, under the names that the OrderedListBox uses.
	/// </summary>
	internal class SelectedItem : TransferListItem
	{
		public SelectedItem(int currentIndex, string text, string value) : base(currentIndex, text, value)
		{
		}

		public int CurrentIndex
		{
			get
			{
				return Index;
			}
		}
	}
}
