using System.Drawing;

using VelneNo.Common;
using VelneNo.Syntax;

namespace VelneNo.Editor.Wpf
{
    /// <summary>
    /// An abstract interface for handling text snippets.
    /// </summary>
    public interface ITextSnippets
    {
        /// <summary>
        /// Blocks all coloring and braces operations until EndUpdateCodeSnippet 
        /// method is called.
        /// </summary>
        /// <remarks>Calling it method consistently has not effect.</remarks>
		/// <returns>An index of an update count.</returns>
        int BeginUpdateSnippet();

        /// <summary>
        /// Enables all coloring and braces operations that are disabled with the 
        /// BeginUpdateCodeSnippet method.
        /// </summary>
        /// <returns>An index of an update count.</returns>
        int EndUpdateSnippet();

        /// <summary>
        /// Highlights all text code snippets.
        /// </summary>
        void HighlightCodeSnippets();

        /// <summary>
        /// Clears all highlighted text code snippets.
        /// </summary>
        void UnhighlightCodeSnippets();

        /// <summary>
        /// Return information about the code snippet range at point.
        /// </summary>
        /// <remarks>Returns null if a CodeSnippets property is null.</remarks>
        ICodeSnippetRange GetCodeSnippetRangeAt(Point position);

        #region Properties

        /// <summary>
        /// An abstract interface for handling current code snippet.
        /// </summary>
        ICodeSnippetRange CurrentSnippet { get; set; }

        /// <summary>
        /// A collection of code snippets on this text.
        /// </summary>
        ICodeSnippetRanges CodeSnippets { get; set; }

        #endregion Properties

    };

}
