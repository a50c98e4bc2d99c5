/*
 * Drives the validator pages in a browser and checks which messages each submit leaves visible.
 * Shown joins the text of every displayed, non-empty span with an id, in page order, so each
 * assertion fixes both which messages appear and their order. The last test fetches a page without
 * the browser and checks the error response.
 */
using OpenQA.Selenium;
using Xunit;

namespace pelbeDex.UI.Tests;

public class ValidatorTests : PageTest
{
    public ValidatorTests(SiteFixture site) : base(site) { }

    /// <summary>
    /// With only the required message visible this yields "Email is required"; hidden or blank
    /// spans are skipped, so a valid form leaves just "IsValid: True".
    /// </summary>
    string Shown() => string.Join(",", Driver.FindElements(By.CssSelector("span[id]")).Where(e => e.Displayed && e.Text != "").Select(e => e.Text));

    [Fact]
    public void EachValidatorChecksItsControlInTheBrowser()
    {
        Open("Validators.aspx");
        Driver.FindElement(By.Id("Submit")).Click(); // refused in the browser: no postback
        Assert.Equal("Email is required", Shown());
        Driver.FindElement(By.Id("Home_Email")).SendKeys("not an address");
        Driver.FindElement(By.Id("Submit")).Click();
        Assert.Equal("Email is not valid", Shown());

        Driver.FindElement(By.Id("Home_Email")).Clear();
        Driver.FindElement(By.Id("Home_Email")).SendKeys("ada@example.org");
        Driver.FindElement(By.Id("Name")).SendKeys("nobody");
        PostBack(By.Id("Submit"));
        // The name passes every browser check, and is refused only after the postback, where
        // IsValid also reports False.
        Assert.Equal("Name is refused,IsValid: False", Shown());
        Driver.FindElement(By.Id("Name")).Clear();
        Driver.FindElement(By.Id("Name")).SendKeys("Ada");
        PostBack(By.Id("Submit"));
        Assert.Equal("IsValid: True", Shown());
    }

    [Fact]
    public void EachValidatorChecksAControlInAUserControlOnTheServer()
    {
        Open("ValidatorsServer.aspx");
        PostBack(By.Id("Submit"));
        Assert.Equal("Email is required,IsValid: False", Shown());
        Driver.FindElement(By.Id("Home_Email")).SendKeys("not an address");
        PostBack(By.Id("Submit"));
        Assert.Equal("Email is not valid,IsValid: False", Shown());
        Driver.FindElement(By.Id("Home_Email")).Clear();
        // The address is well formed, so only the server-side check can refuse it.
        Driver.FindElement(By.Id("Home_Email")).SendKeys("ada@example.invalid");
        PostBack(By.Id("Submit"));
        Assert.Equal("Email is refused,IsValid: False", Shown());
        Driver.FindElement(By.Id("Home_Email")).Clear();
        Driver.FindElement(By.Id("Home_Email")).SendKeys("ada@example.org");
        PostBack(By.Id("Submit"));
        Assert.Equal("IsValid: True", Shown());
    }

    [Fact]
    public void AnIdFoundNowhereEndsInTheValidatorsOwnError()
    {
        // Requests the page with missing=1 and expects a 500 response whose body carries the
        // message for id 'Nowhere'.
        var (status, body) = Get("ValidatorsServer.aspx?missing=1");
        Assert.Equal(System.Net.HttpStatusCode.InternalServerError, status);
        Assert.Contains("<h2 class=\"exceptionMessage\">Unable to find control id 'Nowhere'.</h2>", body);
    }
}
