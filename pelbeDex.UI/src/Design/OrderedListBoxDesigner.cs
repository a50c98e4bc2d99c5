using System.Web.UI.Design;

namespace pelbeDex.UI.Design
{
	/// <summary>
	/// Designer of the OrderedListBox: the control renders itself, list and links, at design time.
	/// </summary>
	public class OrderedListBoxDesigner : ControlDesigner
	{
	}
}
