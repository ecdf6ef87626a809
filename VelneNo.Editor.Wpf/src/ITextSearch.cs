using System;
using System.Drawing;
using System.Text.RegularExpressions;

namespace VelneNo.Editor.Wpf
{
    /// <summary>
    /// An abstract interface for searching text.
    /// </summary>
    public interface ITextSearch
    {
		/// <summary>
		/// Finds a substring.
		/// </summary>
		/// <param name="s">A source string by which the search is running.</param>
		/// <param name="options">Searching options.</param>
		/// <param name="expression">A regular expression.</param>
		/// <param name="position">[in/out]
		///		Out: A position on a text after searching. 
		///		In: A position on a text before searching.</param>
		/// <param name="len">An founded length.</param>
		/// <param name="match">When this method returns, contains a Boolean value that 
		/// indicate whether a match was found, or null if no match was found.</param>
		/// <returns></returns>
        bool Find(string s, SearchOptions options, Regex expression, ref Point position, out int len, out Match match);

    }

}
