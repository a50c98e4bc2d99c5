namespace pelbeDex.UI
{
	//Define list transfer types
	public enum ListTransferType
	{
		/// <summary>
		/// None comes first, so it is the default value.
		/// </summary>
		None,
		Up,
		Down,
		Delete,
		Control
	}
}
