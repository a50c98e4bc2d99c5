namespace pelbeDex.UI
{
	/// <summary>
	/// Defines the type of Table cell to use
	/// </summary>
	public enum FaqRepeaterItemType
	{
		/// <summary>
		/// Answer is zero, so an unset item type reads as an answer.
		/// </summary>
		Answer = 0,
		Question = 1,
		Separator = 2,
		Header = 3,
	}
}
