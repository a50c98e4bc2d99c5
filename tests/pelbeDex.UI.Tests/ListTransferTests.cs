/*
 * Drives the ListTransfer example pages in headless Chromium and over plain GET. It covers
 * client-side moves, copies and deletes followed by postbacks, the postback-only variant with its
 * server events, the compatibility variant inside and outside an UpdatePanel, and the exceptions
 * for invalid settings. Options joins each list's texts with commas and marks selected ones with
 * *, so every expected string checks both order and selection.
 */
using OpenQA.Selenium;
using Xunit;

namespace pelbeDex.UI.Tests;

public class ListTransferTests : PageTest
{
    public ListTransferTests(SiteFixture site) : base(site) { }

    [Fact]
    public void MovesInTheBrowserAndPostsBothListsBack()
    {
        Open("ListTransfer.aspx");
        Select("From", "Banana", "Date");
        Driver.FindElement(By.Id("Up")).Click();
        // Up moves each selected item one place, Banana from 1 to 0 and Date from 3 to 2, and both
        // stay selected.
        Eventually("Banana*,Apple,Date*,Cherry", () => Options("From"));
        Driver.FindElement(By.CssSelector("#Down img")).Click();
        Eventually("Apple,Banana*,Cherry,Date*", () => Options("From"));
        Driver.FindElement(By.Id("Copy")).Click();
        Eventually("Elderberry,Banana*,Date*", () => Options("To"));
        Driver.FindElement(By.Id("Copy")).Click(); // already there: not added twice
        Driver.FindElement(By.Id("Move")).Click();
        // Move takes Banana and Date out of From; as checked after the delete, To then holds each
        // of them once, unselected.
        Eventually("Apple,Cherry", () => Options("From"));
        Select("From", "Apple");
        Driver.FindElement(By.Id("Delete")).Click();
        Eventually("Cherry", () => Options("From"));
        Assert.Equal("Elderberry,Banana,Date", Options("To"));

        PostBack(By.Id("Submit"));
        // The posted lists keep the order built in the browser; the label prints every item
        // followed by a comma.
        Assert.Equal("From: Cherry, To: Elderberry,Banana,Date,", Text("Lists"));
        Select("From", "Cherry");
        Driver.FindElement(By.Id("Move")).Click();
        Eventually("", () => Options("From"));
        PostBack(By.Id("Submit"));
        // Moving the last item leaves From empty and posts back as an empty list, with Cherry
        // arriving in To still selected. Posting again with no change gives the same text.
        Assert.Equal("From: To: Elderberry,Banana,Date,Cherry*,", Text("Lists"));
        PostBack(By.Id("Submit"));
        Assert.Equal("From: To: Elderberry,Banana,Date,Cherry*,", Text("Lists"));
    }

    [Fact]
    public void EachTransferPostsBackWithoutClientScriptAndTheListsStay()
    {
        Open("ListTransferPostback.aspx");
        Assert.Null(Driver.FindElement(By.LinkText("Off")).GetAttribute("href"));
        Select("From", "Banana", "Date");
        PostBack(By.LinkText("Up"));
        Assert.Equal("From: Banana*,Apple,Date*,Cherry, To: Elderberry,", Text("Lists"));
        Assert.Equal("ItemMoved: Banana\nItemMoved: Date", Text("Events"));
        PostBack(By.LinkText("Up")); // Banana is first: nothing moves
        Assert.Equal("From: Banana*,Apple,Date*,Cherry, To: Elderberry,", Text("Lists"));
        // Nothing moved, so no ItemMoved event is raised on that postback.
        Assert.Equal("", Text("Events"));
        PostBack(By.CssSelector("img[alt='Down']"));
        Assert.Equal("From: Apple,Banana*,Cherry,Date*, To: Elderberry,", Text("Lists"));
        PostBack(By.LinkText("Copy >"));
        // Copy leaves the source and its selection as they were, the copies arrive selected, and
        // one ItemCopied event is raised per item in list order.
        Assert.Equal("From: Apple,Banana*,Cherry,Date*, To: Elderberry,Banana*,Date*,", Text("Lists"));
        Assert.Equal("ItemCopied: Banana\nItemCopied: Date", Text("Events"));
        PostBack(By.LinkText("Move >"));
        Assert.Equal("From: Apple,Cherry, To: Elderberry,Banana,Date,", Text("Lists"));
        Assert.Equal("ItemMoved: Banana\nItemMoved: Date", Text("Events"));
        Select("From", "Apple");
        PostBack(By.LinkText("Delete"));
        Assert.Equal("From: Cherry, To: Elderberry,Banana,Date,", Text("Lists"));
        Assert.Equal("ItemDeleted: Apple", Text("Events"));
    }

    [Fact]
    public void CompatibilityListTransferWorksInsideAnUpdatePanel()
    {
        Open("UpdatePanel.aspx");
        // Captures the text after "Outside the panel: " before any postback, so the EndsWith check
        // below can show it stayed the same, as it does in an asynchronous postback.
        string outside = Driver.FindElement(By.TagName("body")).Text.Split("Outside the panel: ")[1];
        Select("From", "Banana", "Cherry");
        Driver.FindElement(By.Id("Up")).Click();
        Eventually("Banana*,Cherry*,Apple", () => Options("From"));
        Driver.FindElement(By.Id("Move")).Click();
        Eventually("Banana*,Cherry*", () => Options("To"));

        string before = Text("Lists");
        Driver.FindElement(By.Id("Submit")).Click();
        // No new document loads here, so the test waits until the Lists text differs from before.
        Wait(d => Text("Lists") != before);
        Assert.StartsWith("From: Apple, To: Banana,Cherry, at ", Text("Lists"));
        Assert.EndsWith(outside, Driver.FindElement(By.TagName("body")).Text); // an asynchronous postback

        Select("From", "Apple");
        Driver.FindElement(By.Id("Move")).Click();
        Eventually("Banana,Cherry,Apple*", () => Options("To"));
        before = Text("Lists");
        Driver.FindElement(By.Id("Submit")).Click();
        Wait(d => Text("Lists") != before);
        Assert.StartsWith("From: To: Banana,Cherry,Apple, at ", Text("Lists"));
    }

    [Fact]
    public void CompatibilityListTransferWithoutAScriptManagerIsAListTransfer()
    {
        Open("CompatibilityPlain.aspx");
        Select("From", "Banana");
        Driver.FindElement(By.Id("Move")).Click();
        Eventually("Elderberry,Banana*", () => Options("To"));
        PostBack(By.Id("Submit"));
        Assert.Equal("From: Apple,Cherry,Date, To: Elderberry,Banana*,", Text("Lists"));
    }

    /// <summary>
    /// An empty TransferFrom or TransferTo, or one naming Text or Nope, raises the same
    /// ArgumentNullException. With client script left on, event validation raises an
    /// ArgumentException instead.
    /// </summary>
    [Theory]
    [InlineData("from=&to=To&client=off", "ArgumentNullException", "Please supply a valid control ID for the TransferFrom property.\nParameter name: TransferFrom")]
    [InlineData("from=Text&to=To&client=off", "ArgumentNullException", "Please supply a valid control ID for the TransferFrom property.\nParameter name: TransferFrom")]
    [InlineData("from=From&to=&client=off", "ArgumentNullException", "Please supply a valid control ID for the TransferTo property.\nParameter name: TransferTo")]
    [InlineData("from=From&to=Nope&client=off", "ArgumentNullException", "Please supply a valid control ID for the TransferTo property.\nParameter name: TransferTo")]
    [InlineData("from=From&to=To", "ArgumentException", "Event validation is enabled. To continue using Client Script to transfer list items, please disable it.")]
    public void WrongSettingsThrow(string query, string exception, string message)
    {
        // The exception type and message are read from the HTML of the 500 response.
        var (status, body) = Get("ListTransferErrors.aspx?" + query);
        Assert.Equal(System.Net.HttpStatusCode.InternalServerError, status);
        Assert.Contains("<h1>System." + exception + "</h1>", body);
        Assert.Contains("<h2 class=\"exceptionMessage\">" + message, body);
    }
}
