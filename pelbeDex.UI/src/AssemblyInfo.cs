using System.Runtime.CompilerServices;
using System.Web.UI;

[assembly: InternalsVisibleTo("pelbeDex.UI.Compatibility")]
[assembly: WebResource("pelbeDex.UI.Javascript.Common.js", "text/javascript")]
[assembly: WebResource("pelbeDex.UI.Javascript.ListTransfer.Common.js", "text/javascript")]
