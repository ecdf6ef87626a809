using System;

namespace VelneNo.Syntax.CodeCompletion
{
    /// <summary>
    /// A literal of a code snippet: a placeholder with a default value.
    /// </summary>
    public interface ICodeSnippetLiteral
    {
        string Default { get; set; }
        bool Editable { get; set; }
    }
}
