/*
 * Keeps the masked text box working on partial-rendering pages by registering its scripts and
 * client data through the page's ScriptManager. OnInit caches the manager. Both overrides defer to
 * the base class when it is absent or partial rendering is disabled. Script includes also add a
 * browser-specific file chosen from Util.Browser.
 */
using System.Web.UI;
using System;
using System.Security.Permissions;
using System.Web;
using pelbeDex.UI;

namespace pelbeDex.UI.Compatibility
{
    [ToolboxData("<{0}:MaskedTextBox runat=\"server\" />")]
    [AspNetHostingPermission(SecurityAction.LinkDemand, Level = AspNetHostingPermissionLevel.Minimal)]
    [AspNetHostingPermission(SecurityAction.InheritanceDemand, Level = AspNetHostingPermissionLevel.Minimal)]
    public class MaskedTextBox : pelbeDex.UI.MaskedTextBox
    {
        ScriptManager scriptManager;

        internal override void RegisterScriptIncludes()
        {
            if (scriptManager == null || !scriptManager.EnablePartialRendering)
            {
                base.RegisterScriptIncludes();
                return;
            }

            ScriptManager.RegisterClientScriptResource(this, typeof(pelbeDex.UI.MaskedTextBox), "pelbeDex.UI.Javascript.Common.js");
            ScriptManager.RegisterClientScriptResource(this, typeof(pelbeDex.UI.MaskedTextBox), "pelbeDex.UI.Javascript.MaskedTextBox.Common.js");
			// A browser-specific script is added only for InternetExplorer and Gecko; any other
			// Util.Browser value gets just the two common scripts.
			switch (Util.Browser)
			{
				case Browser.InternetExplorer:
					ScriptManager.RegisterClientScriptResource(this, typeof(pelbeDex.UI.MaskedTextBox), "pelbeDex.UI.Javascript.MaskedTextBox.InternetExplorer.js");
					break;
				case Browser.Gecko:
					ScriptManager.RegisterClientScriptResource(this, typeof(pelbeDex.UI.MaskedTextBox), "pelbeDex.UI.Javascript.MaskedTextBox.Gecko.js");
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
            
            // The control's settings from BuildJavascriptArrayItem go in the maskedTextBox expando
            // attribute on its element.
            ScriptManager.RegisterExpandoAttribute(this, this.ClientID, "maskedTextBox", Util.PrepareOutputValue(BuildJavascriptArrayItem()), false);
            // Here ClientID also goes through PrepareOutputValue before being quoted into the
            // shared client array.
            ScriptManager.RegisterArrayDeclaration(this, "pelbeDex_UI_MaskedTextBoxes", "'" + Util.PrepareOutputValue(this.ClientID) + "'");
            // A fixed type and key keep this to one startup script for all masked boxes, declaring
            // the item array before initializing.
            ScriptManager.RegisterStartupScript(this, typeof(pelbeDex.UI.MaskedTextBox), "pelbeDex.UI.MaskedTextBox", "var pelbeDex_MaskedTextBox_Items = new Array();MaskedTextBox_InitializeCompatibility();", true);
        }

        protected override void OnInit(EventArgs e)
        {
            scriptManager = ScriptManager.GetCurrent(this.Page);
            base.OnInit(e);
        }
    }
}
