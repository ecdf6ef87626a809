using System;

using VelneNo.Common;
using VelneNo.Syntax;

namespace VelneNo.Editor.Wpf
{
    /// <summary>
    /// An abstract interface for handling tab stops.
    /// </summary>
    public interface ITabulation
    {
        /// <summary>
        /// Resets tab stops to default properties.
        /// </summary>
        void ResetTabStops();

        /// <summary>
        /// Resets tab options to default options.
        /// </summary>
        void ResetUseSpaces();

        /// <summary>
        /// Gets tab string in editor text by specified string.
        /// </summary>
        /// <param name="s">A source string by which tab string is calculated.</param>
        /// <returns>A tab string.</returns>
        String GetTabString(String s);

        /// <summary>
        /// Gets tab string in editor text by specified string.
        /// </summary>
        /// <param name="s">A source string by which tab string is calculated.</param>
        /// <param name="operations">A list of undo operations.</param>
        void GetTabString(String s, ITextUndoList operations);

        /// <summary>
        /// Returns an index of next editor tab stop by specifed position.
        /// </summary>
        /// <param name="pos">Index of editor tab stop.</param>
        /// <returns>Index of next editor tab stop.</returns>
        int GetTabStop(int pos);

        /// <summary>
        /// Returns an index of previous editor tab stop by specifed position.
        /// </summary>
        /// <returns>Index of previous editor tab stop.</returns>
        int GetPrevTabStop(int pos);

        /// <summary>
        /// Gets indent string.
        /// </summary>
        /// <returns>The indent string.</returns>
        String GetIndentString(int count, int pos);
        
        /// <summary>
        /// Gets indent string.
        /// </summary>
        /// <param name="count">The count of indent characters.</param>
        /// <param name="p">A position on the line.</param>
        /// <param name="useSpaces">If True - uses space characters.</param>
        /// <returns>The indent string.</returns>
        String GetIndentString(int count, int p, Boolean useSpaces);

        /// <summary>
        /// Returns a text position corresponding to a specified position.
        /// </summary>
        /// <returns>New position.</returns>
        int TabPosToPos(String s, int pos);

        /// <summary>
        /// Returns a tab positions corresponding to a specified position.
        /// </summary>
        /// <returns>New position.</returns>
        int PosToTabPos(String s, int pos);
        
        /// <summary>
        /// Returns a tab positions corresponding to a specified position.
        /// </summary>
        /// <returns>New position.</returns>
        int PosToTabPos(String s, int pos, Boolean tabEnd);

        #region Properties

        /// <summary>
        /// An editor tab stops base width. Zero means standard tab width.
        /// </summary>
        int[] TabStops { get; set; }

        /// <summary>
        /// Use the spaces instead of tabs.
        /// </summary>
        Boolean UseSpaces { get; set; }

        #endregion Properties
    };

}
