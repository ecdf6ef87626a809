using System;

namespace VelneNo.Editor.Wpf
{
    /// <summary>
    /// An abstract interface for a line style bookmark.
    /// </summary>
    public interface ILineStyle : IBookMark
    {
        /// <summary>
        /// A range of lines to draw.
        /// </summary>
        VelneNo.Common.IRange Range { get; set; }

        /// <summary>
        /// A priority of drawing style.
        /// </summary>
        int Priority { get; set; }

    };

}
