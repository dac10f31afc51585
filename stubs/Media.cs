// Stand-in for the native Turbine chart engine (not rebuilt here): the media it renders
// (a plain SWF, PDF or HTML page that describes the chart), its server-side cache, its
// project files and its licence check, which accepts no key and no trial.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

internal class CachedMedia
{
  public byte[] Media;
  public int Type;
  public DateTime Expires;
}

internal unsafe partial class Module
{
  internal const int RC_FAMILY_FLASH = 0;
  internal const int RC_FAMILY_PDF = 1;
  internal const int RC_FAMILY_HTML = 4;

  private static readonly Dictionary<string, CachedMedia> s_cache = new Dictionary<string, CachedMedia>();

  private static readonly string[] s_subtypes = { "cluster", "stacked", "stacked percent", "pie" };
  private static readonly string[] s_legends = { "right", "bottom", "top", "left", "none" };

  public static int rc_dk_key_available(TurbineClass* t, ushort* key, uint length)
  {
    return 0;
  }

  public static int rc_dk_trial_available(TurbineClass* t, int flags)
  {
    return 0;
  }

  public static int rc_chart_is_subtype_compatible(ChartClass* e, int subtype, ushort* style)
  {
    string src = Str(style);
    if (string.IsNullOrEmpty(src))
      return 1;
    bool pieStyle = Path.GetFileName(src).IndexOf("pie", StringComparison.OrdinalIgnoreCase) >= 0;
    return (subtype == (int) RichChart.SubTypeEnum.rcSubTypePie) == pieStyle ? 1 : 0;
  }

  public static int rc_export_get_type(TurbineClass* t, ushort* mediaType)
  {
    switch ((Str(mediaType) ?? "").ToLowerInvariant())
    {
      case "": return -1;
      case "flash":
      case "swf": return RC_FAMILY_FLASH;
      case "pdf": return RC_FAMILY_PDF;
      case "html": return RC_FAMILY_HTML;
    }
    return -2;
  }

  public static ChartClass* rc_export_media_new(ChartClass* e, ushort x, ushort y)
  {
    return e;
  }

  public static void rc_export_media_set_edit(TurbineClass* t, ChartClass* media, ushort index)
  {
    State(t).Edit = media;
  }

  // The chart, one line each, as every media type shows it.
  private static List<string> Describe(ChartClass* e)
  {
    ChartState chart = State(e).Chart;
    List<string> lines = new List<string>();
    if (e->m_trial_mode == 1)
      lines.Add("Trial version");
    lines.Add("Media: " + rc_chart_get_media_width(e) + " x " + rc_chart_get_media_height(e));
    lines.Add("Subtype: " + (chart.SubType >= 0 && chart.SubType < s_subtypes.Length ? s_subtypes[chart.SubType] : chart.SubType.ToString()));
    ushort flow = rc_chart_get_flow(e);
    lines.Add("Orientation: " + (flow == 104 || flow == 72 ? "horizontal" : "vertical"));
    lines.Add("Legend: " + (chart.Legend >= 0 && chart.Legend < s_legends.Length ? s_legends[chart.Legend] : chart.Legend.ToString()));
    if (chart.Layout != "")
      lines.Add("Layout: " + chart.Layout);
    string prefix = Str(rc_chart_get_value_prefix(e));
    string suffix = Str(rc_chart_get_value_suffix(e));
    for (int i = 0; i < chart.Series.Count; i++)
    {
      ChartSeries series = chart.Series[i];
      List<string> values = series.Values.ConvertAll(value => prefix + value + suffix);
      lines.Add(string.Format("Series {0}: {1} ({2}, #{3:X6}): {4}", i + 1, series.Title, series.StyleClass, SeriesColor(e, (ushort) i), string.Join(", ", values.ToArray())));
    }
    if (chart.Labels.Count > 0)
      lines.Add("Labels: " + string.Join(", ", chart.Labels.ToArray()));
    foreach (ChartOverlay overlay in chart.Overlays)
      lines.Add(string.Format("{0}: {1} at {2},{3}", overlay.IsText ? "Text" : "Image", overlay.Src, overlay.X, overlay.Y));
    return lines;
  }

  private static byte[] Render(ChartClass* e, int type)
  {
    List<string> lines = Describe(e);
    int width = rc_chart_get_media_width(e), height = rc_chart_get_media_height(e);
    if (type == RC_FAMILY_PDF)
      return RenderPdf(lines, width, height);
    if (type == RC_FAMILY_HTML)
      return RenderHtml(lines, Var(State(e), "media.url"), width, height);
    return RenderSwf(lines, Var(State(e), "media.flash.version"), VarExists(State(e), "media.protect", 0) != 0, width, height);
  }

  private static void SwfTag(BinaryWriter w, int code, byte[] body)
  {
    if (body.Length < 63)
      w.Write((ushort)((code << 6) | body.Length));
    else
    {
      w.Write((ushort)((code << 6) | 63));
      w.Write(body.Length);
    }
    w.Write(body);
  }

  private static byte[] RenderSwf(List<string> lines, string version, bool protect, int width, int height)
  {
    byte swfVersion;
    if (!byte.TryParse(version, out swfVersion))
      swfVersion = 6;
    // frame rectangle in twips: 5 bits of field size, then xmin, xmax, ymin, ymax
    int[] rect = { 0, width * 20, 0, height * 20 };
    int bits = 1;
    while ((Math.Max(rect[1], rect[3]) >> (bits - 1)) != 0)
      bits++;
    List<bool> stream = new List<bool>();
    for (int i = 4; i >= 0; i--)
      stream.Add(((bits >> i) & 1) != 0);
    foreach (int value in rect)
      for (int i = bits - 1; i >= 0; i--)
        stream.Add(((value >> i) & 1) != 0);
    byte[] frame = new byte[(stream.Count + 7) / 8];
    for (int i = 0; i < stream.Count; i++)
      if (stream[i])
        frame[i / 8] |= (byte)(0x80 >> (i % 8));

    MemoryStream body = new MemoryStream();
    BinaryWriter w = new BinaryWriter(body);
    w.Write(frame);
    w.Write((ushort)(12 << 8));
    w.Write((ushort) 1);
    SwfTag(w, 9, new byte[] { 255, 255, 255 });
    if (protect)
      SwfTag(w, 24, new byte[0]);
    SwfTag(w, 77, Encoding.UTF8.GetBytes(string.Join("\n", lines.ToArray()) + "\0"));
    SwfTag(w, 1, new byte[0]);
    SwfTag(w, 0, new byte[0]);
    w.Flush();

    MemoryStream swf = new MemoryStream();
    BinaryWriter header = new BinaryWriter(swf);
    header.Write(Encoding.ASCII.GetBytes("FWS"));
    header.Write(swfVersion);
    header.Write((uint)(8 + body.Length));
    header.Write(body.ToArray());
    return swf.ToArray();
  }

  private static byte[] RenderPdf(List<string> lines, int width, int height)
  {
    StringBuilder text = new StringBuilder("BT /F1 10 Tf 12 TL 20 " + (height - 24) + " Td\n");
    foreach (string line in lines)
      text.Append("(" + line.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)") + ") Tj T*\n");
    text.Append("ET");
    string[] objects =
    {
      "<< /Type /Catalog /Pages 2 0 R >>",
      "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
      "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 " + width + " " + height + "] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
      "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>",
      "<< /Length " + text.Length + " >>\nstream\n" + text + "\nendstream"
    };
    StringBuilder pdf = new StringBuilder("%PDF-1.4\n");
    StringBuilder xref = new StringBuilder("xref\n0 " + (objects.Length + 1) + "\n0000000000 65535 f \n");
    for (int i = 0; i < objects.Length; i++)
    {
      xref.Append(pdf.Length.ToString("D10") + " 00000 n \n");
      pdf.Append((i + 1) + " 0 obj\n" + objects[i] + "\nendobj\n");
    }
    int start = pdf.Length;
    pdf.Append(xref);
    pdf.Append("trailer\n<< /Size " + (objects.Length + 1) + " /Root 1 0 R >>\nstartxref\n" + start + "\n%%EOF\n");
    return Encoding.GetEncoding("iso-8859-1").GetBytes(pdf.ToString());
  }

  private static byte[] RenderHtml(List<string> lines, string url, int width, int height)
  {
    StringBuilder html = new StringBuilder("<html>\n<body>\n");
    if (!string.IsNullOrEmpty(url))
      html.AppendFormat("<embed src=\"{0}\" width=\"{1}\" height=\"{2}\"/>\n", System.Web.HttpUtility.HtmlAttributeEncode(url), width, height);
    html.Append("<pre>\n" + System.Web.HttpUtility.HtmlEncode(string.Join("\n", lines.ToArray())) + "\n</pre>\n</body>\n</html>\n");
    return Encoding.UTF8.GetBytes(html.ToString());
  }

  // Renders what the turbine edits, and stores it in the cache when one was prepared.
  private static byte[] Media(TurbineClass* t, int type)
  {
    TurbineState state = State(t);
    byte[] media = Render(state.Edit, type);
    if (state.CacheReference != null)
    {
      lock (s_cache)
      {
        s_cache[state.CacheReference] = new CachedMedia { Media = media, Type = type, Expires = state.CacheExpires };
      }
      state.CacheReference = null;
    }
    return media;
  }

  // The bytes handed out stay valid until the next call on the same turbine.
  private static void HandMemory(TurbineState state, byte[] media, void** memory, uint* size)
  {
    if (state.Memory != IntPtr.Zero)
      Marshal.FreeHGlobal(state.Memory);
    state.Memory = Marshal.AllocHGlobal(Math.Max(media.Length, 1));
    Marshal.Copy(media, 0, state.Memory, media.Length);
    *memory = state.Memory.ToPointer();
    *size = (uint) media.Length;
  }

  public static int rc_turbine_save_media_to_file(TurbineClass* t, ushort* filename, int type)
  {
    string file = Resolve(State(t), Str(filename));
    if (type == -1)
    {
      string extension = Path.GetExtension(file).ToLowerInvariant();
      type = extension == ".pdf" ? RC_FAMILY_PDF : extension == ".htm" || extension == ".html" ? RC_FAMILY_HTML : RC_FAMILY_FLASH;
    }
    if (type == -2)
    {
      t->lasterror = 0;
      return 0;
    }
    try
    {
      File.WriteAllBytes(file, Media(t, type));
    }
    catch (Exception)
    {
      t->lasterror = 1;
      return 0;
    }
    return 1;
  }

  public static int rc_turbine_save_media_to_memory(TurbineClass* t, int* type, void** memory, uint* size)
  {
    if (*type == -1)
      *type = RC_FAMILY_FLASH;
    if (*type == -2)
    {
      t->lasterror = 0;
      return 0;
    }
    HandMemory(State(t), Media(t, *type), memory, size);
    return 1;
  }

  // Cache

  public static int rc_cache_prepare(TurbineClass* t, ushort* reference, ushort* expires, int type)
  {
    Match match = Regex.Match(Str(expires) ?? "", "^([0-9]+)([smhd])$");
    long count;
    if (!match.Success || !long.TryParse(match.Groups[1].Value, out count) || count <= 0)
    {
      t->lasterror = 2;
      return 0;
    }
    long[] seconds = { 1, 60, 3600, 86400 };
    TurbineState state = State(t);
    state.CacheReference = Str(reference);
    state.CacheExpires = DateTime.UtcNow.AddSeconds(count * seconds["smhd".IndexOf(match.Groups[2].Value)]);
    return 1;
  }

  public static int rc_cache_get(TurbineClass* t, ushort* reference, int* type, void** memory, uint* size, ushort** expires)
  {
    CachedMedia entry;
    lock (s_cache)
    {
      if (!s_cache.TryGetValue(Str(reference), out entry) || entry.Expires <= DateTime.UtcNow || (*type != -1 && *type != entry.Type))
        return 0;
    }
    TurbineState state = State(t);
    *type = entry.Type;
    HandMemory(state, entry.Media, memory, size);
    *expires = Hand(state, entry.Expires.ToString("R"));
    return 1;
  }

  public static ushort* rc_turbine_get_runtime_config_info(TurbineClass* t)
  {
    TurbineState state = State(t);
    int cached;
    lock (s_cache)
    {
      cached = s_cache.Count;
    }
    return Hand(state, "Base directory: " + state.BaseDirectory + "<br/>\nMedia types: flash, pdf, html<br/>\nCached media: " + cached + "<br/>\n");
  }

  // Project files: the chart record and the chart model as XML.

  public static sbyte* rc_chart_save_project(ChartClass* e, ushort* location)
  {
    TurbineState state = State(e);
    string file = Resolve(state, Str(location));
    state.Chart.Block = new byte[5448];
    Marshal.Copy((IntPtr) e, state.Chart.Block, 0, 5448);
    try
    {
      using (FileStream stream = File.Create(file))
        new XmlSerializer(typeof(ChartState)).Serialize(stream, state.Chart);
    }
    catch (Exception)
    {
      return null;
    }
    finally
    {
      state.Chart.Block = null;
    }
    return (sbyte*) Hand(state, file);
  }

  public static sbyte rc_chart_load_project(ChartClass* e, ushort* location)
  {
    TurbineState state = State(e);
    ChartState chart;
    try
    {
      using (FileStream stream = File.OpenRead(Resolve(state, Str(location))))
        chart = (ChartState) new XmlSerializer(typeof(ChartState)).Deserialize(stream);
    }
    catch (Exception)
    {
      return 0;
    }
    TurbineClass* t = TurbineOf(e);
    Marshal.Copy(chart.Block, 0, (IntPtr) e, 5448);
    *(TurbineClass**)((byte*)e + TURBINE_OFFSET) = t;
    chart.Block = null;
    state.Chart = chart;
    return 1;
  }
}
