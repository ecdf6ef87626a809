/*
 * Tests LanguageParser through its Language, Scheme and XmlScheme properties. Choosing a built-in
 * language loads a named LexScheme, and choosing Custom leaves an empty one. Assigning a scheme
 * object or scheme XML switches the language to Custom. XML written by one parser must read back
 * unchanged in another.
 */
using System;
using System.Drawing;
using System.Linq;
using VelneNo.Syntax.Lexer;
using VelneNo.Syntax.Schemes;
using Xunit;

namespace VelneNo.Tests
{
	public class LanguageParserTests
	{
		/// <summary>
		/// Casts to LexScheme, so any other ILexScheme implementation throws here. It joins the
		/// words of every key list in list order, so one list holding alpha and beta gives exactly
		/// those two.
		/// </summary>
		private static string[] Words(ILexScheme scheme)
		{
			return ((LexScheme)scheme).KeyLists.SelectMany(list => list.Words).ToArray();
		}

		[Fact]
		public void ABuiltInLanguageLoadsItsScheme()
		{
			var parser = new LanguageParser();
			parser.Language = Languages.Sql;

			var scheme = (LexScheme)parser.Scheme;
			Assert.Equal("SQL", scheme.Name);
			Assert.Contains("select", Words(scheme));
			// Compares ARGB values because Color equality also compares names, and Color.Blue is
			// not equal to the same colour built from numbers.
			Assert.Equal(Color.Blue.ToArgb(), scheme.Styles[0].ForeColor.ToArgb());
			Assert.Equal(Languages.Sql, parser.Language);
			// A built-in language keeps its scheme out of XmlScheme serialization; only a Custom
			// scheme is written out.
			Assert.False(parser.ShouldSerializeXmlScheme());
			var bitmap = (ToolboxBitmapAttribute)Attribute.GetCustomAttribute(typeof(LanguageParser), typeof(ToolboxBitmapAttribute));
			Assert.NotNull(bitmap.GetImage(typeof(LanguageParser)));
		}

		[Fact]
		public void EveryLanguageButCustomHasANamedScheme()
		{
			foreach (Languages language in Enum.GetValues(typeof(Languages)))
			{
				var parser = new LanguageParser();
				parser.Language = language;
				// Custom is the one enum value whose scheme name is empty; every other value must
				// give a non-empty name.
				Assert.Equal(language == Languages.Custom, ((LexScheme)parser.Scheme).Name == "");
			}
		}

		[Fact]
		public void CustomClearsAndTheSameLanguageReloadsNothing()
		{
			var parser = new LanguageParser();
			parser.Language = Languages.Cs;
			var scheme = (LexScheme)parser.Scheme;
			scheme.Name = "changed";

			// Setting the language it already has must keep the same scheme instance, so the edit
			// above survives.
			parser.Language = Languages.Cs;
			Assert.Same(scheme, parser.Scheme);
			Assert.Equal("changed", scheme.Name);

			parser.Language = Languages.Custom;
			scheme = (LexScheme)parser.Scheme;
			Assert.Equal("", scheme.Name);
			Assert.Empty(scheme.Styles);
			Assert.Empty(scheme.KeyLists);
		}

		[Fact]
		public void ASchemeFromOutsideTurnsTheLanguageToCustom()
		{
			var parser = new LanguageParser();
			parser.Language = Languages.Python;
			// Both routes, a scheme object here and XML below, must flip the language to Custom
			// even right after Python was chosen.
			parser.Scheme = new LexScheme { Name = "Mine" };
			Assert.Equal(Languages.Custom, parser.Language);
			Assert.True(parser.ShouldSerializeXmlScheme());

			parser.Language = Languages.Python;
			parser.XmlScheme = "<LexScheme><Name>Other</Name></LexScheme>";
			Assert.Equal(Languages.Custom, parser.Language);
			Assert.Equal("Other", ((LexScheme)parser.Scheme).Name);
		}

		[Fact]
		public void ASchemeWrittenAsXmlReadsBackTheSame()
		{
			var scheme = new LexScheme { Name = "Mine" };
			scheme.Styles.Add(new LexStyle { Name = "Key", ForeColor = Color.FromArgb(255, 128, 0), FontStyle = FontStyle.Bold | FontStyle.Italic });
			scheme.KeyLists.Add(new LexKeyList { Style = "Key", Words = new[] { "alpha", "beta" } });
			var source = new LanguageParser();
			source.Scheme = scheme;

			var target = new LanguageParser();
			// Carries the scheme across parsers only through the XML text, which checks style
			// colour, font flags and key lists in a round trip.
			target.XmlScheme = source.XmlScheme;

			var copy = (LexScheme)target.Scheme;
			Assert.Equal("Mine", copy.Name);
			Assert.Equal("Key", copy.Styles[0].Name);
			Assert.Equal(Color.FromArgb(255, 128, 0).ToArgb(), copy.Styles[0].ForeColor.ToArgb());
			Assert.Equal(FontStyle.Bold | FontStyle.Italic, copy.Styles[0].FontStyle);
			Assert.Equal("Key", copy.KeyLists[0].Style);
			Assert.Equal(new[] { "alpha", "beta" }, Words(copy));
		}
	}
}
