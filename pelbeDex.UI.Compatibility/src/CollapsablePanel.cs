/*
 * Routes the collapsible panel's scripts, state field and client data through the page's
 * ScriptManager so they survive partial-page updates. OnInit caches that manager. Each
 * registration override falls back entirely to the base class when no manager exists or partial
 * rendering is disabled.
 */
using System.Web.UI;
using pelbeDex.UI;
using System;
using System.Security.Permissions;
using System.Web;

namespace pelbeDex.UI.Compatibility
{
	[ToolboxData("<{0}:CollapsablePanel runat=\"server\"></{0}:CollapsablePanel>")]
    [AspNetHostingPermission(SecurityAction.LinkDemand, Level = AspNetHostingPermissionLevel.Minimal)]
    [AspNetHostingPermission(SecurityAction.InheritanceDemand, Level = AspNetHostingPermissionLevel.Minimal)]
	public class CollapsablePanel : pelbeDex.UI.CollapsablePanel
	{
        ScriptManager scriptManager;

        internal override void RegisterScriptIncludes()
        {
            if (scriptManager == null || !scriptManager.EnablePartialRendering)
            {
                base.RegisterScriptIncludes();
                return;
            }

            // Typed by the base class so both embedded scripts resolve from its assembly, with
            // Common.js registered first.
            ScriptManager.RegisterClientScriptResource(this, typeof(pelbeDex.UI.CollapsablePanel), "pelbeDex.UI.Javascript.Common.js");
            ScriptManager.RegisterClientScriptResource(this, typeof(pelbeDex.UI.CollapsablePanel), "pelbeDex.UI.Javascript.CollapsablePanel.Common.js");
        }

        internal override void RegisterControlScripts()
        {
            if (scriptManager == null || !scriptManager.EnablePartialRendering)
            {
                base.RegisterControlScripts();
                return;
            }
            
            // The hidden field named by CurrentStateKey carries the Collapsed value, and
            // registering it via ScriptManager means it is also emitted during asynchronous
            // updates.
            ScriptManager.RegisterHiddenField(this, CurrentStateKey, Util.PrepareOutputValue(Collapsed));
            ScriptManager.RegisterExpandoAttribute(this, this.ClientID, "collapsablePanel", Util.PrepareOutputValue(BuildArrayItem()), false);
            // Every panel instance appends its quoted ClientID to the same client array.
            ScriptManager.RegisterArrayDeclaration(this, "pelbeDex_UI_CollapsablePanels", "'" + this.ClientID + "'");
            // Keyed by type and a fixed name, so all panels share one startup script that declares
            // the item array and then runs the initializer.
            ScriptManager.RegisterStartupScript(this, typeof(CollapsablePanel), "CollapsablePanelInitialize", "var pelbeDex_CollapsablePanel_Items = new Array(); CollapsablePanel_InitializeCompatibility();", true);
        }

        protected override void OnInit(EventArgs e)
        {
            // A null result here, meaning no ScriptManager on the page, makes every override use
            // the base path.
            scriptManager = ScriptManager.GetCurrent(this.Page);
            base.OnInit(e);
        }
	}

	
}
