/*
 * Round-trips code snippets and snippet members through XmlSerializer, wrapped in
 * XmlCodeSnippetsInfo and XmlCodeSnippetMembersInfo, and checks that FixupReferences fills a given
 * owner with what was read.
 */
using System.IO;
using System.Xml.Serialization;
using VelneNo.Syntax;
using Xunit;

namespace VelneNo.Tests
{
	public class CodeSnippetsXmlTests
	{
		/// <summary>
		/// Serializes any T with an XmlSerializer built for that type and returns the XML text.
		/// </summary>
		private static string Write<T>(T info)
		{
			var writer = new StringWriter();
			new XmlSerializer(typeof(T)).Serialize(writer, info);
			return writer.ToString();
		}

		private static T Read<T>(string xml)
		{
			return (T)new XmlSerializer(typeof(T)).Deserialize(new StringReader(xml));
		}

		[Fact]
		public void SnippetsGoToXmlAndBackIntoAnOwner()
		{
			var snippets = new CodeSnippets();
			snippets.Add(new CodeSnippet { Title = "for", Code = "for (;;) { }" });
			snippets.Add(new CodeSnippet { Title = "if", Code = "if (x) { }" });

			string xml = Write(new XmlCodeSnippetsInfo(snippets));
			Assert.Contains("<Snippet>", xml);

			var owner = new CodeSnippets();
			owner.Add(new CodeSnippet { Title = "old" });
			// The owner starts with one snippet; afterwards it must hold just the two that were
			// read, each with Parent set to the owner.
			Read<XmlCodeSnippetsInfo>(xml).FixupReferences(owner);

			Assert.Equal(2, owner.Count);
			Assert.Equal("for", owner[0].Title);
			Assert.Equal("if (x) { }", owner[1].Code);
			Assert.All(owner, snippet => Assert.Same(owner, snippet.Parent));

			// An empty collection element empties the owner.
			Read<XmlCodeSnippetsInfo>("<CodeSnippetCollection />").FixupReferences(owner);
			Assert.Empty(owner);
		}

		[Fact]
		public void MembersGoToXmlAndBackIntoAnOwner()
		{
			var members = new CodeSnippetMembers();
			members.Members = new[] { new CodeSnippetMember { Name = "Count" }, new CodeSnippetMember { Name = "Add" } };

			string xml = Write(new XmlCodeSnippetMembersInfo(members));
			Assert.Contains("<Member>", xml);

			var owner = new CodeSnippetMembers();
			Read<XmlCodeSnippetMembersInfo>(xml).FixupReferences(owner);

			// The members come back in the order they were written.
			Assert.Equal(new[] { "Count", "Add" }, System.Array.ConvertAll(owner.Members, member => member.Name));
		}
	}
}
