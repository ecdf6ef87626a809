using System;
using System.ComponentModel;

using VelneNo.Syntax.Schemes;

namespace VelneNo.Syntax.Parsers {

    /// <summary>
    /// The C# parser: a <see cref="LanguageParser"/> set to <see cref="Languages.Cs"/>.
    /// </summary>
    [DesignerCategory("Code")]
    [ToolboxItem(true)]
    public class CsParser : LanguageParser {

        /// <summary>
        /// Constructor.
        /// </summary>
        public CsParser() {
            Language = Languages.Cs;
        }
    }
}
