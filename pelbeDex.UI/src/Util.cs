using System.Globalization;
using System.Web.UI;

namespace pelbeDex.UI
{
    /// <summary>
    /// Helpers shared by the controls of both assemblies.
    /// </summary>
    internal static class Util
    {
        /// <summary>
        /// Returns the ID the validator's naming container resolves to the control of that ID:
        /// the ID itself where the naming container finds it, else the $-joined path to the first
        /// control of that ID inside nested naming containers, else the ID unchanged.
        /// </summary>
        public static string FindControlIdForValidator(Control validator, string controlToValidate)
        {
            Control container = validator.NamingContainer;

            if (string.IsNullOrEmpty(controlToValidate) || container == null || container.FindControl(controlToValidate) != null)
            {
                return controlToValidate;
            }

            return FindControlPath(container, controlToValidate) ?? controlToValidate;
        }

        private static string FindControlPath(Control parent, string id)
        {
            foreach (Control child in parent.Controls)
            {
                if (child.ID == id)
                {
                    return id;
                }

                string path = FindControlPath(child, id);

                if (path != null)
                {
                    return (child is INamingContainer) ? child.ID + "$" + path : path;
                }
            }

            return null;
        }

        public static string PrepareOutputValue(int value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        public static string PrepareOutputValue(bool value)
        {
            return value ? "true" : "false";
        }

        /// <summary>
        /// Escapes a string to stand inside a JavaScript string literal.
        /// </summary>
        public static string PrepareOutputValue(string value)
        {
            return value.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n");
        }
    }
}
