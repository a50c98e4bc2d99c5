/*
 * Lets the FAQ repeater work under partial rendering by sending its scripts, hidden state and
 * per-item data through the page's ScriptManager. OnInit caches the manager, and each override
 * defers to the base class when there is none or partial rendering is off. In partial mode,
 * RegisterRepeaterItemInArray gathers item entries into a semicolon-separated buffer. That buffer
 * is only written out when RegisterControlScripts runs, so items must be registered before the
 * control scripts for them to appear.
 */
using System.Web.UI;
using System;
using System.Security.Permissions;
using System.Web;
using pelbeDex.UI;
using System.Text;

namespace pelbeDex.UI.Compatibility
{
    [ToolboxData("<{0}:FaqRepeater runat=\"server\" />")]
    [ParseChildren(true)]
    [AspNetHostingPermission(SecurityAction.LinkDemand, Level = AspNetHostingPermissionLevel.Minimal)]
    [AspNetHostingPermission(SecurityAction.InheritanceDemand, Level = AspNetHostingPermissionLevel.Minimal)]
    public class FaqRepeater : pelbeDex.UI.FaqRepeater
    {
        /// <summary>
        /// Per-instance buffer of item entries; it stays empty whenever the base path handles item
        /// registration.
        /// </summary>
        StringBuilder repeaterItemArray = new StringBuilder();
        ScriptManager scriptManager;

        internal override void RegisterRepeaterItemInArray(FaqRepeaterItem item)
        {
            if (scriptManager == null || !scriptManager.EnablePartialRendering)
            {
                base.RegisterRepeaterItemInArray(item);
                return;
            }
            
            // The separator goes only between entries, so three items give "a;b;c".
            if (repeaterItemArray.Length > 0)
            {
                repeaterItemArray.Append(";");
            }
            
            repeaterItemArray.Append(BuildRepeaterJavascriptArrayItem(item));
        }

        internal override void RegisterScriptIncludes()
        {
            if (scriptManager == null || !scriptManager.EnablePartialRendering)
            {
                base.RegisterScriptIncludes();
                return;
            }

            // Both resources are typed by the base class so they load from its assembly.
            ScriptManager.RegisterClientScriptResource(this, typeof(pelbeDex.UI.FaqRepeater), "pelbeDex.UI.Javascript.Common.js");
            ScriptManager.RegisterClientScriptResource(this, typeof(pelbeDex.UI.FaqRepeater), "pelbeDex.UI.Javascript.FaqRepeater.Common.js");
        }

        internal override void RegisterControlScripts()
        {
            if (scriptManager == null || !scriptManager.EnablePartialRendering)
            {
                base.RegisterControlScripts();
                return;
            }
            
            // The hidden field under HiddenKey holds what PrepareControlStates returns, so item
            // states travel with each postback, asynchronous ones included.
            ScriptManager.RegisterHiddenField(this, HiddenKey, PrepareControlStates());
            ScriptManager.RegisterExpandoAttribute(this, this.ClientID, "faqRepeaterControl", Util.PrepareOutputValue(BuildControlJavascriptArrayItem()), false);
            // Emits whatever items have been buffered by this point; with none, the attribute is
            // built from an empty string.
            ScriptManager.RegisterExpandoAttribute(this, this.ClientID, "faqRepeaterItems", Util.PrepareOutputValue(repeaterItemArray.ToString()), false);
            ScriptManager.RegisterArrayDeclaration(this, "pelbeDex_FaqRepeaters", "'" + this.ClientID + "'");
            // The fixed type and key register this once per page, declaring both client arrays
            // before the initializer runs.
            ScriptManager.RegisterStartupScript(this, typeof(FaqRepeater), "pelbeDex_UI_FaqRepeater", "var pelbeDex_FaqRepeater_Controls = new Array(); var pelbeDex_FaqRepeater_Items = new Array(); FaqRepeater_InitializeCompatibility();", true);
        }

        protected override void OnInit(EventArgs e)
        {
            scriptManager = ScriptManager.GetCurrent(this.Page);
            base.OnInit(e);
        }
    }
}
