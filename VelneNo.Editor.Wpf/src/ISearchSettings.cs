using System;
using System.Collections.Generic;


using VelneNo.Common;

namespace VelneNo.Editor.Wpf
{
    /// <summary>
    /// An abstract interface for search settings.
    /// </summary>
    public interface ISearchSettings : IPersistentSettings
    {
        /// <summary>
        /// Assigns properties of specified object to these properties.
        /// </summary>
        /// <param name="source">specified object</param>
        void Assign(ISearchSettings source);

        /// <summary>
        /// An options for search.
        /// </summary>
        SearchOptions SearchOptions { get; set; }

        /// <summary>
        /// If true options dialog is visible always.
        /// </summary>
        Boolean OptionsVisible { get; set; }

        /// <summary>
        /// If true - clear all Bookmarks after each searching.
        /// </summary>
        Boolean ClearBookmarks { get; set; }

        /// <summary>
        /// A last searching string.
        /// </summary>
        IList<string> SearchList { get; }

        /// <summary>
        /// A last replacing string.
        /// </summary>
        IList<string> ReplaceList { get; }

    };

}
