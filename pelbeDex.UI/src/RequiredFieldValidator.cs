/*
 * Subclass of the framework RequiredFieldValidator that, just before rendering, replaces
 * ControlToValidate with the ID returned by Util.FindControlIdForValidator, so the base validator
 * checks that returned ID.
 */
using System;
using System.Security.Permissions;
using System.Web;
using System.Web.UI;

namespace pelbeDex.UI
{
    /// <summary>
    /// Extends <see cref="System.Web.UI.WebControls.RequiredFieldValidator"/>.
    /// </summary>
    [ToolboxData("<{0}:RequiredFieldValidator runat=\"server\" />")]
    [AspNetHostingPermission(SecurityAction.LinkDemand, Level = AspNetHostingPermissionLevel.Minimal)]
    [AspNetHostingPermission(SecurityAction.InheritanceDemand, Level = AspNetHostingPermissionLevel.Minimal)]
    public class RequiredFieldValidator : System.Web.UI.WebControls.RequiredFieldValidator
    {
        protected override void OnPreRender(EventArgs e)
        {
            // This must precede base.OnPreRender, because the base class prepares its
            // required-field check from ControlToValidate and has to see the returned ID.
            ControlToValidate = Util.FindControlIdForValidator(this, ControlToValidate);

            base.OnPreRender(e);
        }
    }
}
