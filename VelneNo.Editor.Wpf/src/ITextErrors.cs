using VelneNo.Syntax;

namespace VelneNo.Editor.Wpf
{
    /// <summary>
    /// An abstract interface for handling text syntax errors.
    /// </summary>
    public interface ITextErrors
    {
        /// <summary>
        /// Returns syntax error information on the specified point.
        /// </summary>
        ISyntaxError GetSyntaxErrorAt(int x, int y);

        /// <summary>
        /// Highlights all syntax errors on a text.
        /// </summary>
        void HighlightSyntaxErrors();

        /// <summary>
        /// Clears all syntax errors on a text.
        /// </summary>
        void UnhighlightSyntaxErrors();

        /// <summary>
        /// Sets SyntaxErrorInfo to Unknown type.
        /// <remarks>Notice: Editor finds new SyntaxErrorInfo when LexParse running in background.</remarks>
        /// </summary>
        void InvalidateSyntaxErrors();

        /// <summary>
        /// An collection of syntax errors.
        /// </summary>
        ISyntaxErrors SyntaxErrors { get; }

    };

}
