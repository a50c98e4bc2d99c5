namespace pelbeDex.UI
{
    /// <summary>
    /// A selected item of the list box a ListTransfer moves from (or of an OrderedListBox), with its
    /// index in that list.
    /// </summary>
    internal class TransferListItem
    {
        private int index;
        private string text;
        private string value;

        public TransferListItem(int index, string text, string value)
        {
            this.index = index;
            this.text = text;
            this.value = value;
        }

        public int Index
        {
            get
            {
                return index;
            }
        }

        public string Text
        {
            get
            {
                return text;
            }
        }

        public string Value
        {
            get
            {
                return value;
            }
        }
    }
}
