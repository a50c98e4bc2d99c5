/*
 * Lets the numeric box run under partial rendering by registering its scripts and client data
 * through the page's ScriptManager. OnInit caches the manager. Each override falls back to the
 * base class when there is no manager or partial rendering is off. The include override here is
 * named RegisterIncludeScripts, and it adds one browser-specific script chosen from Util.Browser.
 */
using System.Web.UI;
using System;
using System.Security.Permissions;
using System.Web;
using pelbeDex.UI;
namespace pelbeDex.UI.Compatibility
{

    [ToolboxData("<{0}:NumericBox runat=\"server\" />")]
    [AspNetHostingPermission(SecurityAction.LinkDemand, Level = AspNetHostingPermissionLevel.Minimal)]
    [AspNetHostingPermission(SecurityAction.InheritanceDemand, Level = AspNetHostingPermissionLevel.Minimal)]
	public class NumericBox : pelbeDex.UI.NumericBox
	{
        ScriptManager scriptManager;

        internal override void RegisterIncludeScripts()
        {
            if (scriptManager == null || !scriptManager.EnablePartialRendering)
            {
                base.RegisterIncludeScripts();
                return;
            }
          
            // Resources are typed by the base class so they resolve from its assembly, with
            // Common.js first.
            ScriptManager.RegisterClientScriptResource(this, typeof(pelbeDex.UI.NumericBox), "pelbeDex.UI.Javascript.Common.js");
			ScriptManager.RegisterClientScriptResource(this, typeof(pelbeDex.UI.NumericBox), "pelbeDex.UI.Javascript.NumericBox.Common.js");

			// Gecko and Opera share the Gecko script, InternetExplorer gets its own, and any other
			// browser receives only the common scripts.
			switch (Util.Browser)
			{
				case Browser.InternetExplorer:
					ScriptManager.RegisterClientScriptResource(this, typeof(pelbeDex.UI.NumericBox), "pelbeDex.UI.Javascript.NumericBox.InternetExplorer.js");
					break;
				case Browser.Gecko:
				case Browser.Opera:
					ScriptManager.RegisterClientScriptResource(this, typeof(pelbeDex.UI.NumericBox), "pelbeDex.UI.Javascript.NumericBox.Gecko.js");
					break;
			}
        }

        internal override void RegisterControlScripts()
        {
            if (scriptManager == null || !scriptManager.EnablePartialRendering)
            {
                base.RegisterControlScripts();
                return;
            }
            
            // The value from BuildJavascriptArrayItem goes in the numericBox expando on the
            // control's element.
            ScriptManager.RegisterExpandoAttribute(this, this.ClientID, "numericBox", Util.PrepareOutputValue(BuildJavascriptArrayItem()), false);
            ScriptManager.RegisterArrayDeclaration(this, "pelbeDex_UI_NumericBoxes", "'" + this.ClientID + "'");
            // Keyed by the base type and a fixed name, so one startup script serves every numeric
            // box on the page.
            ScriptManager.RegisterStartupScript(this, typeof(pelbeDex.UI.NumericBox), "pelbeDex.UI.NumericBox", "var pelbeDex_NumericBox_Items = new Array(); NumericBox_InitializeCompatibility();", true);
        }

        protected override void OnInit(EventArgs e)
        {
            // Cached before base.OnInit runs; a null here sends both overrides down the base path.
            scriptManager = ScriptManager.GetCurrent(this.Page);
            base.OnInit(e);
        }
	}
}
