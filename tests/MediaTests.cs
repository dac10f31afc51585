/*
 * Checks the media the chart renders: SWF, PDF and HTML written to files, bytes returned in
 * memory, and output sent through the current HttpContext. Sales gives one series with a "$" value
 * prefix so the rendered values can be found as text. Text decodes as ISO-8859-1, so each byte
 * maps to exactly one character. Dispose clears HttpContext.Current after each test, because
 * TestWorkerRequest.Start sets it and Generate is expected to return false when no request is
 * current.
 */
using System;
using System.IO;
using System.Text;
using System.Web;
using Xunit;
using Chart = RichChart.RichChart;

namespace RichChart.Tests
{
  public class MediaTests : IDisposable
  {
    public void Dispose()
    {
      HttpContext.Current = null;
    }

    private static Chart Sales()
    {
      Chart chart = new Chart();
      chart.Series.Add("Sales", "3,5,8");
      chart.Axes.ValuePrefix = "$";
      return chart;
    }

    private static string Text(byte[] bytes)
    {
      return Encoding.GetEncoding("iso-8859-1").GetString(bytes);
    }

    [Fact]
    public void GenerateToFile()
    {
      Chart chart = Sales();
      // The output type follows the file extension. The SWF must start with "FWS", and the length
      // stored at header offset 4 must equal the file size.
      string swf = Path.Combine(Path.GetTempPath(), "rc-test.swf");
      string pdf = Path.Combine(Path.GetTempPath(), "rc-test.pdf");
      string html = Path.Combine(Path.GetTempPath(), "rc-test.html");
      Assert.True(chart.GenerateToFile(swf));
      Assert.True(chart.GenerateToFile(pdf));
      Assert.True(chart.GenerateToFile(html));

      byte[] flash = File.ReadAllBytes(swf);
      Assert.StartsWith("FWS", Text(flash));
      Assert.Equal(flash.Length, BitConverter.ToInt32(flash, 4));
      Assert.Contains("Series 1: Sales (bar, ", Text(flash));
      Assert.StartsWith("%PDF-1.4", File.ReadAllText(pdf));
      Assert.Contains("$3, $5, $8", File.ReadAllText(pdf));
      Assert.Contains("<pre>", File.ReadAllText(html));
      Assert.Contains("$3, $5, $8", File.ReadAllText(html));

      Assert.Equal("Could not save file", Assert.Throws<Exception>(() => chart.GenerateToFile("/no/such/dir/c.swf")).Message);
    }

    [Fact]
    public void PieSubtypeNeedsPieStyles()
    {
      Chart chart = Sales();
      // The pie subtype is checked against series styles only when media is generated. A bar style
      // fails, a pie style passes, and switching to cluster with a pie style fails again.
      chart.SubType = SubTypeEnum.rcSubTypePie;
      chart.Series[0].StyleSrc = "styles/bar3d.xml";
      Assert.Equal("Current chart subtype is incompatible with the style of one or more series. Correct chart subtype or series style",
        Assert.Throws<Exception>(() => chart.GenerateToMemory()).Message);
      chart.Series[0].StyleSrc = "styles/Pie3D.xml";
      Assert.NotEmpty((byte[]) chart.GenerateToMemory());
      chart.SubType = SubTypeEnum.rcSubTypeCluster;
      Assert.Throws<Exception>(() => chart.GenerateToMemory());
    }

    [Fact]
    public void GenerateToMemoryAndResponse()
    {
      Chart chart = Sales();
      byte[] memory = (byte[]) chart.GenerateToMemory();
      Assert.StartsWith("FWS", Text(memory));
      // With no current request, Generate returns false. After Start, it sends the same bytes
      // GenerateToMemory returned, with the Flash content type.
      Assert.False(chart.Generate());

      TestWorkerRequest request = TestWorkerRequest.Start("/chart.aspx");
      Assert.True(chart.Generate());
      Assert.Equal("application/x-shockwave-flash", request.ContentType);
      Assert.Equal(memory, request.Body.ToArray());

      TestWorkerRequest pdf = TestWorkerRequest.Start("/chart.aspx");
      // PdfPage reaches the protected overloads, and an unknown media type such as "gif" throws.
      Assert.True(new PdfPage().GeneratePdf());
      Assert.Equal("application/pdf", pdf.ContentType);
      Assert.Equal("Error generating chart", Assert.Throws<Exception>(() => new PdfPage().GenerateAs("gif")).Message);
    }
  }
}
