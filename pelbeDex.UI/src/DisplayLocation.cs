namespace pelbeDex.UI
{
	//Define display location types
	public enum DisplayLocation
	{
		/// <summary>
		/// Values start at 1, so a default of zero matches no location.
		/// </summary>
		Bottom = 1,
		Left = 2,
		Right = 3,
		Top = 4
	}
}
