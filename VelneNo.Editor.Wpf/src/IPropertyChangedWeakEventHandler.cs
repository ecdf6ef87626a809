using System.ComponentModel;

namespace VelneNo.Editor.Wpf
{
    /// <summary>
    /// An interface for PropertyChanged WeakEvents.
    /// </summary>
    public interface IPropertyChangedWeakEventHandler
    {
        /// <summary>
        /// A PropertyChanged event handler.
        /// </summary>
        PropertyChangedEventHandler Handler { get; }

    }

}
