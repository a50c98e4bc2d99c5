/*
 * Subclass of the framework RegularExpressionValidator that, just before rendering, replaces
 * ControlToValidate with the ID returned by Util.FindControlIdForValidator, so the base validator
 * works against that returned ID.
 */
using System;
using System.Security.Permissions;
using System.Web;
using System.Web.UI;

namespace pelbeDex.UI
{
    /// <summary>
    /// Extends <see cref="System.Web.UI.WebControls.RegularExpressionValidator"/>.
    /// </summary>
    [ToolboxData("<{0}:RegularExpressionValidator runat=\"server\" />")]
    [AspNetHostingPermission(SecurityAction.InheritanceDemand, Level = AspNetHostingPermissionLevel.Minimal)]
    [AspNetHostingPermission(SecurityAction.LinkDemand, Level = AspNetHostingPermissionLevel.Minimal)]
    public class RegularExpressionValidator : System.Web.UI.WebControls.RegularExpressionValidator
    {
        protected override void OnPreRender(EventArgs e)
        {
            // This must precede base.OnPreRender, since the base class prepares its validation
            // output from ControlToValidate and has to see the value returned by
            // Util.FindControlIdForValidator.
            ControlToValidate = Util.FindControlIdForValidator(this, ControlToValidate);

            base.OnPreRender(e);
        }
    }
}
