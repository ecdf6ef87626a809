using System;
using System.Drawing;
using System.IO;
using System.Xml.Serialization;
using VelneNo.Editor.TextSource;
using VelneNo.Syntax;
using VelneNo.Syntax.Lexer;
using VelneNo.Syntax.Schemes;

namespace LibraryExample
{
	/// <summary>
	/// One short run of each public feature of VelneNo.Syntax, VelneNo.Syntax.Schemes and VelneNo.Editor.
	/// Usage: LibraryExample.exe [language], e.g. Sql.
	/// </summary>
	class Program
	{
		static void Main(string[] args)
		{
			// LanguageParser: load a built-in language and print its scheme.
			Languages language;
			if (args.Length > 0 && Enum.TryParse(args[0], out language) && Enum.IsDefined(typeof(Languages), language))
			{
				var parser = new LanguageParser();
				parser.Language = language;
				var scheme = (LexScheme)parser.Scheme;
				Console.WriteLine("Scheme: {0}", scheme.Name);
				foreach (LexKeyList keyList in scheme.KeyLists)
				{
					Console.WriteLine("  {0}: {1}", keyList.Style, string.Join(" ", keyList.Words));
				}
			}
			else
			{
				Console.WriteLine("Languages: {0}", string.Join(", ", Enum.GetNames(typeof(Languages))));
			}

			// BackgroundData: colour a few ranges, then read them back by position.
			var background = new BackgroundData();
			background[2, 5] = Color.Yellow;
			background[4] = Color.Red;
			background[8, 9] = Color.Yellow;
			Console.WriteLine("Background:");
			for (int i = 0; i < background.Length; i++)
			{
				Console.WriteLine("  {0}: {1}", i, background[i].IsEmpty ? "-" : background[i].Name);
			}

			// CodeSnippets: write two snippets to XML, then read them back.
			var snippets = new CodeSnippets();
			snippets.Add(new CodeSnippet { Title = "for", Code = "for (int i = 0; i < n; i++) { }" });
			snippets.Add(new CodeSnippet { Title = "try", Code = "try { } finally { }" });
			var serializer = new XmlSerializer(typeof(XmlCodeSnippetsInfo));
			var xml = new StringWriter();
			serializer.Serialize(xml, new XmlCodeSnippetsInfo(snippets));
			Console.WriteLine(xml);
			var loaded = new CodeSnippets();
			((XmlCodeSnippetsInfo)serializer.Deserialize(new StringReader(xml.ToString()))).FixupReferences(loaded);
			foreach (CodeSnippet snippet in loaded)
			{
				Console.WriteLine("Read back: {0} = {1}", snippet.Title, snippet.Code);
			}

			// BookMarkEx: assign one bookmark from another.
			var bookMark = new BookMarkEx();
			bookMark.Assign(new BookMarkEx(12, 4, 0, "Start", "Where the work begins", "http://localhost/start"));
			Console.WriteLine("BookMark: line {0}, pos {1}, {2} ({3}) {4}", bookMark.Line, bookMark.Pos, bookMark.Name, bookMark.Description, bookMark.Url);
		}
	}
}
