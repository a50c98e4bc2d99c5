namespace pelbeDex.UI
{
	//Define horizontal alignment types
	public enum HorizontalAlignment
	{
		/// <summary>
		/// Left is zero, so it is the default alignment.
		/// </summary>
		Left = 0,
		Right = 1

	}
}
