using VelneNo.Common;

namespace VelneNo.Editor.Wpf
{
    /// <summary>
    /// An abstract interface for persistent settings.
    /// </summary>
    public interface IPersistentSettings : VelneNo.Syntax.IImport, VelneNo.Syntax.IExport
    {
        /// <summary>
        /// Assigns properties of specified object to these properties.
        /// </summary>
        /// <param name="source">specified object</param>
        void Assign(IPersistentSettings source);

    };

}
