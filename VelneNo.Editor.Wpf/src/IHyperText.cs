using System.Collections;

namespace VelneNo.Editor.Wpf
{
    /// <summary>
    /// HyperText event handler.
    /// </summary>
    public delegate void HyperTextEvent(object sender, HyperTextEventArgs e);

    /// <summary>
    /// An interface for a text editor with coloring hyper text feature.
    /// </summary>
    public interface IHyperText
    {
        /// <summary>
        /// Called by a Editor for checking each word before it
        /// will be colored.
        /// </summary>
        /// <param name="text">word text</param>
        /// <returns>True for coloring word as a hyper text, otherwize false.</returns>
        bool IsHyperText(string text);

        /// <summary>
        /// Used for refreshing coloring words after any changing in HyperText collection.
        /// </summary>
        void ResetHighlightHyperText();

        /// <summary>
        /// If true - highlight hyper text.
        /// </summary>
        bool HighlightHyperText { get; set; }

        /// <summary>
        /// The collection of text addresses that coloring as hyper text.
        /// </summary>
        Hashtable UrlTable { get; }

        /// <summary>
        /// The event for colored hyper text words.
        /// </summary>
        event HyperTextEvent HyperText;
    };


}
