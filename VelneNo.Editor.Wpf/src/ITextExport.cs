using System.Text;
using System.IO;
using System.Windows.Documents;

using VelneNo.Common;

namespace VelneNo.Editor.Wpf
{
    /// <summary>
    /// An abstract interface for exporting text of an editor.
    /// </summary>
    public interface ITextExport : VelneNo.Syntax.IExport
    {
        /// <summary>
        /// Saves the text of an editor to a file.
        /// </summary>
        /// <param name="fileName">The name of the file to save the Editor text to.</param>
        /// <param name="exporter">An exporter object.</param>
        /// <returns>True if successful.</returns>
        bool SaveFile(string fileName, IStringExport exporter);

        /// <summary>
        /// Saves the text of an editor to a file.
        /// </summary>
        /// <param name="fileName">The name of the file to save the Editor text to.</param>
        /// <param name="exporter">An exporter object.</param>
        /// <param name="encoding">The encoding to write the file in, this overrides the
        ///                       default encoding stream.</param>
        /// <returns>True if successful.</returns>
        bool SaveFile(string fileName, IStringExport exporter, Encoding encoding);

        /// <summary>
        /// Saves the text of an editor to a stream.
        /// </summary>
        /// <param name="stream">The stream to save the text to.</param>
        /// <param name="exporter">An exporter object.</param>
        /// <returns>True if successful.</returns>
        bool SaveStream(Stream stream, IStringExport exporter);

        /// <summary>
        /// Saves the text of an editor to a stream.
        /// </summary>
        /// <param name="stream">The stream to save the text to.</param>
        /// <param name="exporter">An exporter object.</param>
        /// <param name="encoding">The encoding to write the file in, this overrides the
        ///                       default encoding stream.</param>
        /// <returns>True if successful.</returns>
        bool SaveStream(Stream stream, IStringExport exporter, Encoding encoding);

        /// <summary>
        /// Saves the text of an editor to a stream.
        /// </summary>
        /// <param name="writer">The TextWriter to save the text to.</param>
        /// <param name="exporter">An exporter object.</param>
        /// <returns>True if successful.</returns>
        bool SaveStream(TextWriter writer, IStringExport exporter);

        /// <summary>
        /// Returns a document object with saved text of an editor.
        /// </summary>
        /// <returns>a document object.</returns>
        FlowDocument GetFlowDocument(FlowDocumentExportOptions options);

        #region Properties

        /// <summary>
        /// A string using to separate lines when saving text to a string.
        /// </summary>
        string LineTerminator { get; set; }

        #endregion Properties

    };

}
