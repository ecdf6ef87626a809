using System;
using System.IO;

namespace VelneNo.Editor.Wpf
{
    /// <summary>
    /// An abstract interface for loading string lines.
    /// </summary>
    public interface IStringImport
    {
        /// <summary>
        /// Initializes the import progress and prepares it for Read.
        /// </summary>
        /// <param name="reader">A TextReader.</param>
        /// <param name="userData">Any context data needed.</param>
        void BeginRead(TextReader reader, Object userData);

        /// <summary>
        /// The read progress is finalized.
        /// </summary>
        void EndRead();

        /// <summary>
        /// Called when more lines are required.  It should do some
        /// processing and call AddLine.
        /// </summary>
        /// <returns>True if completed reading all lines.</returns>
        Boolean Read();

    };

}
