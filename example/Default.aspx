<%@ Page Language="C#" %><script runat="server">
  // The example page: builds a chart from the query string and delivers it. The page has
  // no markup of its own, so nothing follows the media.
  //   values=3,5,8  labels=Jan,Feb,Mar  title=Sales  type=flash|pdf|html
  //   cache=10m (serve the chart from the server cache)  first=1 (HTML page first)

  // The media type reaches the component through its protected mediaType overloads.
  class Chart : RichChart.RichChart
  {
    public bool CacheAs(string expires, string mediaType) { return Cache(expires, mediaType); }
    public bool GenerateHTMLFirstAs(string mediaType) { return GenerateHTMLFirst(mediaType); }
    public bool GenerateAs(string mediaType) { return Generate(mediaType); }
  }

  void Page_Load(object sender, EventArgs e)
  {
    string type = Request.QueryString["type"] ?? "flash";
    Chart chart = new Chart();

    string cache = Request.QueryString["cache"];
    if (cache != null && chart.CacheAs(cache, type))
      return;

    chart.LayoutSrc = "sample.settings";
    chart.Series.Add(Request.QueryString["title"] ?? "Series", Request.QueryString["values"] ?? "3,5,8");
    if (Request.QueryString["labels"] != null)
      chart.Axes.IndepLabels = Request.QueryString["labels"];

    if (Request.QueryString["first"] == "1")
      chart.GenerateHTMLFirstAs(type);
    else
      chart.GenerateAs(type);
  }
</script>