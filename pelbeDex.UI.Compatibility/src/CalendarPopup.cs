/*
 * Keeps the calendar popup's client behaviour working on pages whose ScriptManager does partial
 * rendering. OnInit caches the page's ScriptManager, and both registration overrides check it
 * first. When there is no manager, or partial rendering is off, they hand the whole job to the
 * base class. Otherwise they register through ScriptManager's static methods, so the scripts,
 * expando data and startup code are also sent in asynchronous UpdatePanel responses.
 */
using System.Web.UI;
using System;
using System.Security.Permissions;
using System.Web;
using pelbeDex.UI;
using System.Text;

namespace pelbeDex.UI.Compatibility
{
    [ToolboxData("<{0}:CalendarPopup runat=\"server\" />")]
    [ValidationProperty("PostedDate")]
    [ParseChildren(true)]
    [AspNetHostingPermission(SecurityAction.LinkDemand, Level = AspNetHostingPermissionLevel.Minimal)]
    [AspNetHostingPermission(SecurityAction.InheritanceDemand, Level = AspNetHostingPermissionLevel.Minimal)]
	public class CalendarPopup : pelbeDex.UI.CalendarPopup
	{
        ScriptManager scriptManager;

        internal override void RegisterScriptIncludes()
        {
            if (scriptManager == null || !scriptManager.EnablePartialRendering)
            {
                base.RegisterScriptIncludes();
                return;
            }

            // The base type is passed so the embedded resources are found in the base control's
            // assembly; the shared Common.js is registered before the calendar script.
            ScriptManager.RegisterClientScriptResource(this, typeof(pelbeDex.UI.CalendarPopup), "pelbeDex.UI.Javascript.Common.js");
            ScriptManager.RegisterClientScriptResource(this, typeof(pelbeDex.UI.CalendarPopup), "pelbeDex.UI.Javascript.CalendarPopup.Common.js");
        }

        internal override void RegisterControlScripts()
        {
            if (scriptManager == null || !scriptManager.EnablePartialRendering)
            {
                base.RegisterControlScripts();
                return;
            }
            
            // Expando values are passed with encoding off, so only Util.PrepareOutputValue shapes
            // the text written to the client.
            ScriptManager.RegisterExpandoAttribute(this, this.ClientID, "calendar", Util.PrepareOutputValue(BuildCalendarJavascriptArrayItem()), false);
            ScriptManager.RegisterExpandoAttribute(this, this.ClientID, "calendarStyle", Util.PrepareOutputValue(BuildStyleJavascriptArrayItem()), false);
            
            // Special days are joined with semicolons and no trailing separator: two days give
            // "A;B", and none gives an empty string.
            StringBuilder specialDaysArray = new StringBuilder();
            foreach (SpecialDay sday in SpecialDays)
            {
                if (specialDaysArray.Length > 0)
                {
                    specialDaysArray.Append(";");
                }
                specialDaysArray.Append(BuildSpecialDayJavascriptArrayItem(sday));
            }
            ScriptManager.RegisterExpandoAttribute(this, this.ClientID, "specialDays", Util.PrepareOutputValue(specialDaysArray.ToString()), false);
            // Each instance adds its quoted ClientID to one shared client array, which collects
            // every calendar on the page.
            ScriptManager.RegisterArrayDeclaration(this, "pelbeDex_UI_CalendarPopups", "'" + this.ClientID + "'");
            // A fixed type and key mean this script is registered once however many calendars
            // exist; it declares the client arrays before calling the initializer.
            ScriptManager.RegisterStartupScript(this, typeof(CalendarPopup), "pelbeDex.UI.CalendarPopup", "var pelbeDex_CalendarPopup_Styles = new Array();pelbeDex_CalendarPopup_Calendars = new Array();pelbeDex_CalendarPopup_SpecialDays = new Array();CalendarPopup_InitializeCompatibility();", true);
        }

        protected override void OnInit(EventArgs e)
        {
            // Assigned before base.OnInit so the field is already set if the base's init path
            // reaches the overrides; GetCurrent returns null when the page has no ScriptManager,
            // and null selects the base behaviour.
            scriptManager = ScriptManager.GetCurrent(this.Page);
            base.OnInit(e);
        }
    }
}
