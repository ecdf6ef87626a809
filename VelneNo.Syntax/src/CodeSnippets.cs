using System;
using System.Collections.Generic;

using System.Xml.Serialization;

namespace VelneNo.Syntax
{
    /// <summary>
    /// A code snippet: its title and the code it inserts.
    /// </summary>
    public class CodeSnippet
    {
        private string title = String.Empty;
        private string code = String.Empty;
        private CodeSnippets parent = null;

        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        public string Code
        {
            get { return code; }
            set { code = value; }
        }

        /// <summary>
        /// The collection that holds the snippet; not serialized, it is restored by
        /// <see cref="XmlCodeSnippetsInfo.FixupReferences"/>.
        /// </summary>
        [XmlIgnore]
        public CodeSnippets Parent
        {
            get { return parent; }
            set { parent = value; }
        }
    }

    /// <summary>
    /// Collection of code snippets.
    /// </summary>
    public class CodeSnippets : List<CodeSnippet>
    {
    }
}
