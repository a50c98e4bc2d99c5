namespace pelbeDex.UI
{
	//Define title style container
	public enum TitleStyleContainer
	{
		/// <summary>
		/// Layout title text in the default container style
		/// </summary>
		Normal = 0,	
		/// <summary>
		/// Layout title text in the title style container
		/// </summary>
		TitleOnly = 1,
		/// <summary>
		/// Layout title text and content in the title style container
		/// </summary>
		EntirePanel = 2
	}
}
