using System;
using System.Collections.Generic;

namespace VelneNo.Editor.Wpf
{
    /// <summary>
    /// An abstract interface for a collection of scrolling buttons.
    /// </summary>
    public interface IScrollingButtons : IList<IScrollingButton>
    {
        /// <summary>
        /// Assigns properties of specified object to these properties.
        /// </summary>
        /// <param name="source">specified object</param>
        void Assign(IScrollingButtons source);

        /// <summary>
        /// Adds a new item to the end of the collection.
        /// </summary>
        /// <returns>a new item's index</returns>
        int AddScrollingButton();

        /// <summary>
        /// Adds a new item to the end of the collection.
        /// </summary>
        /// <param name="name">item's name</param>
        /// <param name="description">item's description</param>
        /// <param name="imageIndex">item's image index</param>
        /// <returns>a new item's index</returns>
        int AddScrollingButton(String name, String description, int imageIndex);

        /// <summary>
        /// Addsed an item to the list.
        /// </summary>
        /// <param name="item">An item to the end of the list.</param>
        void Add(IScrollingButton item);

        /// <summary>
        /// Removes all items from the collection.
        /// </summary>
        void ClearButtons();

    }

}
