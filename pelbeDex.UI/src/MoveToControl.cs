namespace pelbeDex.UI
{
	/// <summary>
	/// An OrderedListBox that the selected items can be moved or copied to, with the text or
	/// image of its link.
	/// </summary>
	public class MoveToControl
	{
		private string m_controlID = "";
		private string m_text = "";
		private string m_imageUrl = "";
		private bool m_makeCopy = false;
		private bool m_visible = true;

		public string ControlID
		{
			get { return m_controlID; }
			set { m_controlID = value; }
		}

		public string Text
		{
			get { return m_text; }
			set { m_text = value; }
		}

		public string ImageUrl
		{
			get { return m_imageUrl; }
			set { m_imageUrl = value; }
		}

		public bool MakeCopy
		{
			get { return m_makeCopy; }
			set { m_makeCopy = value; }
		}

		public bool Visible
		{
			get { return m_visible; }
			set { m_visible = value; }
		}
	}
}
