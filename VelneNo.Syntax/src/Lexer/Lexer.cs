using System;
using System.ComponentModel;
using System.IO;

using System.Xml.Serialization;

namespace VelneNo.Syntax.Lexer
{
    /// <summary>
    /// The lexer component: holds a language description scheme, which can also be read and
    /// written as XML.
    /// </summary>
    public class Lexer : Component
    {
        private ILexScheme scheme = new LexScheme();

        /// <summary>
        /// Gets or sets a language description scheme.
        /// </summary>
        public virtual ILexScheme Scheme
        {
            get { return scheme; }
            set { scheme = value; }
        }

        /// <summary>
        /// Gets or sets an XML string containing a language description; the setter assigns the
        /// scheme it reads through <see cref="Scheme"/>.
        /// </summary>
        public virtual string XmlScheme
        {
            get
            {
                StringWriter writer = new StringWriter();
                new XmlSerializer(Scheme.GetType()).Serialize(writer, Scheme);
                return writer.ToString();
            }
            set
            {
                Scheme = (ILexScheme)new XmlSerializer(typeof(LexScheme)).Deserialize(new StringReader(value));
            }
        }
    }
}
