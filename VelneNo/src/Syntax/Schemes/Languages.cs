namespace VelneNo.Syntax.Schemes {

	/// <summary>
	/// Enumerates the supported languages.
	/// </summary>
	public enum Languages {

        /// <summary>
        /// ASM.
        /// </summary>
        Assembler,

        /// <summary>
        /// Windows Batch Script.
        /// </summary>
        Batch,

        /// <summary>
        /// C/C++.
        /// </summary>
        C,

        /// <summary>
        /// CSharp.
        /// </summary>
        Cs,

        /// <summary>
        /// C++ Builder.
        /// </summary>
        CBuilder,

        /// <summary>
        /// Delphi.
        /// </summary>
        Delphi,
        
        /// <summary>
        /// Delphi Form(DFM).
        /// </summary>
        Dfm,

        /// <summary>
        /// HTML.
        /// </summary>
        Html,

        /// <summary>
        /// HTML with scripts.
        /// </summary>
        HtmlScripts,

        /// <summary>
        /// IL.
        /// </summary>
        Il,

        /// <summary>
        /// Ini.
        /// </summary>
        Ini,

        /// <summary>
        /// JavaScript.
        /// </summary>
        Js,

        /// <summary>
        /// JScript.
        /// </summary>
        JScript,

        /// <summary>
        /// Perl.
        /// </summary>
        Perl,

        /// <summary>
        /// PHP.
        /// </summary>
        PHP,

        /// <summary>
        /// Python.
        /// </summary>
        Python,

        /// <summary>
        /// SQL.
        /// </summary>
        Sql,

        /// <summary>
        /// Tcl/Tk.
        /// </summary>
        TclTk,

        /// <summary>
        /// UNIX Shell Script.
        /// </summary>
        UnixShell,

        /// <summary>
        /// Visual Basic.
        /// </summary>
        VbNet,

        /// <summary>
        /// Visual Basic Script.
        /// </summary>
        VbScript,

        /// <summary>
        /// Visual Basic Scripts.
        /// </summary>
        VbScripts,

        /// <summary>
        /// XML.
        /// </summary>
        Xml,

        /// <summary>
        /// XML with scripts.
        /// </summary>
        XmlScripts,

        /// <summary>
        /// custom.
        /// </summary>
        Custom
    }
}
