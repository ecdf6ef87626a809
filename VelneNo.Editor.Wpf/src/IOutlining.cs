using System.Drawing;

namespace VelneNo.Editor.Wpf
{
    /// <summary>
    /// An abstract interface for outlining objects.
    /// </summary>
    public interface IOutlining : ICollapsable
    {
        /// <summary>
        /// Assigns properties of specified object to these properties.
        /// </summary>
        /// <param name="source">specified object</param>
        void Assign(IOutlining source);

        /// <summary>
        /// Outlines all lines of a text.
        /// </summary>
        void OutlineText();

        /// <summary>
        /// Clears all outlining of a text.
        /// </summary>
        void UnOutlineText();
        
        /// <summary>
        /// Resets outline border color. Used with OutlineColor for refreshing.
        /// </summary>
        void ResetOutlineColor();

        #region Properties
        
        /// <summary>
        /// A color of outline borders.
        /// </summary>
        Color OutlineColor { get; set; }

        /// <summary>
        /// True if lines should be outlined by a round rectangle.
        /// </summary>
        bool UseRoundRect { get; set; }

        /// <summary>
        /// An interface for load/save outlining states to a store.
        /// </summary>
        VelneNo.Common.ISerializationInfo SerializationInfo { get; set; }

        /// <summary>
        /// True if outlining is allowed.
        /// </summary>
        bool AllowOutlining { get; set; }

        /// <summary>
        /// Different options for outlining.
        /// </summary>
        OutlineOptions OutlineOptions { get; set; }

        #endregion Properties

    };

}
