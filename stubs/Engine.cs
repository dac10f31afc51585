// Stand-in for the native Turbine chart engine (not rebuilt here): the turbine, its
// variables and the chart model that the component fills.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

public class ChartSeries
{
  public string Title = "";
  public List<string> Values = new List<string>();
  public List<string> Links = new List<string>();
  public List<string> Tooltips = new List<string>();
  public string StyleSrc = "";
  public string StyleClass = "bar";
  public int Isolated;
  public byte Display;
  public bool HasColor;
  public int Color;
}

public class ChartOverlay
{
  public bool IsText;
  public string Src;
  public int X, Y, Width, Height, Angle, Alpha, FontSize;
  public string Background, PlacePoint, Font, FontStyle;
  public int[] Extra;
}

public class ChartState
{
  public byte[] Block;
  public List<ChartSeries> Series = new List<ChartSeries>();
  public List<string> Labels = new List<string>();
  public List<ChartOverlay> Overlays = new List<ChartOverlay>();
  public string AxesStyle = "";
  public string AnimStyle = "";
  public string Layout = "";
  public string LinkTarget = "";
  public int SubType;
  public int Legend;
  public int Palette;
}

internal unsafe class TurbineState
{
  public string BaseDirectory;
  public Dictionary<string, string> Vars = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
  public ChartState Chart = new ChartState();
  public ChartClass* Record;
  public ChartClass* Edit;
  public IntPtr Handed;
  public IntPtr Memory;
  public string CacheReference;
  public DateTime CacheExpires;
}

internal unsafe partial class Module
{
  private const int TURBINE_OFFSET = 4900;
  private const int WIDTH_OFFSET = 4336;
  private const int HEIGHT_OFFSET = 4340;
  private const int FRAME_COLOR_OFFSET = 4908;
  private const int TEXT_FONT_OFFSET = 4358;

  private static readonly Dictionary<IntPtr, TurbineState> s_turbines = new Dictionary<IntPtr, TurbineState>();

  private static readonly string[] s_seriesStyles = { "bar", "line", "area", "pie" };
  private static readonly string[] s_axesStyles = { "standard", "light", "bold" };
  private static readonly string[] s_animStyles = { "none", "grow", "fade" };

  // PaletteEnum order, six colours each
  private static readonly int[,] s_palettes =
  {
    { 0x1F77B4, 0xFF7F0E, 0x2CA02C, 0xD62728, 0x9467BD, 0x8C564B }, // Lines
    { 0xE6194B, 0x3CB44B, 0xFFE119, 0x4363D8, 0xF58231, 0x911EB4 }, // Vibrance
    { 0xFF6F59, 0xFFB400, 0x7AC74F, 0x00A6ED, 0xF6511D, 0xC200FB }, // Juicy
    { 0x00A878, 0xFE5E41, 0xF3C178, 0x0B6E4F, 0xD8F1A0, 0xF9A03F }, // Tropical
    { 0x264653, 0x2A9D8F, 0xE9C46A, 0xF4A261, 0xE76F51, 0x6D597A }, // Dense
    { 0xB5179E, 0xF72585, 0xFFB3C6, 0x7209B7, 0xFF8FAB, 0x560BAD }, // Romantic
    { 0xFFD166, 0x06D6A0, 0x118AB2, 0xEF476F, 0x83D483, 0xF78C6B }, // Lighthearted
    { 0x2D6A4F, 0x40916C, 0x52B788, 0x74C69D, 0x95D5B2, 0x1B4332 }, // Green
    { 0x0078D7, 0x00CC6A, 0xFFB900, 0xE81123, 0x8764B8, 0x00B7C3 }, // System
    { 0x003E6B, 0x00563F, 0x7A5C00, 0x750B1C, 0x3F2E5B, 0x005B61 }, // System dark
    { 0xFF0000, 0x00FF00, 0x0000FF, 0xFFFF00, 0xFF00FF, 0x00FFFF }, // Base
    { 0x6B705C, 0xA5A58D, 0xB7B7A4, 0xCB997E, 0xDDBEA9, 0x3F4238 }, // Neutral
    { 0xCDE7F0, 0xF9D5E5, 0xE3F2C1, 0xFFF1C1, 0xE0D4F7, 0xD4F0E8 }  // Pale
  };

  private static TurbineState State(TurbineClass* t)
  {
    lock (s_turbines)
    {
      return s_turbines[(IntPtr) t];
    }
  }

  private static TurbineClass* TurbineOf(ChartClass* e)
  {
    return *(TurbineClass**)((byte*)e + TURBINE_OFFSET);
  }

  private static TurbineState State(ChartClass* e)
  {
    return State(TurbineOf(e));
  }

  private static string Str(ushort* p)
  {
    return p == null ? null : new string((char*) p);
  }

  // A string handed out stays valid until the next one on the same turbine.
  private static ushort* Hand(TurbineState t, string s)
  {
    if (t.Handed != IntPtr.Zero)
      Marshal.FreeHGlobal(t.Handed);
    t.Handed = IntPtr.Zero;
    if (s == null)
      return null;
    t.Handed = Marshal.StringToHGlobalUni(s);
    return (ushort*) t.Handed.ToPointer();
  }

  private static string Resolve(TurbineState t, string path)
  {
    return Path.Combine(t.BaseDirectory, path);
  }

  public static TurbineClass* rc_turbine_new(ushort* baseDirectory)
  {
    TurbineClass* t = (TurbineClass*) Marshal.AllocHGlobal(sizeof(TurbineClass));
    ChartClass* e = (ChartClass*) Marshal.AllocHGlobal(sizeof(ChartClass));
    t->lasterror = 0;
    e->m_trial_mode = 0;
    *(TurbineClass**)((byte*)e + TURBINE_OFFSET) = t;
    TurbineState state = new TurbineState();
    state.BaseDirectory = Str(baseDirectory);
    state.Record = e;
    state.Edit = e;
    lock (s_turbines)
    {
      s_turbines[(IntPtr) t] = state;
    }
    rc_chart_init(e);
    return t;
  }

  public static ChartClass* rc_turbine_get_chart(TurbineClass* t)
  {
    return State(t).Record;
  }

  public static void rc_chart_init(ChartClass* e)
  {
    TurbineClass* t = TurbineOf(e);
    for (int i = 0; i < 5448; i++)
      e->m_block[i] = 0;
    *(TurbineClass**)((byte*)e + TURBINE_OFFSET) = t;
    *(int*)((byte*)e + WIDTH_OFFSET) = 550;
    *(int*)((byte*)e + HEIGHT_OFFSET) = 400;
    State(t).Chart = new ChartState();
  }

  // Variables

  public static sbyte rc_turbine_set_varstr(ChartClass* e, ushort* name, ushort* value)
  {
    string n = Str(name);
    if (string.IsNullOrEmpty(n))
    {
      TurbineOf(e)->lasterror = 0x14;
      return 0;
    }
    if (n.Length > 64)
    {
      TurbineOf(e)->lasterror = 1;
      return 0;
    }
    State(e).Vars[n] = Str(value) ?? "";
    return 1;
  }

  private static string Var(TurbineState t, string name)
  {
    string value;
    return t.Vars.TryGetValue(name, out value) ? value : null;
  }

  // 1 when set to anything but "", "0", "false" or "no"; 0 when set to one of those.
  private static int VarExists(TurbineState t, string name, int dflt)
  {
    string value = Var(t, name);
    if (value == null)
      return dflt;
    switch (value.Trim().ToLowerInvariant())
    {
      case "":
      case "0":
      case "false":
      case "no":
        return 0;
    }
    return 1;
  }

  public static ushort* rc_chart_get_varstr(ChartClass* e, ushort* name)
  {
    TurbineState t = State(e);
    return Hand(t, Var(t, Str(name)));
  }

  public static int rc_turbine_var_exists(TurbineClass* t, ushort* name, int dflt)
  {
    return VarExists(State(t), Str(name), dflt);
  }

  // Series

  private static ChartSeries Series(ChartClass* e, ushort index)
  {
    List<ChartSeries> series = State(e).Chart.Series;
    return index < series.Count ? series[index] : null;
  }

  private static List<string> Csv(string values)
  {
    List<string> list = new List<string>();
    if (!string.IsNullOrEmpty(values))
      foreach (string value in values.Split(','))
        list.Add(value.Trim());
    return list;
  }

  private static void Put(List<string> list, int index, string value)
  {
    while (list.Count <= index)
      list.Add("");
    list[index] = value ?? "";
  }

  private static string Get(List<string> list, int index)
  {
    return index < list.Count ? list[index] : "";
  }

  public static int rc_chart_add_series(ChartClass* e, ushort* values)
  {
    ChartSeries series = new ChartSeries();
    series.Values = Csv(Str(values));
    List<ChartSeries> all = State(e).Chart.Series;
    all.Add(series);
    return all.Count - 1;
  }

  public static int rc_chart_remove_series(ChartClass* e, ushort index)
  {
    if (Series(e, index) == null)
      return 0;
    State(e).Chart.Series.RemoveAt(index);
    return 1;
  }

  public static int rc_chart_get_num_series(ChartClass* e)
  {
    return State(e).Chart.Series.Count;
  }

  public static int rc_chart_get_num_rows(ChartClass* e)
  {
    int rows = 0;
    foreach (ChartSeries series in State(e).Chart.Series)
      rows = Math.Max(rows, series.Values.Count);
    return rows;
  }

  public static ushort* rc_chart_get_series_value(ChartClass* e, ushort index, ushort row)
  {
    ChartSeries series = Series(e, index);
    return Hand(State(e), series == null ? null : Get(series.Values, row));
  }

  public static sbyte rc_chart_set_series_value(ChartClass* e, ushort index, ushort row, ushort* value)
  {
    ChartSeries series = Series(e, index);
    if (series == null)
      return 0;
    Put(series.Values, row, Str(value));
    return 1;
  }

  public static ushort* rc_chart_get_series_title(ChartClass* e, ushort index)
  {
    ChartSeries series = Series(e, index);
    return Hand(State(e), series == null ? null : series.Title);
  }

  public static sbyte rc_chart_set_series_title(ChartClass* e, ushort index, ushort* title)
  {
    ChartSeries series = Series(e, index);
    if (series == null)
      return 0;
    series.Title = Str(title) ?? "";
    return 1;
  }

  // Links and tooltips: only rows that exist take one.
  private static sbyte SetRow(ChartClass* e, ushort index, ushort row, Func<ChartSeries, List<string>> rows, ushort* value)
  {
    ChartSeries series = Series(e, index);
    if (series == null || row >= rc_chart_get_num_rows(e))
      return 0;
    Put(rows(series), row, Str(value));
    return 1;
  }

  public static ushort* rc_chart_get_series_link(ChartClass* e, ushort index, ushort row)
  {
    ChartSeries series = Series(e, index);
    return Hand(State(e), series == null ? null : Get(series.Links, row));
  }

  public static sbyte rc_chart_set_series_link(ChartClass* e, ushort index, ushort row, ushort* link)
  {
    return SetRow(e, index, row, series => series.Links, link);
  }

  public static ushort* rc_chart_get_series_tooltip(ChartClass* e, ushort index, ushort row)
  {
    ChartSeries series = Series(e, index);
    return Hand(State(e), series == null ? null : Get(series.Tooltips, row));
  }

  public static sbyte rc_chart_set_series_tooltip(ChartClass* e, ushort index, ushort row, ushort* tooltip)
  {
    return SetRow(e, index, row, series => series.Tooltips, tooltip);
  }

  public static ushort* rc_chart_get_series_style(ChartClass* e, ushort index)
  {
    ChartSeries series = Series(e, index);
    return Hand(State(e), series == null ? null : series.StyleSrc);
  }

  public static sbyte rc_chart_set_series_style(ChartClass* e, ushort index, ushort* style)
  {
    ChartSeries series = Series(e, index);
    if (series == null)
      return 0;
    series.StyleSrc = Str(style) ?? "";
    return 1;
  }

  public static ushort* rc_chart_get_series_style_class(ChartClass* e, ushort index)
  {
    ChartSeries series = Series(e, index);
    return Hand(State(e), series == null ? null : series.StyleClass);
  }

  // A style class of the names given, case-insensitive; null for any other.
  private static string StyleClass(string[] names, ushort* name)
  {
    string value = (Str(name) ?? "").ToLowerInvariant();
    return Array.IndexOf(names, value) >= 0 ? value : null;
  }

  public static sbyte rc_chart_set_series_style_class(ChartClass* e, ushort index, ushort* name)
  {
    ChartSeries series = Series(e, index);
    string style = StyleClass(s_seriesStyles, name);
    if (series == null || style == null)
      return 0;
    series.StyleClass = style;
    return 1;
  }

  public static int rc_chart_get_series_isolated(ChartClass* e, ushort index)
  {
    ChartSeries series = Series(e, index);
    return series == null ? -1 : series.Isolated;
  }

  public static sbyte rc_chart_set_series_isolated(ChartClass* e, ushort index, int isolated)
  {
    ChartSeries series = Series(e, index);
    if (series == null)
      return 0;
    series.Isolated = isolated;
    return 1;
  }

  public static int rc_chart_get_series_display(ChartClass* e, ushort index)
  {
    ChartSeries series = Series(e, index);
    return series == null ? 0 : series.Display;
  }

  public static sbyte rc_chart_set_series_display(ChartClass* e, ushort index, byte display)
  {
    ChartSeries series = Series(e, index);
    if (series == null)
      return 0;
    series.Display = display;
    return 1;
  }

  // Colours

  public static void rc_chart_set_palette(ChartClass* e, ushort palette)
  {
    State(e).Chart.Palette = palette;
  }

  public static sbyte rc_chart_set_color(ChartClass* e, ushort index, byte r, byte g, byte b)
  {
    ChartSeries series = Series(e, index);
    if (series == null)
      return 0;
    series.HasColor = true;
    series.Color = (r << 16) | (g << 8) | b;
    return 1;
  }

  private static int SeriesColor(ChartClass* e, ushort index)
  {
    ChartSeries series = Series(e, index);
    if (series != null && series.HasColor)
      return series.Color;
    return s_palettes[State(e).Chart.Palette, index % 6];
  }

  private static int RowColor(ChartClass* e, ushort row)
  {
    return s_palettes[State(e).Chart.Palette, row % 6];
  }

  private static int FrameColor(ChartClass* e)
  {
    int rgb;
    string text = Str((ushort*)((byte*)e + FRAME_COLOR_OFFSET)).TrimStart('#');
    return int.TryParse(text, System.Globalization.NumberStyles.HexNumber, null, out rgb) ? rgb : 0;
  }

  public static int rc_chart_get_color_r(ChartClass* e, ushort index) { return (SeriesColor(e, index) >> 16) & 255; }
  public static int rc_chart_get_color_g(ChartClass* e, ushort index) { return (SeriesColor(e, index) >> 8) & 255; }
  public static int rc_chart_get_color_b(ChartClass* e, ushort index) { return SeriesColor(e, index) & 255; }
  public static int rc_chart_get_color_row_r(ChartClass* e, ushort row) { return (RowColor(e, row) >> 16) & 255; }
  public static int rc_chart_get_color_row_g(ChartClass* e, ushort row) { return (RowColor(e, row) >> 8) & 255; }
  public static int rc_chart_get_color_row_b(ChartClass* e, ushort row) { return RowColor(e, row) & 255; }
  public static int rc_chart_get_frame_color_r(ChartClass* e) { return (FrameColor(e) >> 16) & 255; }
  public static int rc_chart_get_frame_color_g(ChartClass* e) { return (FrameColor(e) >> 8) & 255; }
  public static int rc_chart_get_frame_color_b(ChartClass* e) { return FrameColor(e) & 255; }

  // Labels

  public static ushort* rc_chart_get_labels_value(ChartClass* e, ushort row)
  {
    TurbineState t = State(e);
    return Hand(t, Get(t.Chart.Labels, row));
  }

  public static sbyte rc_chart_set_labels_value(ChartClass* e, ushort row, ushort* label)
  {
    Put(State(e).Chart.Labels, row, Str(label));
    return 1;
  }

  public static sbyte rc_chart_set_append_labels(ChartClass* e, ushort* labels)
  {
    State(e).Chart.Labels.AddRange(Csv(Str(labels)));
    return 1;
  }

  // Text, size and chart settings

  public static ushort* rc_chart_get_text_font(ChartClass* e)
  {
    ushort* font = (ushort*)((byte*)e + TEXT_FONT_OFFSET);
    return *font == 0 ? null : font;
  }

  public static ushort* rc_chart_get_default_text_font(ChartClass* e)
  {
    return Hand(State(e), "Arial");
  }

  public static sbyte rc_chart_set_width(ChartClass* e, ushort width)
  {
    *(int*)((byte*)e + WIDTH_OFFSET) = width;
    return 1;
  }

  public static sbyte rc_chart_set_height(ChartClass* e, ushort height)
  {
    *(int*)((byte*)e + HEIGHT_OFFSET) = height;
    return 1;
  }

  public static int rc_chart_get_subtype(ChartClass* e) { return State(e).Chart.SubType; }
  public static void rc_chart_set_subtype(ChartClass* e, int subtype) { State(e).Chart.SubType = subtype; }
  public static int rc_chart_get_legend(ChartClass* e) { return State(e).Chart.Legend; }
  public static void rc_chart_set_legend(ChartClass* e, int legend) { State(e).Chart.Legend = legend; }

  public static ushort* rc_chart_get_link_target(ChartClass* e)
  {
    TurbineState t = State(e);
    return Hand(t, t.Chart.LinkTarget);
  }

  public static void rc_chart_set_link_target(ChartClass* e, ushort* target)
  {
    State(e).Chart.LinkTarget = Str(target) ?? "";
  }

  public static ushort* rc_chart_get_axes_style_class(ChartClass* e)
  {
    TurbineState t = State(e);
    return Hand(t, t.Chart.AxesStyle);
  }

  public static sbyte rc_chart_set_axes_style_class(ChartClass* e, ushort* name)
  {
    string style = StyleClass(s_axesStyles, name);
    if (style == null)
      return 0;
    State(e).Chart.AxesStyle = style;
    return 1;
  }

  public static ushort* rc_chart_get_anim_style_class(ChartClass* e)
  {
    TurbineState t = State(e);
    return Hand(t, t.Chart.AnimStyle);
  }

  public static sbyte rc_chart_set_anim_style_class(ChartClass* e, ushort* name)
  {
    string style = StyleClass(s_animStyles, name);
    if (style == null)
      return 0;
    State(e).Chart.AnimStyle = style;
    return 1;
  }

  // Layout: a .settings file of name=value lines, set as engine variables.
  public static sbyte rc_chart_set_layout(ChartClass* e, ushort* path)
  {
    TurbineState t = State(e);
    string layout = Str(path) ?? "";
    string file = Resolve(t, layout);
    if (!layout.EndsWith(".settings", StringComparison.OrdinalIgnoreCase) || !File.Exists(file))
      return 0;
    foreach (string line in File.ReadAllLines(file))
    {
      int equals = line.IndexOf('=');
      if (equals <= 0)
        continue;
      string name = line.Substring(0, equals).Trim();
      string value = line.Substring(equals + 1).Trim();
      t.Vars[name] = value;
      if (name.Equals("frame.color", StringComparison.OrdinalIgnoreCase))
        fixed (char* color = value)
          rc_chart_set_frame_color(e, (ushort*) color);
    }
    t.Chart.Layout = layout;
    return 1;
  }

  public static ushort* rc_chart_get_layout(ChartClass* e)
  {
    TurbineState t = State(e);
    return Hand(t, t.Chart.Layout);
  }

  // Overlays

  public static int rc_chart_add_image(ChartClass* e, ushort* src, int x, int y, uint width, uint height, int angle, byte alpha, ushort* background, ushort* placepoint)
  {
    string image = Str(src);
    if (string.IsNullOrEmpty(image))
      return 0;
    State(e).Chart.Overlays.Add(new ChartOverlay { Src = image, X = x, Y = y, Width = (int) width, Height = (int) height, Angle = angle, Alpha = alpha, Background = Str(background), PlacePoint = Str(placepoint) });
    return 1;
  }

  public static int rc_chart_add_text(ChartClass* e, ushort* text, int x, int y, int angle, byte alpha, ushort* background, ushort* placepoint, ushort* font, uint fontSize, ushort* fontStyle, int p11, int p12, int p13)
  {
    string value = Str(text);
    if (string.IsNullOrEmpty(value))
      return 0;
    State(e).Chart.Overlays.Add(new ChartOverlay { IsText = true, Src = value, X = x, Y = y, Angle = angle, Alpha = alpha, Background = Str(background), PlacePoint = Str(placepoint), Font = Str(font), FontSize = (int) fontSize, FontStyle = Str(fontStyle), Extra = new int[] { p11, p12, p13 } });
    return 1;
  }

  public static ushort* rc_turbine_get_font_list(TurbineClass* t)
  {
    TurbineState state = State(t);
    List<string> fonts = new List<string>();
    fonts.Add(Str(rc_chart_get_text_font(state.Record)) ?? "Arial");
    foreach (ChartOverlay overlay in state.Chart.Overlays)
      if (overlay.IsText && !string.IsNullOrEmpty(overlay.Font) && !fonts.Contains(overlay.Font))
        fonts.Add(overlay.Font);
    return Hand(state, string.Join(",", fonts.ToArray()));
  }
}
