/*
 * Thin subclass of the framework CustomValidator whose only change runs just before rendering: it
 * passes ControlToValidate through Util.FindControlIdForValidator and stores the result, so the
 * base validator renders and validates against the returned ID.
 */
using System;
using System.Security.Permissions;
using System.Web;
using System.Web.UI;

namespace pelbeDex.UI
{
    /// <summary>
    /// Extends <see cref="System.Web.UI.WebControls.CustomValidator"/>.
    /// </summary>
    [ToolboxData("<{0}:CustomValidator runat=\"server\" />")]
    [AspNetHostingPermission(SecurityAction.LinkDemand, Level = AspNetHostingPermissionLevel.Minimal)]
    [AspNetHostingPermission(SecurityAction.InheritanceDemand, Level = AspNetHostingPermissionLevel.Minimal)]
    public class CustomValidator : System.Web.UI.WebControls.CustomValidator
    {
        protected override void OnPreRender(EventArgs e)
        {
            // This runs before base.OnPreRender so that the base class, which reads
            // ControlToValidate while preparing its output, already sees the value returned by
            // Util.FindControlIdForValidator.
            ControlToValidate = Util.FindControlIdForValidator(this, ControlToValidate);

            base.OnPreRender(e);
        }
    }
}
