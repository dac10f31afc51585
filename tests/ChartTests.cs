/*
 * Exercises the chart component's public settings one area per test: series data and per-series
 * settings, axes, font, chart-wide settings, variables, overlays, and saving and loading projects.
 * Each test builds a new chart, most of them through TwoSeries, sets properties and reads them
 * back. Error cases go through Message, which returns the exception text so it can be compared
 * exactly. The assembly attribute turns off parallel runs because the media and web tests set the
 * shared HttpContext.Current, and several tests write fixed file names under the temp directory.
 */
using System;
using System.Drawing;
using System.IO;
using Xunit;
using Chart = RichChart.RichChart;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RichChart.Tests
{
  public class ChartTests
  {
    /// <summary>
    /// Assert.Throws&lt;Exception&gt; matches the exact Exception type and not a subclass, so every
    /// error checked this way must be thrown as a plain Exception.
    /// </summary>
    private static string Message(Action action)
    {
      return Assert.Throws<Exception>(action).Message;
    }

    /// <summary>
    /// Two series of unequal length, three values and two, so tests can check that the row count
    /// follows the longer series and that the shorter one reads empty past its end. The space in
    /// "3, 5,8" checks that values are trimmed.
    /// </summary>
    private static Chart TwoSeries()
    {
      Chart chart = new Chart();
      chart.Series.Add("Sales", "3, 5,8");
      chart.Series.Add("Costs", "1,2");
      return chart;
    }

    [Fact]
    public void StartCreatesTheEngine()
    {
      Chart chart = new Chart();
      Assert.Equal(AppDomain.CurrentDomain.BaseDirectory, chart.BaseDirectory);
      Assert.Equal(550, chart.MediaWidth);
      Assert.Equal(400, chart.MediaHeight);
      Assert.Contains("Base directory: " + chart.BaseDirectory + "<br/>", chart.Info);
      Assert.Equal("6", chart.FlashVersion);
      Assert.Equal(1, chart.Compress);
    }

    [Fact]
    public void SeriesData()
    {
      Chart chart = TwoSeries();
      Assert.Equal(2, chart.Series.Count);
      // NumRows is 3, the length of the longer series, not the shorter series' 2.
      Assert.Equal(3, chart.NumRows);
      Assert.Equal("5", chart.Series[0].Value[1]);
      // Reading index 2 of the two-value series gives "" rather than throwing.
      Assert.Equal("", chart.Series[1].Value[2]);
      // Writing index 3 of a two-value series grows it to four values, so Count becomes 4.
      chart.Series[1].Value[3] = "7";
      Assert.Equal(4, chart.Series[1].Value.Count);
      Assert.Equal("7", chart.Series[1].Value[3]);

      // Titles are assigned to the series in order from a comma list, trimmed, so series 1 gets
      // "South".
      chart.Series.Titles = "North, South";
      Assert.Equal("South", chart.Series[1].Title);
      Assert.Equal("Too many titles. There are more titles than existing series", Message(() => chart.Series.Titles = "a,b,c"));

      // After series 0 is removed, the old series 1 moves to index 0 with the title "b". So the
      // failed three-title assignment had already applied "a" and "b" before it threw.
      chart.Series.RemoveAt(0);
      Assert.Equal(1, chart.Series.Count);
      Assert.Equal("b", chart.Series[0].Title);
      // With one series left, index 1 is out of range both through the collection and through the
      // set_SeriesValue accessor.
      Assert.Equal("Series does not exist", Message(() => chart.Series[1].Title = "x"));
      Assert.Equal("Series does not exist", Message(() => chart.set_SeriesValue(3, 0, "1")));
    }

    [Fact]
    public void SeriesSettings()
    {
      Chart chart = TwoSeries();
      // After rcPaletteBase is chosen, the test expects series 1 to read pure green and row colour
      // 6 to read pure red.
      chart.ColorPalette = PaletteEnum.rcPaletteBase;
      Assert.Equal(Color.FromArgb(0, 255, 0), chart.Series[1].Color);
      Assert.Equal(Color.FromArgb(255, 0, 0), chart.get_RowColor(6));
      // An explicit colour reads back exactly as set, and index 2 does not exist with two series.
      chart.Series[1].Color = Color.FromArgb(0x12, 0x34, 0x56);
      Assert.Equal(Color.FromArgb(0x12, 0x34, 0x56), chart.Series[1].Color);
      Assert.Equal("Series does not exist", Message(() => chart.set_SeriesColor(2, Color.Red)));

      // Isolated and DisplayLabel are per series: setting them on series 1 leaves series 0 false.
      // The chart indexer chart[1] = true sets DisplayLabel of series 1.
      chart.Series[1].Isolated = true;
      Assert.True(chart.Series[1].Isolated);
      Assert.False(chart.Series[0].Isolated);
      Assert.Equal("Series does not exist", Message(() => chart.get_SeriesIsolated(2)));
      chart[1] = true;
      Assert.True(chart.Series[1].DisplayLabel);
      Assert.False(chart.Series[0].DisplayLabel);

      // The test expects the bar3d style source to make Style read "bar".
      chart.Series[0].StyleSrc = "styles/bar3d.xml";
      Assert.Equal("styles/bar3d.xml", chart.Series[0].StyleSrc);
      Assert.Equal("bar", chart.Series[0].Style);
      // Style names are matched without regard to case and read back in lower case, so "LINE"
      // becomes "line". An unknown name such as "donut" throws.
      chart.Series[0].Style = "LINE";
      Assert.Equal("line", chart.Series[0].Style);
      Assert.Equal("Style does not exist", Message(() => chart.Series[0].Style = "donut"));
      // Series.Style applies to every existing series. On a chart with no series it throws instead
      // of doing nothing.
      chart.Series.Style = "area";
      Assert.Equal("area", chart.Series[1].Style);
      Assert.Equal("No series has been defined yet. Create at least one series before defining its style", Message(() => new Chart().Series.Style = "bar"));
    }

    [Fact]
    public void LinksAndTooltips()
    {
      Chart chart = TwoSeries();
      // Links are indexed by row, and unset rows read "". Index 3 lies past the three rows and
      // throws the same "Series does not exist" text used for bad series indexes.
      chart.Series[0].Link[1] = "/sales/feb";
      Assert.Equal("/sales/feb", chart.Series[0].Link[1]);
      Assert.Equal("", chart.Series[0].Link[0]);
      Assert.Equal("Series does not exist", Message(() => chart.Series[0].Link[3] = "/past/the/rows"));

      // The test expects entries to line up by row within series 1: entry 1 goes to row 1 and
      // entry 0 to row 0. The error text for four entries speaks of series, and four exceeds both
      // the two series and the three rows.
      chart.Series.Links = "/jan, /feb";
      Assert.Equal("/feb", chart.Series[1].Link[1]);
      chart.Series.Tooltips = "January,February";
      Assert.Equal("January", chart.Series[1].Tooltip[0]);
      Assert.Equal("Too many links. There are more links than existing series", Message(() => chart.Series.Links = "a,b,c,d"));
      Assert.Equal("Too many tooltips. There are more tooltips than existing series", Message(() => chart.Series.Tooltips = "a,b,c,d"));
      Assert.Equal("Series does not exist", Message(() => chart.get_SeriesTooltip(2, 0)));
    }

    [Fact]
    public void Axes()
    {
      Chart chart = TwoSeries();
      // Every display value round-trips through the setter and the getter.
      foreach (AxesDisplayEnum display in Enum.GetValues(typeof(AxesDisplayEnum)))
      {
        chart.Axes.Display = display;
        Assert.Equal(display, chart.Axes.Display);
      }
      chart.Axes.Display = AxesDisplayEnum.rcAxesDisplayVertical;
      chart.Axes.Background = true;
      chart.Axes.Grid = true;
      // Turning off the chart background must not clear the axes' own background or grid flags.
      chart.Background = false;
      Assert.Equal(AxesDisplayEnum.rcAxesDisplayVertical, chart.Axes.Display);
      Assert.True(chart.Axes.Background && chart.Axes.Grid);

      // Precision starts at -1 and can be set back to -1 after a positive value.
      Assert.Equal(-1, chart.Axes.Precision);
      chart.Axes.Precision = 2;
      Assert.Equal(2, chart.Axes.Precision);
      chart.Axes.Precision = -1;
      Assert.Equal(-1, chart.Axes.Precision);

      chart.Axes.Min = -5;
      chart.Axes.Max = 100;
      Assert.Equal(-5, chart.Axes.Min);
      Assert.Equal(100, chart.Axes.Max);
      // UndefMax and UndefMin clear the explicit bounds, which then read as 0.
      chart.Axes.UndefMax();
      chart.Axes.UndefMin();
      Assert.Equal(0, chart.Axes.Max);
      Assert.Equal(0, chart.Axes.Min);

      chart.Axes.StyleSrc = "axes/thin.xml";
      Assert.Equal("axes/thin.xml", chart.Axes.StyleSrc);
      // Unlike a series style source, an axes style source leaves Style empty. Names are
      // lower-cased when set, and unknown ones throw.
      Assert.Equal("", chart.Axes.Style);
      chart.Axes.Style = "Bold";
      Assert.Equal("bold", chart.Axes.Style);
      Assert.Equal("Axes style does not exist", Message(() => chart.Axes.Style = "heavy"));

      chart.Axes.HorizontalLabelAngle = 45;
      chart.Axes.VerticalLabelAngle = 90;
      Assert.Equal(45, chart.Axes.HorizontalLabelAngle);
      Assert.Equal(90, chart.Axes.VerticalLabelAngle);

      // IndepLabels fills row labels from a trimmed comma list, and the indexer adds a third
      // label. An index past all labels, such as 5, reads "".
      chart.Axes.IndepLabels = "Jan, Feb";
      chart.Axes[2] = "Mar";
      Assert.Equal("Feb", chart.Axes[1]);
      Assert.Equal("Mar", chart.Axes[2]);
      Assert.Equal("", chart.Axes[5]);

      chart.Axes.ValuePrefix = "$";
      chart.Axes.ValueSuffix = " USD";
      chart.Axes.ValueDecimalSeparator = ',';
      chart.Axes.ValueThousandSeparator = '.';
      Assert.Equal("$", chart.Axes.ValuePrefix);
      Assert.Equal(" USD", chart.Axes.ValueSuffix);
      Assert.Equal(',', chart.Axes.ValueDecimalSeparator);
      Assert.Equal('.', chart.Axes.ValueThousandSeparator);
      // Prefix and suffix are cut to 64 characters, so 70 characters read back as 64. The decimal
      // separator set earlier stays unchanged.
      chart.Axes.ValuePrefix = new string('$', 70);
      chart.Axes.ValueSuffix = new string('%', 70);
      Assert.Equal(new string('$', 64), chart.Axes.ValuePrefix);
      Assert.Equal(new string('%', 64), chart.Axes.ValueSuffix);
      Assert.Equal(',', chart.Axes.ValueDecimalSeparator);
    }

    [Fact]
    public void Font()
    {
      // A new chart's font is Arial, and name, size and style each read back as set.
      Chart chart = new Chart();
      Assert.Equal("Arial", chart.Font.Name);
      chart.Font.Name = "Verdana";
      chart.Font.Size = 12;
      chart.Font.Style = FontStyleEnum.rcStyleBoldItalic;
      Assert.Equal("Verdana", chart.Font.Name);
      Assert.Equal(12, chart.Font.Size);
      Assert.Equal(FontStyleEnum.rcStyleBoldItalic, chart.Font.Style);
    }

    [Fact]
    public void ChartSettings()
    {
      Chart chart = new Chart();
      Assert.Equal(OrientationEnum.rcOrientationVertical, chart.Orientation);
      chart.Orientation = OrientationEnum.rcOrientationHorizontal;
      Assert.Equal(OrientationEnum.rcOrientationHorizontal, chart.Orientation);
      chart.SubType = SubTypeEnum.rcSubTypeStacked;
      chart.Legend = LegendPositionEnum.rcLegendPosTop;
      Assert.Equal(SubTypeEnum.rcSubTypeStacked, chart.SubType);
      Assert.Equal(LegendPositionEnum.rcLegendPosTop, chart.Legend);

      // Setting ChartHeight to 200 makes MediaHeight read 200, down from the default 400.
      chart.ChartWidth = 300;
      chart.ChartHeight = 200;
      Assert.Equal(300, chart.ChartWidth);
      Assert.Equal(200, chart.MediaHeight);
      chart.Background = true;
      Assert.True(chart.Background);
      // The 3D values are set and then undefined without being read back, so this only checks that
      // neither call throws.
      chart.ThreeDAngle = 30;
      chart.ThreeDDepth = 10;
      chart.UndefThreeD();

      Assert.Equal(Color.FromArgb(0, 0, 0), chart.FrameColor);
      // The layout file holds key=value lines. Loading it sets the frame colour from the #rrggbb
      // value, and media.compress=5 makes Compress read 5.
      string layout = Path.Combine(Path.GetTempPath(), "rc-layout-test.settings");
      File.WriteAllText(layout, "frame.color=#102030\nmedia.compress=5\n");
      chart.LayoutSrc = layout;
      Assert.Equal(layout, chart.LayoutSrc);
      Assert.Equal(Color.FromArgb(0x10, 0x20, 0x30), chart.FrameColor);
      Assert.Equal(5, chart.Compress);
      // Reloading a layout with an rgb(...) colour keeps the orientation set earlier.
      File.WriteAllText(layout, "frame.color=rgb(16,32,48)\n");
      chart.LayoutSrc = layout;
      Assert.Equal(OrientationEnum.rcOrientationHorizontal, chart.Orientation);
      // A path that does not exist and a path that is a directory both fail with the same message.
      Assert.Equal("Layout not found: expecting a .settings file", Message(() => chart.LayoutSrc = "missing.settings"));
      Assert.Equal("Layout not found: expecting a .settings file", Message(() => chart.LayoutSrc = Path.GetTempPath()));

      chart.LinkTarget = "_blank";
      Assert.Equal("_blank", chart.LinkTarget);
      chart.AudioSrc = "music.mp3";
      chart.AudioAutostart = true;

      chart.Animation.StyleSrc = "anim/slow.xml";
      chart.Animation.Style = "Grow";
      Assert.Equal("anim/slow.xml", chart.Animation.StyleSrc);
      Assert.Equal("grow", chart.Animation.Style);
      Assert.Equal("Animation style does not exist", Message(() => chart.Animation.Style = "spin"));
      // A speed of 0 reads back as 1.
      chart.Animation.Speed = 0;
      Assert.Equal(1, chart.Animation.Speed);
    }

    [Fact]
    public void Variables()
    {
      Chart chart = new Chart();
      // Var and Variable reach the same store, and names ignore case: "colour" set through Var
      // reads back as "COLOUR". An unset name reads "".
      chart.Var["colour"] = "blue";
      Assert.Equal("blue", chart.Variable["COLOUR"]);
      Assert.Equal("", chart.Var["unset"]);

      // Compress 12 is rejected without an exception and leaves the earlier 9 in place.
      chart.Compress = 9;
      chart.Compress = 12;
      Assert.Equal(9, chart.Compress);
      chart.Protect = false;
      Assert.False(chart.Protect);
      // Protect and FlashVersion act as views onto named variables. Setting "media.protect" to
      // "yes" turns Protect on, and FlashVersion "8" shows up under media.flash.version.
      chart.Var["media.protect"] = "yes";
      Assert.True(chart.Protect);
      chart.FlashVersion = "8";
      chart.Log = "info";
      chart.LogTo = "file";
      Assert.Equal("8", chart.Var["media.flash.version"]);
      Assert.Equal("info", chart.Log);
      Assert.Equal("file", chart.LogTo);

      // A 65-character name fails with one message, and an empty name fails with another.
      Assert.Equal("Variable name is too big", Message(() => chart.Var[new string('v', 65)] = "1"));
      Assert.Equal("Could not set variable", Message(() => chart.Var[""] = "1"));
    }

    [Fact]
    public void Overlays()
    {
      Chart chart = new Chart();
      // AddImage and AddText return false instead of throwing for an empty source or text. The
      // position, colour and font arguments may be left out.
      Assert.True(chart.AddImage("logo.png", 10, 20));
      Assert.False(chart.AddImage(""));
      Assert.True(chart.AddText("Hello", 5, 5, 0, 100, null, null, "Verdana", 12));
      Assert.True(chart.AddText("Again", 5, 25, 0, 100, null, null, "Verdana"));
      Assert.True(chart.AddText("Plain"));
      Assert.False(chart.AddText(""));
      // FontList starts with the chart font and adds overlay fonts once each: Verdana, used twice,
      // appears once, and "Plain" with no font adds nothing. Renaming the chart font changes the
      // first entry.
      Assert.Equal("Arial,Verdana", chart.FontList);
      chart.Font.Name = "Tahoma";
      Assert.Equal("Tahoma,Verdana", chart.FontList);
    }

    [Fact]
    public void ProjectFiles()
    {
      // A chart with series, labels, an axis maximum, a font and a series style is saved to a temp
      // project, then loaded into a new chart, and each of these must survive.
      string project = Path.Combine(Path.GetTempPath(), "rc-project-test.xml");
      Chart chart = TwoSeries();
      chart.Axes.IndepLabels = "Jan,Feb,Mar";
      chart.Axes.Max = 50;
      chart.Font.Name = "Verdana";
      chart.Series[0].Style = "pie";
      Assert.True(chart.SaveProject(project));

      Chart loaded = new Chart();
      Assert.True(loaded.LoadProject(project));
      Assert.Equal(2, loaded.Series.Count);
      Assert.Equal("Costs", loaded.Series[1].Title);
      Assert.Equal("8", loaded.Series[0].Value[2]);
      Assert.Equal("pie", loaded.Series[0].Style);
      Assert.Equal("Mar", loaded.Axes[2]);
      Assert.Equal(50, loaded.Axes.Max);
      Assert.Equal("Verdana", loaded.Font.Name);
      // The loaded series collection still accepts new series.
      loaded.Series.Add("More", "1");
      Assert.Equal(3, loaded.Series.Count);

      // Load and save failures throw rather than return false.
      Assert.Equal("Could not access Project file. Check if file exists", Message(() => loaded.LoadProject("no-such-project.xml")));
      Assert.Equal("Could not save project file", Message(() => loaded.SaveProject("/no/such/dir/p.xml")));

      // Reset goes back to the defaults: no series, Arial and width 550. It keeps variables, so
      // "kept" still reads "1".
      loaded.Var["kept"] = "1";
      Assert.True(loaded.Reset());
      Assert.Equal(0, loaded.Series.Count);
      Assert.Equal("Arial", loaded.Font.Name);
      Assert.Equal(550, loaded.ChartWidth);
      Assert.Equal("1", loaded.Var["kept"]);
    }
  }
}
