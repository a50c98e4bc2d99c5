namespace pelbeDex.UI
{
	//Define browser types
	internal enum Browser
	{
		/// <summary>
		/// Values are distinct powers of two, so they can be combined as flags.
		/// </summary>
		Unknown = 1,
		InternetExplorer = 2,
		Gecko = 4,
		Opera = 8
	}
}
