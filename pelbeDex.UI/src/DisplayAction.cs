namespace pelbeDex.UI
{
	//Define display action types
	public enum DisplayAction
	{
		/// <summary>
		/// Values start at 1, so a default of zero matches no action.
		/// </summary>
		OnClick = 1,
		OnFocus = 2,
		OnMouseOver = 3,
		OnButtonClick = 4
	}
}
