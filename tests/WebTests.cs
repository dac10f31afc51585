/*
 * Tests the chart's request-driven serving against TestWorkerRequest: an HTML page followed by its
 * media, output chosen by browser, and cached responses. Page builds a new chart for every
 * simulated request, so anything carried between requests has to come from the component's cache
 * and not from a shared chart object. Dispose clears HttpContext.Current, and some tests first
 * call a method with no request to check that it returns false.
 */
using System;
using System.Text;
using System.Web;
using Xunit;
using Chart = RichChart.RichChart;

namespace RichChart.Tests
{
  public class WebTests : IDisposable
  {
    public void Dispose()
    {
      HttpContext.Current = null;
    }

    // The page: a new chart on each request, as Default.aspx builds it.
    private static Chart Page()
    {
      Chart chart = new Chart();
      chart.Series.Add("Visits", "4,2");
      return chart;
    }

    private static string Body(TestWorkerRequest request)
    {
      return Encoding.UTF8.GetString(request.Body.ToArray());
    }

    [Fact]
    public void GenerateHTMLFirst()
    {
      // The first request gets HTML whose embed points back at the same URL with rcmedia=1
      // appended and '&' escaped as "&amp;". A request carrying rcmedia=1 gets the SWF itself.
      // With no query, rcmedia=1 follows a '?'.
      Assert.False(Page().GenerateHTMLFirst());

      TestWorkerRequest first = TestWorkerRequest.Start("/chart.aspx?values=4,2");
      Assert.True(Page().GenerateHTMLFirst());
      Assert.Equal("text/html", first.ContentType);
      Assert.Contains("<embed src=\"/chart.aspx?values=4,2&amp;rcmedia=1\"", Body(first));

      TestWorkerRequest media = TestWorkerRequest.Start("/chart.aspx?values=4,2&rcmedia=1");
      Assert.True(Page().GenerateHTMLFirst());
      Assert.Equal("application/x-shockwave-flash", media.ContentType);
      Assert.StartsWith("FWS", Body(media));

      TestWorkerRequest plain = TestWorkerRequest.Start("/chart.aspx");
      Page().GenerateHTMLFirst();
      Assert.Contains("<embed src=\"/chart.aspx?rcmedia=1\"", Body(plain));
    }

    [Fact]
    public void IEOptimize()
    {
      // An MSIE user agent gets the HTML wrapper, and another browser gets the SWF directly. Both
      // calls return true.
      TestWorkerRequest ie = TestWorkerRequest.Start("/ie.aspx", "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1)");
      Assert.True(Page().IEOptimize());
      Assert.Equal("text/html", ie.ContentType);
      Assert.Contains("rcmedia=1", Body(ie));

      TestWorkerRequest other = TestWorkerRequest.Start("/ie.aspx", "Mozilla/5.0 (X11; Linux x86_64)");
      Assert.True(Page().IEOptimize());
      Assert.Equal("application/x-shockwave-flash", other.ContentType);
    }

    [Fact]
    public void CacheMediaThenServeCached()
    {
      // "10x" fails as a bad format and "0m" fails as well, while "10m" later gives an Expires
      // about ten minutes ahead.
      Assert.Equal("The expires parameter has bad format", Assert.Throws<Exception>(() => Page().CacheMedia("r", "10x")).Message);
      Assert.Throws<Exception>(() => Page().CacheMedia("r", "0m"));

      // A unique reference keeps this entry apart from any other cached entry. The response that
      // caches sends no Expires header. A later ServeCached on a new chart replays the same bytes
      // with an Expires within 9 to 11 minutes, and the PDF lookup for the same reference finds
      // nothing.
      string reference = "served-" + Guid.NewGuid();
      Assert.False(Page().ServeCached(reference));
      TestWorkerRequest first = TestWorkerRequest.Start("/cached.aspx");
      Chart chart = Page();
      Assert.True(chart.CacheMedia(reference, "10m"));
      Assert.True(chart.Generate());
      Assert.Null(first.Headers["Expires"]);

      TestWorkerRequest later = TestWorkerRequest.Start("/cached.aspx");
      Assert.True(new Chart().ServeCached(reference));
      Assert.Equal(first.Body.ToArray(), later.Body.ToArray());
      Assert.Equal("application/x-shockwave-flash", later.ContentType);
      DateTime expires = DateTime.Parse(later.Headers["Expires"]).ToUniversalTime();
      Assert.InRange(expires, DateTime.UtcNow.AddMinutes(9), DateTime.UtcNow.AddMinutes(11));

      Assert.False(new PdfPage().ServeCachedPdf(reference));
    }

    [Fact]
    public void CacheOverTwoRequests()
    {
      // The test expects the cache to follow the URL. The first request returns false and
      // generates normally, and a second request to the same URL returns true and replays
      // identical bytes with an Expires header.
      string url = "/cache.aspx?id=" + Guid.NewGuid();
      TestWorkerRequest first = TestWorkerRequest.Start(url);
      Chart chart = Page();
      Assert.False(chart.Cache("1h"));
      chart.Generate();

      TestWorkerRequest second = TestWorkerRequest.Start(url);
      Assert.True(new Chart().Cache("1h"));
      Assert.Equal(first.Body.ToArray(), second.Body.ToArray());
      Assert.NotNull(second.Headers["Expires"]);
    }
  }
}
