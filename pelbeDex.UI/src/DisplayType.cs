/*
 * Six layout choices, each pairing an optional text box or label with a button or image.
 */
namespace pelbeDex.UI
{	
	//Define display type
	public enum DisplayType
	{
		TextBoxButton = 0,
		LabelButton = 1,
		TextBoxImage = 2,
		LabelImage = 3,
		Button = 4,
		Image = 5
	}
}
