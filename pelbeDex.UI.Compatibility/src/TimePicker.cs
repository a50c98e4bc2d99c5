/*
 * Keeps the time picker working on pages whose ScriptManager does partial rendering, by routing
 * its scripts and client data through that manager. OnInit caches the manager. Both overrides
 * defer completely to the base class when it is missing or partial rendering is disabled.
 */
using System.Web.UI;
using System;
using System.Security.Permissions;
using System.Web;
using pelbeDex.UI;
namespace pelbeDex.UI.Compatibility
{
	[ToolboxData("<{0}:TimePicker runat=\"server\" />")]
	[ValidationProperty("PostedTime")]
    [ParseChildren(true)]
    [AspNetHostingPermission(SecurityAction.LinkDemand, Level = AspNetHostingPermissionLevel.Minimal)]
    [AspNetHostingPermission(SecurityAction.InheritanceDemand, Level = AspNetHostingPermissionLevel.Minimal)]
    public class TimePicker : pelbeDex.UI.TimePicker
    {
        ScriptManager scriptManager;

        internal override void RegisterScriptIncludes()
        {
            if (scriptManager == null || !scriptManager.EnablePartialRendering)
            {
                base.RegisterScriptIncludes();
                return;
            }

            // The base type is passed so the embedded scripts are found in the base control's
            // assembly.
            ScriptManager.RegisterClientScriptResource(this, typeof(pelbeDex.UI.TimePicker), "pelbeDex.UI.Javascript.Common.js");
            ScriptManager.RegisterClientScriptResource(this, typeof(pelbeDex.UI.TimePicker), "pelbeDex.UI.Javascript.TimePicker.Common.js");
        }

        internal override void RegisterControlScripts()
        {
            if (scriptManager == null || !scriptManager.EnablePartialRendering)
            {
                base.RegisterControlScripts();
                return;
            }
            
            // Time settings and style settings go in two separate expando attributes, timePickers
            // and timeStyles, on the control's element.
            ScriptManager.RegisterExpandoAttribute(this, this.ClientID, "timePickers", Util.PrepareOutputValue(BuildTimeJavascriptArrayItem()), false);
            ScriptManager.RegisterExpandoAttribute(this, this.ClientID, "timeStyles", Util.PrepareOutputValue(BuildStyleJavascriptArrayItem()), false);
            // Each picker adds its quoted ClientID to one shared client array.
            ScriptManager.RegisterArrayDeclaration(this, "pelbeDex_UI_TimePickers", "'" + this.ClientID + "'");
            // A fixed type and key register this once per page; it declares both client arrays and
            // then calls the initializer.
            ScriptManager.RegisterStartupScript(this, typeof(pelbeDex.UI.TimePicker), "pelbeDex.UI.TimePicker", "var pelbeDex_TimePicker_Pickers = new Array(); var pelbeDex_TimePicker_Styles = new Array(); TimePicker_InitializeCompatibility();", true);
        }

        protected override void OnInit(EventArgs e)
        {
            scriptManager = ScriptManager.GetCurrent(this.Page);
            base.OnInit(e);
        }
    }
}
