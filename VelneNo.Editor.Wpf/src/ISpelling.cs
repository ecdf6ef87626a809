using System;
using System.Collections;

using VelneNo.Syntax;

namespace VelneNo.Editor.Wpf
{
    /// <summary>
    /// Handler for WordSpell event.
    /// </summary>
    public delegate void WordSpellEvent(object sender, WordSpellEventArgs e);

    /// <summary>
    /// An abstract interface for spelling.
    /// </summary>
    public interface ISpelling
    {
        /// <summary>
        /// Called when the text of an Editor should be checked.
        /// </summary>
        /// <param name="text">word text</param>
        /// <returns>True for correct word, otherwise false.</returns>
        bool IsWordCorrect(string text);

        /// <summary>
        /// Used for refreshing checking spelling.
        /// </summary>
        void ResetCheckSpelling();

        /// <summary>
        /// Used for refreshing spell delimiters.
        /// </summary>
        void ResetSpellDelimiters();

        /// <summary>
        /// If true - check spelling.
        /// </summary>
        Boolean CheckSpelling { get; set; }

        /// <summary>
        /// A property setted if spelling table contain words.
        /// </summary>
        Boolean HasSpelling { get; }

        /// <summary>
        /// The collection contained checked words.
        /// </summary>
        Hashtable SpellTable { get; }

        /// <summary>
        /// An array contained spell delimiters.
        /// </summary>
        char[] SpellDelimiters { get; set; }

        /// <summary>
        /// A string contained spell delimiters.
        /// </summary>
        String SpellDelimiterString { get; set; }

        /// <summary>
        /// An event used for checking word and correct it if nessesary.
        /// </summary>
        event WordSpellEvent WordSpell;

    }

}
