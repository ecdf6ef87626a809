using System;

namespace VelneNo.Syntax
{
    /// <summary>
    /// A member offered by code completion, known by its name.
    /// </summary>
    public class CodeSnippetMember
    {
        private string name = String.Empty;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
    }

    /// <summary>
    /// Holds the members of a code snippet.
    /// </summary>
    public class CodeSnippetMembers
    {
        private CodeSnippetMember[] members = null;

        public CodeSnippetMember[] Members
        {
            get { return members; }
            set { members = value; }
        }
    }
}
