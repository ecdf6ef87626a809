using System;

namespace VelneNo.Syntax.Lexer
{
    /// <summary>
    /// A language description scheme.
    /// </summary>
    public interface ILexScheme
    {
        /// <summary>
        /// Empties the scheme.
        /// </summary>
        void Clear();
    }
}
