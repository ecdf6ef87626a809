using System;

namespace VelneNo.Syntax
{
    /// <summary>
    /// A node of a syntax tree.
    /// </summary>
    public class SyntaxNode
    {
    }
}
