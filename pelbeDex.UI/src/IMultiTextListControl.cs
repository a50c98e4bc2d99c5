/*
 * Declares the data-binding field names and format string that a multi-text list control exposes.
 */
namespace pelbeDex.UI
{
	public interface IMultiTextListControl
	{
		string DataValueField { get; set; }
		string DataTextField { get; set; }
        string DataTextFields { get; set; }
		string DataTextFormatString { get; set; }
	}
}
