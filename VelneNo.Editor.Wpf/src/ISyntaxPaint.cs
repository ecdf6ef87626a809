using System;
using System.Drawing;

using VelneNo.Syntax;
using VelneNo.Syntax.Lexer;

namespace VelneNo.Editor.Wpf
{
    /// <summary>
    /// An abstract interface for drawing a text with a general color and style.
    /// </summary>
    public interface ISyntaxPaint
    {
        /// <summary>
        /// Gets a font height.
        /// </summary>
        double FontHeight { get; }

        /// <summary>
        /// True if the font of an editor is monospace.
        /// </summary>
        Boolean IsFontMonospace { get; }

        /// <summary>
        /// Width of a character with specified number of spaces.
        /// </summary>
        /// <param name="ch">Character.</param>
        /// <param name="count">Number of space characters.</param>
        /// <returns>Width of a character.</returns>
        double CharWidth(char ch, int count);

        /// <summary>
        /// Width of a string.
        /// </summary>
        /// <param name="text">String.</param>
        /// <returns>Width of a string.</returns>
        double StringWidth(string text);

        /// <summary>
        /// Resets font parameters for a new font.
        /// </summary>
        void OnFontFamilyChanged();

        /// <summary>
        /// The editor background color depended on specified flag.
        /// </summary>
        /// <param name="readOnly">A flag of a read-only state. 
        /// If true - editor is read-only.</param>
        /// <returns>A Color object.</returns>
        Color GetBackColor(Boolean readOnly);

        /// <summary>
        /// The editor foreground color depended on specified flag.
        /// </summary>
        /// <param name="readOnly">A flag of a read-only state. 
        /// If true - editor is read-only.</param>
        /// <returns>A Color object.</returns>
        Color GetForeColor(Boolean readOnly);

        /// <summary>
        /// Returns a width of string segment.
        /// </summary>
        /// <param name="index">Index of a line.</param>
        /// <param name="pos">Position of a character.</param>
        /// <param name="len">Length of segment.</param>
        /// <returns>Width of a string segment.</returns>
        double MeasureLine(int index, int pos, int len);

        /// <summary>
        /// Returns a width and length of string segment.
        /// </summary>
        /// <param name="index">Index of a line.</param>
        /// <param name="pos">Position of a character.</param>
        /// <param name="len">Length of segment.</param>
        /// <param name="width">Maximum width of a segment.</param>
        /// <param name="chars">An actual length of a segment.</param>
        /// <param name="exact">If true - returns an exact length of a string.</param>
        /// <returns>Width of a string segment.</returns>
        double MeasureLine(int index, int pos, int len, double width, out int chars, Boolean exact);

        /// <summary>
        /// Returns a width of string segment.
        /// </summary>
        /// <param name="line">String.</param>
        /// <param name="colorData">Array of syntax color data.</param>
        /// <param name="pos">Position of a character.</param>
        /// <param name="len">Length of segment.</param>
        /// <returns>Width of a string segment.</returns>
        double MeasureLine(String line, StringItemInfo[] colorData, int pos, int len);

        /// <summary>
        /// Returns a width and length of string segment.
        /// </summary>
        /// <param name="line">String.</param>
        /// <param name="colorData">Array of syntax color data.</param>
        /// <param name="pos">Position of a character.</param>
        /// <param name="len">Length of segment.</param>
        /// <param name="width">Maximum width of a segment.</param>
        /// <param name="chars">An actual length of a segment.</param>
        /// <param name="exact">If true - returns an exact length of a string.</param>
        /// <returns>Width of a string segment.</returns>
        double MeasureLine(String line, StringItemInfo[] colorData, int pos, int len, double width, out int chars, Boolean exact);

        /// <summary>
        /// Returns a font color for the specified text style.
        /// </summary>
        /// <param name="color">A source color.</param>
        /// <param name="textStyle">A text style.</param>
        /// <returns>A Color object.</returns>
        Color GetFontColor(Color color, TextStyle textStyle);

        /// <summary>
        /// Returns a font style for the specified text style.
        /// </summary>
        /// <param name="fontStyle">A source font style.</param>
        /// <param name="textStyle">A text style.</param>
        /// <returns>A font style.</returns>
        System.Drawing.FontStyle GetFontStyle(System.Drawing.FontStyle fontStyle, TextStyle textStyle);

        /// <summary>
        /// Returns a lexical style for the specified color data.
        /// </summary>
        /// <param name="style">A color data.</param>
        /// <param name="textStyle">A text style.</param>
        /// <returns>A lexical style.</returns>
        ILexStyle GetLexStyle(StringItemInfo style, ref TextStyle textStyle);

        /// <summary>
        /// Checks if two strings colorData is equal.
        /// </summary>
        /// <param name="style1">A first color data.</param>
        /// <param name="style2">A second color data.</param>
        /// <param name="useColors">If true - check colors.</param>
        /// <returns>True if start stile is equal.</returns>
        Boolean EqualStyles(StringItemInfo style1, StringItemInfo style2, Boolean useColors);

        /// <summary>
        /// A line space.
        /// </summary>
        int LineSpace { get; set; }

    };

}
