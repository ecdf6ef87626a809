using System.IO;
using System.Text;

using VelneNo.Syntax;
using VelneNo.Syntax.Lexer;


namespace VelneNo.Editor.Wpf
{
    /// <summary>
    /// An abstract interface for importing text of an editor.
    /// </summary>
    public interface ITextImport : VelneNo.Syntax.IImport
    {
        /// <summary>
        /// Loads editor text from the file.
        /// </summary>
        /// <param name="fileName">The file name to open the editor text from.</param>
        /// <returns>True if successful.</returns>
        bool LoadFile(string fileName, IStringImport importer);

        /// <summary>
        /// Loads editor text from the file.
        /// </summary>
        /// <param name="fileName">The file name to open the editor text from.</param>
        /// <param name="encoding">The encoding to read the file in, this overrides the
        ///                      file encoding signature (if it exists).</param>
        /// <returns>True if successful.</returns>
        bool LoadFile(string fileName, IStringImport importer, Encoding encoding);

        /// <summary>
        /// Loads editor text from the stream.
        /// </summary>
        /// <param name="stream">The stream to load the text from.</param>
        /// <returns>True if successful.</returns>
        bool LoadStream(Stream stream, IStringImport importer);

        /// <summary>
        /// Loads editor text from the stream.
        /// </summary>
        /// <param name="stream">The stream to load the text from.</param>
        /// <param name="encoding">The encoding to read the file in, this overrides the
        ///                      file encoding signature (if it exists).</param>
        /// <returns>True if successful.</returns>
        bool LoadStream(Stream stream, IStringImport importer, Encoding encoding);

        /// <summary>
        /// Loads editor text from the stream.
        /// </summary>
        /// <param name="reader">The TextReader to load the text from.</param>
        /// <returns>True if successful.</returns>
        bool LoadStream(TextReader reader, IStringImport importer);

    };

}
