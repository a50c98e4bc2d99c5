/*
 * Exercises the OrderedListBox example pages in headless Chromium. It covers reordering and moving
 * between two lists with client script, the same actions as posted links, images and buttons
 * without it, data binding with selection and sorting, the external script option, and the errors
 * for invalid MoveToControl targets. After each postback the Events text lists one line per item
 * affected.
 */
using OpenQA.Selenium;
using Xunit;

namespace pelbeDex.UI.Tests;

public class OrderedListBoxTests : PageTest
{
    public OrderedListBoxTests(SiteFixture site) : base(site) { }

    [Fact]
    public void MovesUpAndDownInTheBrowserAndPostsTheOrderBack()
    {
        Open("Default.aspx");
        Select("Left_List", "Banana", "Date");
        Driver.FindElement(By.LinkText("Move Up")).Click();
        Eventually("Banana*,Apple,Date*,Cherry,Elderberry", () => Options("Left_List"));
        Driver.FindElement(By.LinkText("Move Up")).Click(); // the first item stays put, and so the rest
        Driver.FindElement(By.LinkText("Move Down")).Click();
        // The second Move Up changed nothing, since Banana was already first, so Down returns both
        // items to their starting places.
        Eventually("Apple,Banana*,Cherry,Date*,Elderberry", () => Options("Left_List"));
        Select("Left_List", "Cherry", "Elderberry");
        Driver.FindElement(By.LinkText("Move Down")).Click(); // the last item stays put, and so the rest
        Select("Left_List", "Banana");
        Driver.FindElement(By.LinkText("Move Down")).Click();
        // Only Banana moves, one place past Cherry.
        Eventually("Apple,Cherry,Banana*,Date,Elderberry", () => Options("Left_List"));

        PostBack(By.Id("Submit"));
        Assert.Equal("Left: Apple,Cherry,Banana*,Date,Elderberry, Right: Fig,Grape,", Text("Lists"));
        // Events are raised at postback, not per click, and only for the items whose index differs
        // from the start, Cherry (2 to 1) and Banana (1 to 2), listed in their final order. Date,
        // moved up and back, raises none.
        Assert.Equal("ItemMoved: Cherry (Left)\nItemMoved: Banana (Left)", Text("Events"));
        PostBack(By.Id("Submit"));
        Assert.Equal("Left: Apple,Cherry,Banana*,Date,Elderberry, Right: Fig,Grape,", Text("Lists"));
        // A second postback with no change raises no events.
        Assert.Equal("", Text("Events"));
    }

    [Fact]
    public void MovesAndCopiesToTheOtherListInTheBrowser()
    {
        Open("OrderedListBoxModes.aspx?right=empty");
        Select("Left_List", "Banana", "Date");
        Driver.FindElement(By.LinkText("Move to Right")).Click();
        Eventually("Banana*,Date*", () => Options("Right_List"));
        // Moving removes the items from Left; Right was empty and receives them in Left's order,
        // still selected.
        Assert.Equal("Apple,Cherry,Elderberry", Options("Left_List"));
        Select("Right_List", "Date");
        Driver.FindElement(By.LinkText("Copy to Left")).Click();
        Eventually("Apple,Cherry,Elderberry,Date*", () => Options("Left_List"));
        Driver.FindElement(By.LinkText("Copy to Left")).Click(); // Date is there: not added twice

        PostBack(By.Id("Submit"));
        Assert.Equal("Left: Apple,Cherry,Elderberry,Date*, Right: Banana,Date*,", Text("Lists"));
        // Cherry (2 to 1) and Elderberry (4 to 2) shifted when Banana and Date left Left, and
        // Banana and Date arrived in Right. The copy of Date added to Left raises no event.
        Assert.Equal("ItemMoved: Cherry (Left)\nItemMoved: Elderberry (Left)\nItemMoved: Banana (Right)\nItemMoved: Date (Right)", Text("Events"));
        PostBack(By.Id("Submit"));
        Assert.Equal("Left: Apple,Cherry,Elderberry,Date*, Right: Banana,Date*,", Text("Lists"));
    }

    [Theory]
    [InlineData("links", "LinkText")]
    [InlineData("images", "Title")]
    [InlineData("buttons", "Value")]
    public void EachActionPostsBackWithoutClientScript(string mode, string how)
    {
        // Builds the locator for each mode: link text for links, otherwise an attribute selector
        // within #Left, matching title for images or value for buttons.
        Func<string, By> action = name => how == "LinkText" ? By.LinkText(name) : By.CssSelector($"#Left [{how.ToLower()}='{name}']");
        Open("OrderedListBoxModes.aspx?script=off&mode=" + mode);
        Select("Left_List", "Banana", "Date");
        PostBack(action("Move Up"));
        Assert.Equal("Left: Banana*,Apple,Date*,Cherry,Elderberry, Right: Fig,Grape,", Text("Lists"));
        Assert.Equal("ItemMoved: Banana (Left)\nItemMoved: Date (Left)", Text("Events"));
        PostBack(action("Move Down"));
        Assert.Equal("Left: Apple,Banana*,Cherry,Date*,Elderberry, Right: Fig,Grape,", Text("Lists"));
        // The move to Right is found by the input's value for buttons, and otherwise by an href
        // containing 'Left','Right'.
        PostBack(By.CssSelector(mode == "buttons" ? "input[value='Move to Right']" : "a[href*=\"'Left','Right'\"]"));
        Assert.Equal("Left: Apple,Cherry,Elderberry, Right: Fig,Grape,Banana*,Date*,", Text("Lists"));
        Assert.Equal("ItemMoved: Banana (Right)\nItemMoved: Date (Right)", Text("Events"));
        Select("Left_List", "Cherry");
        // Edit changes no list; it raises one ItemEdited event for the selected item.
        PostBack(action("Edit"));
        Assert.Equal("ItemEdited: Cherry (Left)", Text("Events"));
        Select("Left_List", "Apple", "Cherry");
        PostBack(action("Delete"));
        Assert.Equal("Left: Elderberry, Right: Fig,Grape,Banana*,Date*,", Text("Lists"));
        Assert.Equal("ItemDeleted: Apple (Left)\nItemDeleted: Cherry (Left)", Text("Events"));
    }

    [Fact]
    public void EditAndDeleteButtonsWorkWithClientScript()
    {
        Open("OrderedListBoxModes.aspx?mode=buttons");
        Select("Left_List", "Cherry");
        PostBack(By.CssSelector("input[value='Edit']"));
        Assert.Equal("ItemEdited: Cherry (Left)", Text("Events"));
        Select("Left_List", "Apple", "Cherry");
        PostBack(By.CssSelector("input[value='Delete']"));
        // With client script on, Delete still posts back and removes Apple and Cherry; only the
        // Cherry event is checked, with Contains.
        Assert.Equal("Left: Banana,Date,Elderberry, Right: Fig,Grape,", Text("Lists"));
        Assert.Contains("ItemDeleted: Cherry (Left)", Text("Events"));
    }

    [Fact]
    public void BindsSelectsAndKeepsItsDataThroughPostBacks()
    {
        Open("OrderedListBoxData.aspx");
        // Each item shows as text=value after binding, with * on the selection the page has on
        // first load.
        Assert.Equal("Fruits: Cherry=c,Apple=b*,Banana=a, People: Lovelace, Ada=1,Turing, Alan=2*,", Text("Lists"));
        Assert.Equal("ItemExists: True False True False", Text("Found"));
        Select("Fruits_List", "Banana"); // AutoPostBack
        // Selecting the item, not a click, starts this postback, so the test waits on the Found
        // text instead of calling PostBack.
        Wait(d => Text("Found").StartsWith("SelectedIndexChanged"));
        Assert.Equal("SelectedIndexChanged: Banana", Text("Found"));
        // Only Fruits changes its selection; People keeps Turing selected across the postback.
        Assert.Equal("Fruits: Cherry=c,Apple=b,Banana=a*, People: Lovelace, Ada=1,Turing, Alan=2*,", Text("Lists"));
    }

    /// <summary>
    /// ValueAscending compares values a, b, c, so it gives Banana=a, Apple=b, Cherry=c; the
    /// descending orders reverse the comparison.
    /// </summary>
    [Theory]
    [InlineData("TextAscending", "Apple=b*,Banana=a,Cherry=c,")]
    [InlineData("TextDescending", "Cherry=c,Banana=a,Apple=b*,")]
    [InlineData("ValueAscending", "Banana=a,Apple=b*,Cherry=c,")]
    [InlineData("ValueDescending", "Cherry=c,Apple=b*,Banana=a,")]
    public void SortsBySortOrder(string sortOrder, string fruits)
    {
        Assert.Contains("Fruits: " + fruits + " People", Get("OrderedListBoxData.aspx?sort=" + sortOrder).Body);
    }

    [Fact]
    public void UseExternalResourceLinksTheScriptInstead()
    {
        string body = Get("OrderedListBoxData.aspx?external=1").Body;
        // With the external option the page links the script file and no longer inlines its
        // functions.
        Assert.Contains("<script language=\"javascript\" src=\"/scripts/OrderedListBox.js\"></script>", body);
        Assert.DoesNotContain("function OrderedListBox_MoveUp", body);
    }

    /// <summary>
    /// A MoveToControl naming an absent control, a control of another type, or a list with a
    /// different EnabledClientScript value makes the page fail with that message.
    /// </summary>
    [Theory]
    [InlineData("Missing", "Control Not Found, \nParameter name: Missing")]
    [InlineData("Plain", "Control Not Of Type pelbeDex.UI.OrderedListBox, \nParameter name: Plain")]
    [InlineData("Other", "Other and Left must have the same EnabledClientScript value.")]
    public void MoveToControlsNamingAWrongControlThrows(string target, string message)
    {
        var (status, body) = Get("OrderedListBoxErrors.aspx?target=" + target);
        Assert.Equal(System.Net.HttpStatusCode.InternalServerError, status);
        Assert.Contains("<h2 class=\"exceptionMessage\">" + message + "</h2>", body);
    }
}
