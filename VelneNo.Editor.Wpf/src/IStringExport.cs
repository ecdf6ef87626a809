using System;
using System.IO;

using VelneNo.Common;
using VelneNo.Syntax;

namespace VelneNo.Editor.Wpf
{
    /// <summary>
    /// An abstract interface for writing string lines.
    /// </summary>
    public interface IStringExport
    {
        /// <summary>
        /// Initializes export progress and prepares it for Write.
        /// </summary>
        /// <param name="writer">A TextWriter class.</param>
        /// <param name="userData">Any context data needed.</param>
        void BeginWrite(TextWriter writer, Object userData);

        /// <summary>
        /// The write progress is finalized.
        /// </summary>
        void EndWrite();

        /// <summary>
        /// Writes a line to the textwriter and advances to the next line.
        /// </summary>
        /// <param name="item">The line to write to the stream.</param>
        void WriteLine(IStringItem item);

        /// <summary>
        /// Called to process more items being written.
        /// </summary>
        /// <returns>True if done writing all text.</returns>
        Boolean Write();

    };

}
