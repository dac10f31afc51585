/*
 * Wrapper objects give a grouped, object-style view over a RichChart control. Each one holds the
 * parent and forwards every get and set to a flat RichChart member, such as FontName, AxesMax or
 * get_SeriesValue, so the wrappers keep no chart data of their own. SeriesArray hands out a
 * SeriesClass per index, and each SeriesClass builds value, link and tooltip arrays bound to that
 * same series index. The array classes act as their own enumerators, and Count is read live from
 * NumRows or NumSeries at every step.
 */
namespace RichChart {
  using System;
  using System.Drawing;
  using System.Web;
  using System.Web.UI;
  using System.Web.UI.WebControls;
  using System.ComponentModel;
  using System.Collections;
  using System.Runtime.CompilerServices;

  // Version

  public class VersionClass {
    public VersionClass() { }
  }

  // Special Variables Collection Class

  public class VarHash : Hashtable {
    /// <summary>
    /// Must be assigned before the indexer is used. Only the indexer is overridden, so Add, Count,
    /// Keys and enumeration still work on the base table's own entries and never see values routed
    /// to target.
    /// </summary>
    public RichChart target;

    /// <summary>
    /// The key is cast to string, so a non-string key throws InvalidCastException. Values are
    /// stored as text: assigning 5 calls set_Var with "5", and assigning null stores "".
    /// </summary>
    public override object this [ object key ] {
      get { return target.getVar((string)(key)); }
      set {target.set_Var((string) key, ( value == null ? "" : value.ToString() )); }
    }

  }

  // Font Class

  public class FontClass {
    /// <summary>
    /// Set once by the constructor and not checked for null; every property dereferences it on each
    /// access.
    /// </summary>
    RichChart target;

    public FontClass(RichChart parent) {
      target = parent;
    }

    public string Name {
      get {return target.FontName;}
      set {target.FontName = value;}
    }

    public int Size {
      get {return target.FontSize;}
      set {target.FontSize = value;}
    }
    
    public FontStyleEnum Style {
      get {return target.FontStyle;}
      set {target.FontStyle = value;}
    }

  }

  // Animation Class

  public class AnimationClass {
    RichChart target;

    /// <summary>
    /// Like the font and axes wrappers, this is a view of the parent's properties, so two instances
    /// over one chart read and write the same values.
    /// </summary>
    public AnimationClass(RichChart parent) {
      target = parent;
    }

    public string StyleSrc {
      get {return target.AnimationStyleSrc;}
      set {target.AnimationStyleSrc = value;}
    }

    public string Style {
      get {return target.AnimationStyle;}
      set {target.AnimationStyle = value;}
    }

    public int Speed {
      get {return target.AnimationSpeed;}
      set {target.AnimationSpeed = value;}
    }

  }

  // Axes Class

  public class AxesClass {
    RichChart target;

    /// <summary>
    /// Each property below maps one to one onto a RichChart member with an Axes prefix, so all
    /// validation and side effects happen in the parent.
    /// </summary>
    public AxesClass(RichChart parent) {
      target = parent;
    }

    public AxesDisplayEnum Display {
      get {return target.AxesDisplay;}
      set {target.AxesDisplay = value;}
    }

    public bool Background {
      get {return target.AxesBackground;}
      set {target.AxesBackground = value;}
    }

    public bool Grid {
      get {return target.AxesGrid;}
      set {target.AxesGrid = value;}
    }

    public int Precision {
      get {return target.AxesPrecision;}
      set {target.AxesPrecision = value;}
    }

    public int Max {
      get {return target.AxesMax;}
      set {target.AxesMax = value;}
    }

    public int Min {
      get {return target.AxesMin;}
      set {target.AxesMin = value;}
    }

    /// <summary>
    /// Forwarding only; the effect on the Max value read afterwards is decided by AxesUndefMax in
    /// the parent.
    /// </summary>
    public void UndefMax() {target.AxesUndefMax();}

    public void UndefMin() {target.AxesUndefMin();}

    public string StyleSrc {
      get {return target.AxesStyleSrc;}
      set {target.AxesStyleSrc = value;}
    }

    public string Style {
      get {return target.AxesStyle;}
      set {target.AxesStyle = value;}
    }

    public int HorizontalLabelAngle {
      get {return target.AxesHorizontalLabelAngle;}
      set {target.AxesHorizontalLabelAngle = value;}
    }

    public int VerticalLabelAngle {
      get {return target.AxesVerticalLabelAngle;}
      set {target.AxesVerticalLabelAngle = value;}
    }

    /// <summary>
    /// IndexerName exposes this indexer as IndepLabel to other .NET languages and reflection. From
    /// C# it is still written axes[row].
    /// </summary>
    [IndexerName("IndepLabel")]
    public string this[int rowIndex] {
      get {return target.get_AxesIndepLabel(rowIndex);}
      set {target.set_AxesIndepLabel(rowIndex, value);}
    }

    /// <summary>
    /// Write-only; the labels cannot be read back as one string, only one row at a time through the
    /// indexer.
    /// </summary>
    public string IndepLabels {
      set {target.AxesIndepLabels = value;}
    }

    public string ValuePrefix {
      set {target.AxesValuePrefix = value;}
      get {return target.AxesValuePrefix;}
    }

    public string ValueSuffix {
      set {target.AxesValueSuffix = value;}
      get {return target.AxesValueSuffix;}
    }
    
    /// <summary>
    /// The separator is passed through as a ushort with no conversion, so callers give the same
    /// numeric value that the parent's property expects.
    /// </summary>
    public ushort ValueDecimalSeparator {
      set {target.AxesValueDecimalSeparator = value;}
      get {return target.AxesValueDecimalSeparator;}
    }

    public ushort ValueThousandSeparator {
      set {target.AxesValueThousandSeparator = value;}
      get {return target.AxesValueThousandSeparator;}
    }

  }

  // Value Array Class

  public class ValueArrayClass : IEnumerable, IEnumerator {
    protected RichChart target;
    /// <summary>
    /// curIndex is -1 before the first MoveNext. Reading Current at that point passes -1 straight
    /// to get_SeriesValue.
    /// </summary>
    protected int curIndex, seriesIndex;
    public ValueArrayClass(RichChart parent, int sIndex) {
      curIndex = -1;
      target = parent;
      seriesIndex = sIndex;
    }

    public string this[int index] {
      get {return target.get_SeriesValue(seriesIndex, index);}
      set {target.set_SeriesValue(seriesIndex, index, value);}
    }

    public int Count {
      get {return target.NumRows;}
    }

    /// <summary>
    /// Returns this rather than a new enumerator, so two loops over the same instance at once share
    /// one cursor, and starting a new loop resets any loop already running.
    /// </summary>
    public virtual IEnumerator GetEnumerator() {
      Reset();
      return this;
    }

    public virtual void Reset() {
      curIndex = -1;
    }

    /// <summary>
    /// Count is re-read on every call, so the loop follows rows added or removed mid-iteration.
    /// With NumRows at 3, the calls visit 0, 1 and 2, and the fourth call moves to 3 and returns
    /// false.
    /// </summary>
    public virtual bool MoveNext() {
      curIndex = curIndex+1;
      return (curIndex < Count);
    }

    public virtual object Current {
      get {return this[curIndex];}
    }

  }

  // Link Array Class

  public class LinkArrayClass : IEnumerable, IEnumerator {
    protected RichChart target;
    protected int curIndex, seriesIndex;

    /// <summary>
    /// Same cursor and enumeration pattern as ValueArrayClass, but reading through get_SeriesLink
    /// and set_SeriesLink.
    /// </summary>
    public LinkArrayClass(RichChart parent, int sIndex) {
      curIndex = -1;
      target = parent;
      seriesIndex = sIndex;
    }

    public string this[int index] {
      get {return target.get_SeriesLink(seriesIndex, index);}
      set {target.set_SeriesLink(seriesIndex, index, value);}
    }

    public int Count {
      get {return target.NumRows;}
    }

    public virtual IEnumerator GetEnumerator() {
      Reset();
      return this;
    }

    public virtual void Reset() {
      curIndex = -1;
    }

    public virtual bool MoveNext() {
      curIndex = curIndex+1;
      return (curIndex < Count);
    }

    public virtual object Current {
      get {return this[curIndex];}
    }
    
  }

  // Tooltip Array Class

  public class TooltipArrayClass : IEnumerable, IEnumerator {
    protected RichChart target;
    protected int curIndex, seriesIndex;

    /// <summary>
    /// Same pattern again, for per-row tooltips through get_SeriesTooltip and set_SeriesTooltip.
    /// </summary>
    public TooltipArrayClass(RichChart parent, int sIndex) {
      curIndex = -1;
      target = parent;
      seriesIndex = sIndex;
    }

    public string this[int index] {
      get {return target.get_SeriesTooltip(seriesIndex, index);}
      set {target.set_SeriesTooltip(seriesIndex, index, value);}
    }

    public int Count {
      get {return target.NumRows;}
    }

    public virtual IEnumerator GetEnumerator() {
      Reset();
      return this;
    }

    public virtual void Reset() {
      curIndex = -1;
    }

    public virtual bool MoveNext() {
      curIndex = curIndex+1;
      return (curIndex < Count);
    }

    public virtual object Current {
      get {return this[curIndex];}
    }

  }

  /// <summary>
  /// Binds to a series by position, not identity. The index is fixed at construction, and all three
  /// arrays share it.
  /// </summary>
  public class SeriesClass {
    protected int seriesIndex;
    protected RichChart target;
    
    public ValueArrayClass Value;
    public LinkArrayClass Link;
    public TooltipArrayClass Tooltip;

    public SeriesClass(RichChart parent, int sindex) {
      target = parent;
      seriesIndex = sindex;
      Value = new ValueArrayClass(parent, sindex);
      Link = new LinkArrayClass(parent, sindex);
      Tooltip = new TooltipArrayClass(parent, sindex);
    }

    [Description("Series Title")]
    public string Title {
      get {return target.get_SeriesTitle(seriesIndex);}
      set {target.set_SeriesTitle(seriesIndex, value);}
    }

    [Description("Series Color")]
    public Color Color {
      get {return target.get_SeriesColor(seriesIndex);}
      set {target.set_SeriesColor(seriesIndex, value);}
    }

    [Description("Series Isolated")]
    public bool Isolated {
      get {return target.get_SeriesIsolated(seriesIndex);}
      set {target.set_SeriesIsolated(seriesIndex, value);}
    }

    public string StyleSrc {
      get {return target.get_SeriesStyleSrc(seriesIndex);}
      set {target.set_SeriesStyleSrc(seriesIndex, value);}
    }

    public string Style {
      get {return target.get_SeriesStyle(seriesIndex);}
      set {target.set_SeriesStyle(seriesIndex, value);}
    }

    /// <summary>
    /// Reads the parent's int indexer using this series' index; there is no setter here.
    /// </summary>
    public bool DisplayLabel {
      get {return target[seriesIndex];}
    }
  }

  public class SeriesArray : IEnumerable, IEnumerator {
    protected RichChart target;
    protected int curIndex;
    public SeriesArray(RichChart parent) {
      curIndex = -1;
      target = parent;
    }

    public SeriesClass this[int index] {
      get {
        // Only the upper bound is checked. Each successful read builds a new SeriesClass, so two
        // reads of one index give distinct objects that share state through target.
        if (index >= Count) // Let's return an exception, if the index doesn't exist
          throw new Exception("Series does not exist");
        return (new SeriesClass(target, index));
      }
    }

    public int Count {
      get {return target.NumSeries;}
    }

    public string Titles {
      set {target.SeriesTitles = value;}
    }

    public string Links {
      set {target.SeriesLinks = value;}
    }

    public string Tooltips {
      set {target.SeriesTooltips = value;}
    }

    public string Style {
      // Applies the same style to each series that exists now; series added later keep their own
      // style.
      set {
        int i, j;
        j = target.NumSeries;
        if (j == 0) {
          throw new Exception("No series has been defined yet. Create at least one series before defining its style");
        }
        for (i=0;i<j;i++)
          target.set_SeriesStyle(i, value);
      }
    }

    // Series control methods

    public int Add(string title, string value) {
      // AddSeries returns the new series' position, and the title is set on that position. The
      // returned index can be passed to this[] to reach the series.
      int addedIndex;
      addedIndex = target.AddSeries(value);
      target.set_SeriesTitle(addedIndex, title);
      return addedIndex;
    }

    public int Add(string title) {
      int addedIndex;
      // Creates the series with an empty value string, then titles it.
      addedIndex = target.AddSeries("");
      target.set_SeriesTitle(addedIndex, title);
      return addedIndex;
    }

    public int Add() {
      // Leaves the title at whatever AddSeries gives a new series.
      return target.AddSeries("");
    }

    public void RemoveAt(int index) {
      // Positions of later series may change after removal, which would shift what existing
      // SeriesClass objects point at.
      target.RemoveSeries(index);
    }

    public virtual IEnumerator GetEnumerator() {
      Reset();
      return this;
    }

    public virtual void Reset() {
      curIndex = -1;
    }

    public virtual bool MoveNext() {
      curIndex = curIndex+1;
      return (curIndex < Count);
    }

    public virtual object Current {
      // Builds a fresh SeriesClass through the indexer on every read, so reading Current after
      // MoveNext returns false throws "Series does not exist".
      get {return this[curIndex];}
    }

  }

}
