/*
 * Lets the list transfer control keep its client behaviour under partial rendering by registering
 * scripts, hidden list fields and client data through the page's ScriptManager. OnInit caches the
 * manager. Each override hands off to the base class when the manager is missing or partial
 * rendering is off.
 */
using System.Web.UI;
using System;
using System.Security.Permissions;
using System.Web;
using pelbeDex.UI;
namespace pelbeDex.UI.Compatibility
{
    [ToolboxData("<{0}:ListTransfer runat=\"server\" />")]
    [AspNetHostingPermission(SecurityAction.LinkDemand, Level = AspNetHostingPermissionLevel.Minimal)]
    [AspNetHostingPermission(SecurityAction.InheritanceDemand, Level = AspNetHostingPermissionLevel.Minimal)]
    public class ListTransfer : pelbeDex.UI.ListTransfer
    {
        ScriptManager scriptManager;

        internal override void RegisterScriptIncludes()
        {
            if (scriptManager == null || !scriptManager.EnablePartialRendering)
            {
                base.RegisterScriptIncludes();
                return;
            }

            // The base type is passed so the resources come from the base control's assembly.
            ScriptManager.RegisterClientScriptResource(this, typeof(pelbeDex.UI.ListTransfer), "pelbeDex.UI.Javascript.Common.js");
            ScriptManager.RegisterClientScriptResource(this, typeof(pelbeDex.UI.ListTransfer), "pelbeDex.UI.Javascript.ListTransfer.Common.js");
        }

        internal override void RegisterControlScripts()
        {
            if (scriptManager == null || !scriptManager.EnablePartialRendering)
            {
                base.RegisterControlScripts();
                return;
            }
            
            // Each instance adds its quoted ClientID to one client array shared by all transfer
            // controls.
            ScriptManager.RegisterArrayDeclaration(this, "pelbeDex_UI_ListTransfers", "'" + this.ClientID + "'");
            ScriptManager.RegisterExpandoAttribute(this, this.ClientID, "listTransfer", Util.PrepareOutputValue(BuildListTransferJavascriptArrayItem()), false);

            // Each hidden field is registered only when its ID is set; a null or empty ID skips
            // that list.
            if (!string.IsNullOrEmpty(HiddenFromId))
            {
                // The field's value comes from PrepareHiddenList over the source box, and the next
                // block does the same for the target box.
                ScriptManager.RegisterHiddenField(this, HiddenFromId, PrepareHiddenList(this.TransferFromBox));
            }

            if (!string.IsNullOrEmpty(HiddenToId))
            {
                ScriptManager.RegisterHiddenField(this, HiddenToId, PrepareHiddenList(this.TransferToBox));
            }

            // Registered under the base type and a fixed key, so every transfer control on the
            // page shares one startup script.
            ScriptManager.RegisterStartupScript(this, typeof(pelbeDex.UI.ListTransfer), "pelbeDex_UI_ListTransfer", "var pelbeDex_ListTransfer_Items = new Array(); ListTransfer_InitializeCompatibility();", true);
        }

        protected override void OnInit(EventArgs e)
        {
            scriptManager = ScriptManager.GetCurrent(this.Page);
            base.OnInit(e);
        }
    }
}
