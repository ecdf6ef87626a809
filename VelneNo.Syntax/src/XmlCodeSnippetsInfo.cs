using System;
using System.Collections.Generic;

using System.Xml.Serialization;

namespace VelneNo.Syntax
{
    /// <summary>
    /// Xml Serializable CodeSnippets Info
    /// </summary>
    [XmlRoot("CodeSnippetCollection")]
    public class XmlCodeSnippetsInfo
    {
        /// <summary>
        /// When set, the property reads from and writes through to this collection instead of the
        /// stored array.
        /// </summary>
        private CodeSnippets owner = null;
        private CodeSnippet[] codeSnippets = null;

        public XmlCodeSnippetsInfo() { }

        public XmlCodeSnippetsInfo(CodeSnippets owner)
            : this()
        {
            this.owner = owner;
        }

        /// <summary>
        /// Fixup references to the owner on CodeSnippets objects de-serialization.
        /// </summary>
        public virtual void FixupReferences(CodeSnippets owner)
        {
            this.owner = owner;
            // Setting the property with an owner present copies the array loaded by the serializer
            // into the owner.
            this.CodeSnippets = this.codeSnippets;
        }

        [XmlArray,XmlArrayItem("Snippet")]
        public CodeSnippet[] CodeSnippets
        {
            get
            {
                if (this.owner != null)
                {
                    // Getter returns a fresh copy, so changes to the returned array do not reach
                    // the owner.
                    CodeSnippet[] result = new CodeSnippet[this.owner.Count];
                    this.owner.CopyTo(result);
                    return result;
                }
                else
                {
                    return this.codeSnippets;
                }
            }
            set
            {
                this.codeSnippets = value;
                if (this.owner != null)
                {
                    // Setter replaces the owner's contents; a null value, as from a file with no
                    // snippets, leaves the owner empty.
                    this.owner.Clear();
                    foreach (CodeSnippet item in value ?? new CodeSnippet[0])
                    {
                        this.owner.Add(item);
                        // Each loaded snippet gets its parent set to the owning collection.
                        item.Parent = this.owner;
                    }
                }
            }
        }
    }
}
