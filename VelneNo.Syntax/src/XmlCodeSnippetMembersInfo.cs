/*
 * Adapts a CodeSnippetMembers object's member array for XML serialization: with an owner attached,
 * the property reads and writes the owner's Members, and without one it keeps the array in its own
 * field.
 */
using System;

using System.Xml.Serialization;

namespace VelneNo.Syntax
{
    /// <summary>
    /// Xml Serializable CodeSnippetMembers.
    /// </summary>
    [XmlRoot("CodeSnippetCollection")]
    public class XmlCodeSnippetMembersInfo
    {
        private CodeSnippetMembers owner = null;
        private CodeSnippetMember[] codeSnippetMembers = null;

        public XmlCodeSnippetMembersInfo() { }

        public XmlCodeSnippetMembersInfo(CodeSnippetMembers owner)
            : this()
        {
            this.owner = owner;
        }

        /// <summary>
        /// Fixup references to the owner on CodeSnippetMembers objects de-serialization.
        /// </summary>
        public virtual void FixupReferences(CodeSnippetMembers owner)
        {
            this.owner = owner;
            // The deserializer fills the field while no owner is set, so reassigning it through
            // the setter copies that array into the new owner's Members.
            this.CodeSnippetMembers = this.codeSnippetMembers;
        }

        [XmlArray, XmlArrayItem("Member")]
        public CodeSnippetMember[] CodeSnippetMembers
        {
            get
            {
                // The owner is null after the parameterless constructor, so reads fall back to the
                // private array.
                if (this.owner != null)
                {
                    return this.owner.Members;
                }
                else
                {
                    return this.codeSnippetMembers;
                }
            }
            set
            {
                this.codeSnippetMembers = value;
                if (this.owner != null)
                {
                    this.owner.Members = value;
                }
            }
        }
    }
}
