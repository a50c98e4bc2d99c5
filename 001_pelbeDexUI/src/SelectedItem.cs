namespace pelbeDex.UI
{
	/// <summary>
	/// A selected item of an OrderedListBox with its index before a move.
	/// </summary>
	internal class SelectedItem
	{
		private int m_currentIndex;
		private string m_text;
		private string m_value;

		public SelectedItem(int currentIndex, string text, string value)
		{
			m_currentIndex = currentIndex;
			m_text = text;
			m_value = value;
		}

		public int CurrentIndex
		{
			get
			{
				return m_currentIndex;
			}
		}

		public string Text
		{
			get
			{
				return m_text;
			}
		}

		public string Value
		{
			get
			{
				return m_value;
			}
		}
	}
}
