/*
 * Declares the chart options as named integer constants: orientation, which axes show, font style,
 * legend position, colour palette and chart sub-type.
 */
using System.Web;
using System.Security;
using System.Web.UI;
using System.Resources;


namespace RichChart
{
    /// <summary>
    /// An unassigned field of any of these enums holds 0, which here is rcOrientationVertical
    /// rather than horizontal.
    /// </summary>
    public enum OrientationEnum
    {
        rcOrientationHorizontal = 1,
        rcOrientationVertical = 0,
    }

    public enum AxesDisplayEnum
    {
        rcAxesDisplayNone = 3,
        rcAxesDisplayVertical = 2,
        rcAxesDisplayHorizontal = 1,
        rcAxesDisplayBoth = 0,
    }

    public enum FontStyleEnum
    {
        /// <summary>
        /// The value 3 equals Bold (1) OR Italic (2) bitwise.
        /// </summary>
        rcStyleBoldItalic = 3,
        rcStyleItalic = 2,
        rcStyleBold = 1,
        rcStyleRegular = 0,
    }

    public enum LegendPositionEnum
    {
        /// <summary>
        /// None comes after the four positions, which take 0 to 3.
        /// </summary>
        rcLegendPosNone = 4,
        rcLegendPosLeft = 3,
        rcLegendPosTop = 2,
        rcLegendPosBottom = 1,
        rcLegendPosRight = 0,
    }

    public enum PaletteEnum
    {
        rcPalettePale = 12,
        rcPaletteNeutral = 11,
        rcPaletteBase = 10,
        rcPaletteSsystemDark = 9,
        rcPaletteSystem = 8,
        rcPaletteGreen = 7,
        rcPaletteLlighthearted = 6,
        rcPaletteRomantic = 5,
        rcPaletteDense = 4,
        rcPaletteTropical = 3,
        rcPaletteJuicy = 2,
        rcPaletteVibrance = 1,
        /// <summary>
        /// The value 0 makes Lines the default palette.
        /// </summary>
        rcPaletteLines = 0,
    }

    public enum SubTypeEnum
    {
        rcSubTypePie = 3,
        rcSubTypeStackedPercent = 2,
        rcSubTypeStacked = 1,
        rcSubTypeCluster = 0,
    }
}
