/*
 * Fetches each example page with a plain GET and checks the served HTML for what its controls
 * render: the list's select element, the client-side move calls and links, the ListTransfer item
 * constructor, and the validator wiring.
 */
using System.Net;
using Xunit;

namespace pelbeDex.UI.Tests;

public class ExampleTests : PageTest
{
    public ExampleTests(SiteFixture site) : base(site) { }

    [Fact]
    public void EachExamplePageIsServedWithItsControls()
    {
        var (status, body) = Get("Default.aspx");
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Contains("<select name=\"Left$List\" multiple=\"multiple\" size=\"6\" id=\"Left_List\"", body);
        Assert.Contains("javascript:OrderedListBox_MoveUp('Right_List', 'Right_Values', 'Right_Load', true);", body);
        Assert.Contains(">Move to Right</a>", body);
        Assert.Contains("function OrderedListBox_MoveItem(", body);
        // Compares positions in the body: on the default page the select comes before the Move Up
        // link, and with align=left the order is reversed.
        Assert.True(body.IndexOf("<select name=\"Left$List\"") < body.IndexOf(">Move Up<"), "the links stand right of the list");
        string left = Get("OrderedListBoxModes.aspx?script=off&align=left").Body;
        Assert.True(left.IndexOf(">Move Up<") < left.IndexOf("<select name=\"Left$List\""), "the links stand left of the list");

        (status, body) = Get("ListTransfer.aspx");
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Contains("<a id=\"Move\" href=\"javascript:void(0);\" onclick=\"ListTransfer_Find('Move').Move();\"><span>Move ></span></a>", body);
        Assert.Contains("new ListTransfer_Item('Copy', 'From_values', 'To_values', 'From', 'To', 4, true)", body);

        (status, body) = Get("Validators.aspx");
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Contains(">Email is required</span>", body);
        // The validator points at Home_Email, the path that Util.FindControlIdForValidator builds
        // for a control inside a nested naming container.
        Assert.Contains("EmailRequired.controltovalidate = \"Home_Email\";", body);

        (status, body) = Get("UpdatePanel.aspx");
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Contains("ListTransfer_InitializeCompatibility();", body);
        // Inside the UpdatePanel the constructor call is held as a string, so its quotes come out
        // escaped as \'; the body has already been HTML-decoded by Get.
        Assert.Contains("Move.listTransfer = \"new ListTransfer_Item(\\'Move\\', \\'From_values\\', \\'To_values\\', \\'From\\', \\'To\\', 4, false)\";", body);
    }
}
