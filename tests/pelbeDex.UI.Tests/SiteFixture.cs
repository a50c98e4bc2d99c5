using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;
using OpenQA.Selenium.Support.UI;
using Xunit;

namespace pelbeDex.UI.Tests;

/// <summary>
/// Serves the example, with the pages under tests/Pages beside it, through the README's start
/// command (example/start.sh), and drives it with headless Chromium.
/// </summary>
public sealed class SiteFixture : IDisposable
{
    readonly Process server;
    readonly string site;
    public readonly string BaseUrl;
    public readonly IWebDriver Driver;
    public readonly HttpClient Http = new HttpClient();

    public SiteFixture()
    {
        string root = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../.."));
        site = Directory.CreateTempSubdirectory("pelbeDexSite").FullName;
        foreach (string folder in new[] { "example", "tests/Pages" })
        {
            foreach (string file in Directory.GetFiles(Path.Combine(root, folder), "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(site, Path.GetRelativePath(Path.Combine(root, folder), file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target, true);
            }
        }

        int port = FreePort();
        BaseUrl = "http://127.0.0.1:" + port + "/";
        server = Process.Start(new ProcessStartInfo("bash", new[] { Path.Combine(root, "example/start.sh"), port.ToString(), site }));
        Http.DefaultRequestHeaders.UserAgent.ParseAdd("Mozilla/5.0 (X11; Linux x86_64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/156.0.0.0 Safari/537.36");
        Http.Timeout = TimeSpan.FromSeconds(120);

        // the first request of a page waits for Mono to start and compile it
        for (DateTime end = DateTime.Now.AddMinutes(4); ; Thread.Sleep(1000))
        {
            try
            {
                if (Http.GetAsync(BaseUrl).Result.StatusCode == HttpStatusCode.OK) break;
            }
            catch (AggregateException) when (DateTime.Now < end && !server.HasExited) { }
        }

        ChromeOptions options = new ChromeOptions { BinaryLocation = "/usr/bin/chromium" };
        options.AddArguments("--headless", "--no-sandbox", "--disable-gpu", "--disable-background-networking",
            "--disable-component-update", "--disable-sync", "--no-first-run");
        Driver = new ChromeDriver(ChromeDriverService.CreateDefaultService("/usr/bin", "chromedriver"), options, TimeSpan.FromSeconds(120));
    }

    static int FreePort()
    {
        while (true)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // start.sh also takes the next port, for fastcgi-mono-server4
            TcpListener next = new TcpListener(IPAddress.Loopback, port + 1);
            try { next.Start(); next.Stop(); return port; } catch (SocketException) { }
        }
    }

    public void Dispose()
    {
        Driver?.Quit();
        server.Kill(true);
        server.WaitForExit();
        Directory.Delete(site, true);
    }
}

[CollectionDefinition("site")]
public class SiteCollection : ICollectionFixture<SiteFixture> { }

/// <summary>What the tests do in the browser, as a page author's user does it.</summary>
[Collection("site")]
public abstract class PageTest
{
    protected readonly SiteFixture Site;
    protected IWebDriver Driver => Site.Driver;

    protected PageTest(SiteFixture site) => Site = site;

    protected void Open(string page) => Driver.Navigate().GoToUrl(Site.BaseUrl + page);

    /// <summary>The server's answer to a plain GET: status and body.</summary>
    protected (HttpStatusCode Status, string Body) Get(string page)
    {
        HttpResponseMessage response = Site.Http.GetAsync(Site.BaseUrl + page).Result;
        return (response.StatusCode, WebUtility.HtmlDecode(response.Content.ReadAsStringAsync().Result));
    }

    protected void Select(string listId, params string[] texts)
    {
        SelectElement list = new SelectElement(Driver.FindElement(By.Id(listId)));
        if (list.IsMultiple) list.DeselectAll();
        foreach (string text in texts) list.SelectByText(text);
    }

    /// <summary>Clicks an element that posts the page back and waits for the new page.</summary>
    protected void PostBack(By by)
    {
        IWebElement html = Driver.FindElement(By.TagName("html"));
        Driver.FindElement(by).Click();
        new WebDriverWait(Driver, TimeSpan.FromSeconds(60)).Until(d => { try { return html.TagName == null; } catch (WebDriverException) { return true; } }); // stale, or already gone with its document
        Wait(d => ((IJavaScriptExecutor)d).ExecuteScript("return document.readyState").Equals("complete"));
    }

    /// <summary>The options of a list in the browser, each text followed by * where selected.</summary>
    protected string Options(string listId) => (string)((IJavaScriptExecutor)Driver).ExecuteScript(
        "var o = document.getElementById(arguments[0]).options, t = []; for (var i = 0; i < o.length; i++) t.push(o[i].text + (o[i].selected ? '*' : '')); return t.join(',');", listId);

    protected string Text(string id) => Driver.FindElement(By.Id(id)).Text;

    protected void Wait(Func<IWebDriver, bool> condition)
    {
        WebDriverWait wait = new WebDriverWait(Driver, TimeSpan.FromSeconds(10));
        wait.IgnoreExceptionTypes(typeof(StaleElementReferenceException)); // an UpdatePanel replaces its elements
        wait.Until(condition);
    }

    /// <summary>Asserts a value that a javascript: link changes once the browser has run it.</summary>
    protected void Eventually(string expected, Func<string> actual)
    {
        try { Wait(d => actual() == expected); } catch (WebDriverTimeoutException) { }
        Assert.Equal(expected, actual());
    }
}
