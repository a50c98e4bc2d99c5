using System;
using System.Globalization;
using System.Resources;
using System.Web.UI;

namespace pelbeDex.UI {
	/*
	 * Loader class.
	 * 
	 * Contains some common methods used for loading stuff from
	 * an assembly's resources.
	 * 
	 */
	internal class ResourceHelper {
		/*
		 * Loads a script from a file embedded as a resource into the
		 * UI assembly, and registers it as a script block in the given
		 * page. Has to be called from a control.
		 */
		public static void RegisterScriptBlock(Type ctrlType, Page page, string controlName, string scriptName)
			{
			// The control name is the registration key, so only the first control of a given name
			// on a page loads the script.
			if ( page != null && !page.IsClientScriptBlockRegistered( controlName ) )
				{
				ResourceManager rm = new ResourceManager(ctrlType);
				string script = rm.GetResourceSet(CultureInfo.CurrentCulture, true, true).GetString(scriptName);
				page.RegisterClientScriptBlock( controlName, script );
				}
			}

		public static void RegisterScriptBlock(Type ctrlType, Page page, string controlName, string scriptName, bool useExternal, string externalPath)
		{
			if ( page != null && !page.IsClientScriptBlockRegistered( controlName ) )
			{
				// An empty external path falls back to the embedded resource even when useExternal
				// is true; a null path with useExternal throws.
				if ( ! useExternal || externalPath.Length == 0 )
				{
					ResourceManager rm = new ResourceManager(ctrlType);
					string script = rm.GetResourceSet(CultureInfo.CurrentCulture, true, true).GetString(scriptName);
					page.RegisterClientScriptBlock( controlName, script );
				}
				else
				{
					// The path is inserted into the tag unescaped.
					page.RegisterClientScriptBlock( controlName, "<script language=\"javascript\" src=\"" + externalPath + "\"></script>\n" );
				}
			}
		}
	}
}
