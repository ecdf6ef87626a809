using System;
using System.Collections.Generic;
using System.Drawing;

using System.Xml.Serialization;

namespace VelneNo.Syntax.Lexer
{
    /// <summary>
    /// Xml Serializable language description: its name, its styles and its keyword lists.
    /// </summary>
    [XmlRoot("LexScheme")]
    public class LexScheme : ILexScheme
    {
        private string name = String.Empty;
        private List<LexStyle> styles = new List<LexStyle>();
        private List<LexKeyList> keyLists = new List<LexKeyList>();

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        [XmlArrayItem("Style")]
        public List<LexStyle> Styles
        {
            get { return styles; }
        }

        [XmlArrayItem("KeyList")]
        public List<LexKeyList> KeyLists
        {
            get { return keyLists; }
        }

        public void Clear()
        {
            name = String.Empty;
            styles.Clear();
            keyLists.Clear();
        }
    }

    /// <summary>
    /// A named style the words of a language are drawn in.
    /// </summary>
    public class LexStyle
    {
        private string name = String.Empty;
        private Color foreColor = Color.Empty;
        private FontStyle fontStyle = FontStyle.Regular;

        [XmlAttribute]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        [XmlIgnore]
        public Color ForeColor
        {
            get { return foreColor; }
            set { foreColor = value; }
        }

        /// <summary>
        /// <see cref="ForeColor"/> as XML writes it, e.g. "Blue" or "#FF8000".
        /// </summary>
        [XmlAttribute("ForeColor")]
        public string ForeColorName
        {
            get { return ColorTranslator.ToHtml(foreColor); }
            set { foreColor = ColorTranslator.FromHtml(value); }
        }

        [XmlAttribute]
        public FontStyle FontStyle
        {
            get { return fontStyle; }
            set { fontStyle = value; }
        }
    }

    /// <summary>
    /// A list of keywords, drawn in the style that <see cref="Style"/> names.
    /// </summary>
    public class LexKeyList
    {
        private string style = String.Empty;
        private string[] words = new string[0];

        [XmlAttribute]
        public string Style
        {
            get { return style; }
            set { style = value; }
        }

        /// <summary>
        /// Written as one attribute, the words separated by spaces.
        /// </summary>
        [XmlAttribute]
        public string[] Words
        {
            get { return words; }
            set { words = value; }
        }
    }
}
