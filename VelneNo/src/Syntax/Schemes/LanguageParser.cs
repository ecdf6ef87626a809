using System;
using System.ComponentModel;
using System.Resources;
using System.Drawing;

using VelneNo.Syntax.Lexer;

namespace VelneNo.Syntax.Schemes {

    /// <summary>
    /// The lexer control that supports scheme description in XML and a built-in schemes.
    /// </summary>
    [DesignerCategory("Code")]
	[ToolboxBitmap(typeof(LanguageParser), "Images.LanguageParser.bmp")]
    [ToolboxItem(true)]
    public class LanguageParser : Lexer.Lexer {
        private Languages language;
        private int schemeUpdateCount;

        private void UpdateScheme() {
			// The counter tells the Scheme setter that this assignment comes from a built-in
			// language, so it must not reset the language to Custom.
			schemeUpdateCount += 1;
			try {
				ResourceManager resources = new ResourceManager(typeof(LanguageParser));
				// The resource key follows the enum name, e.g. "language Sql" for Languages.Sql.
				String resourceName = String.Format("language {0}", language);
				object o = resources.GetObject(resourceName);
				// A missing or non-string resource, such as for Custom, clears the scheme instead
				// of keeping the previous language's rules.
				if (o == null || !(o is string))
					Scheme.Clear();
				else
					XmlScheme = (string) o;
			}
			finally {
				// Decremented in finally so a failed load cannot leave the counter raised and
				// block later resets to Custom.
				schemeUpdateCount -= 1;
			}
		}

        /// <summary>
        /// Constructor.
        /// </summary>
		public LanguageParser() {
			language = Languages.Custom;
		}

        /// <summary>
        /// Occurs when the <see cref="Language"/> has changed.
        /// </summary>
        protected virtual void OnLanguageChanged() {
            UpdateScheme();
        }

        /// <summary>
        /// Gets or sets a language description scheme.
        /// </summary>
        [Description("Specifies language to analize.")]
        [DefaultValue(Languages.Custom)]
        public Languages Language {
            get { return language; }
            set {
                // Reassigning the same language skips the resource reload.
                if (language != value) {
                    language = value;
                    OnLanguageChanged();
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the <see cref="XmlScheme"/> property value
        ///  must be serialized.
        /// </summary>
        public bool ShouldSerializeXmlScheme() {
            // Built-in languages reload from resources, so only a custom scheme needs its XML
            // stored.
            return language == Languages.Custom;
        }

        /// <summary>
        /// Gets or sets an XML string containing a language description.
        /// </summary>
        public override string XmlScheme {
            get { return base.XmlScheme; }
            set { base.XmlScheme = value; }
        }

        /// <summary>
        /// Gets or sets a language description scheme.
        /// </summary>
        public override ILexScheme Scheme {
            get { return base.Scheme; }
            set {
                base.Scheme = value;
                // Any scheme assigned from outside UpdateScheme switches the language to Custom,
                // so XmlScheme is serialized and the built-in choice no longer applies.
                if (schemeUpdateCount == 0)
                    language = Languages.Custom;
            }
        }
    }
}
