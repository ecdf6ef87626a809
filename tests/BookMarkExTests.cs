/*
 * Checks BookMarkEx.Assign: from another BookMarkEx it takes all six values, from a plain BookMark
 * only line, pos and index, and it calls a change hook only for a name, description or url that
 * differs.
 */
using VelneNo.Editor.TextSource;
using Xunit;

namespace VelneNo.Tests
{
	public class BookMarkExTests
	{
		/// <summary>
		/// Counts calls to the three change hooks, all into one counter.
		/// </summary>
		private class CountingBookMark : BookMarkEx
		{
			public int Changes;

			public CountingBookMark(string name, string description, string url)
				: base(1, 2, 3, name, description, url)
			{
			}

			protected override void OnNameChanged() { Changes++; }
			protected override void OnDescriptionChanged() { Changes++; }
			protected override void OnUrlChanged() { Changes++; }
		}

		[Fact]
		public void AssignFromABookMarkExCopiesAllSix()
		{
			var source = new BookMarkEx(4, 5, 6, "name", "description", "http://localhost/");
			var target = new BookMarkEx();

			target.Assign(source);

			Assert.Equal(new object[] { 4, 5, 6, "name", "description", "http://localhost/" },
				new object[] { target.Line, target.Pos, target.Index, target.Name, target.Description, target.Url });
		}

		[Fact]
		public void AssignFromAPlainBookMarkKeepsTheExtendedValues()
		{
			var target = new BookMarkEx(1, 2, 3, "name", "description", "url");

			target.Assign(new BookMark(7, 8, 9));

			Assert.Equal(new object[] { 7, 8, 9, "name", "description", "url" },
				new object[] { target.Line, target.Pos, target.Index, target.Name, target.Description, target.Url });
		}

		[Fact]
		public void OnlyAChangedValueCallsItsHook()
		{
			var target = new CountingBookMark("a", "b", "c");

			// Line, pos and index change here (from 1, 2, 3 to zeros), yet the count stays 0, so
			// only the three extended values reach the hooks.
			target.Assign(new BookMarkEx(0, 0, 0, "a", "b", "c"));
			Assert.Equal(0, target.Changes);

			target.Assign(new BookMarkEx(0, 0, 0, "a", "x", "y"));
			// Name is unchanged; description and url differ, giving 2.
			Assert.Equal(2, target.Changes);
		}
	}
}
