/*
 * Stands in for the web server so chart code that writes to the current response can run in tests.
 * Start wraps a new request in an HttpContext and makes it current. The tests then read back the
 * status, headers and body the response sent. PdfPage exposes the chart's protected PDF,
 * media-type and cached-serving calls to the tests.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Web;

namespace RichChart.Tests
{
  // A request of the tests: records the status, headers and body that the page sends.
  public class TestWorkerRequest : HttpWorkerRequest
  {
    private string m_path;
    private string m_query;
    private string m_userAgent;
    public int Status;
    public NameValueCollection Headers = new NameValueCollection();
    public MemoryStream Body = new MemoryStream();

    public TestWorkerRequest(string url, string userAgent)
    {
      // The URL is split at the first '?': "/chart.aspx?values=4,2" gives the path "/chart.aspx"
      // and the query "values=4,2". Without a '?', the query is "".
      int question = url.IndexOf('?');
      m_path = question < 0 ? url : url.Substring(0, question);
      m_query = question < 0 ? "" : url.Substring(question + 1);
      m_userAgent = userAgent;
    }

    // Makes the request the current one, as the host does for a page.
    public static TestWorkerRequest Start(string url, string userAgent = "Mozilla/5.0")
    {
      TestWorkerRequest worker = new TestWorkerRequest(url, userAgent);
      HttpContext.Current = new HttpContext(worker);
      return worker;
    }

    public string ContentType { get { return Headers["Content-Type"]; } }

    public override string GetUriPath() { return m_path; }
    public override string GetQueryString() { return m_query; }
    /// <summary>
    /// The raw URL is rebuilt without a trailing '?' when the query is empty.
    /// </summary>
    public override string GetRawUrl() { return m_query == "" ? m_path : m_path + "?" + m_query; }
    public override string GetHttpVerbName() { return "GET"; }
    public override string GetHttpVersion() { return "HTTP/1.1"; }
    public override string GetRemoteAddress() { return "127.0.0.1"; }
    public override int GetRemotePort() { return 40000; }
    public override string GetLocalAddress() { return "127.0.0.1"; }
    public override int GetLocalPort() { return 80; }
    /// <summary>
    /// Only User-Agent is supplied, and every other known header reads null.
    /// </summary>
    public override string GetKnownRequestHeader(int index) { return index == HeaderUserAgent ? m_userAgent : null; }
    public override void SendStatus(int statusCode, string statusDescription) { Status = statusCode; }
    /// <summary>
    /// Known headers are stored under their standard names so ContentType can look up
    /// "Content-Type". A header sent again replaces the earlier value.
    /// </summary>
    public override void SendKnownResponseHeader(int index, string value) { Headers[GetKnownResponseHeaderName(index)] = value; }
    public override void SendUnknownResponseHeader(string name, string value) { Headers[name] = value; }
    /// <summary>
    /// Only responses from memory are captured, while file responses and flushes are ignored.
    /// </summary>
    public override void SendResponseFromMemory(byte[] data, int length) { Body.Write(data, 0, length); }
    public override void SendResponseFromFile(string filename, long offset, long length) { }
    public override void SendResponseFromFile(IntPtr handle, long offset, long length) { }
    public override void FlushResponse(bool finalFlush) { }
    public override void EndOfRequest() { }
  }

  // A page that asks for a media type, through the component's protected overloads.
  public class PdfPage : global::RichChart.RichChart
  {
    public bool GeneratePdf() { return GeneratePDF(); }
    public bool GenerateAs(string mediaType) { return Generate(mediaType); }
    public bool ServeCachedPdf(string reference) { return ServeCached(reference, "pdf"); }
  }
}
