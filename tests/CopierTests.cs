/*
 * Runs the VelneNo.Editor.Copier.exe program through ProgramRunner on new folders. It checks that
 * the program copies a source tree over a target, dropping what the target held, and that /U
 * deletes the target but keeps the source. A relative source path must also work, and a missing
 * source must leave no target behind.
 */
using System.IO;
using Xunit;

namespace VelneNo.Tests
{
	public class CopierTests
	{
		private const string Copier = "VelneNo.Editor.Copier.exe";

		[Fact]
		public void CopiesTheWholeTreeReplacingTheTargetAndDeletesItWithU()
		{
			string root = ProgramRunner.NewFolder();
			string source = Path.Combine(root, "src");
			string target = Path.Combine(root, "dst");
			Directory.CreateDirectory(Path.Combine(source, "sub"));
			File.WriteAllText(Path.Combine(source, "a.txt"), "a");
			File.WriteAllText(Path.Combine(source, "sub", "b.txt"), "b");
			Directory.CreateDirectory(target);
			// A file only the target holds, so its absence shows that the target was replaced
			// rather than merged.
			File.WriteAllText(Path.Combine(target, "old.txt"), "old");

			ProgramRunner.Run(Copier, source, target);

			Assert.Equal("a", File.ReadAllText(Path.Combine(target, "a.txt")));
			Assert.Equal("b", File.ReadAllText(Path.Combine(target, "sub", "b.txt")));
			Assert.False(File.Exists(Path.Combine(target, "old.txt")));

			ProgramRunner.Run(Copier, source, target, "/U");

			Assert.False(Directory.Exists(target));
			Assert.True(File.Exists(Path.Combine(source, "a.txt")));
		}

		[Fact]
		public void ARelativeSourceCopiesTheTreeUnderTheTarget()
		{
			string root = ProgramRunner.NewFolder();
			string target = Path.Combine(root, "dst");
			Directory.CreateDirectory(Path.Combine(root, "src", "sub"));
			File.WriteAllText(Path.Combine(root, "src", "sub", "b.txt"), "b");
			// The trailing slash makes the current directory count as a folder for Uri, so the
			// relative path is built from inside it rather than from its parent.
			string source = new System.Uri(Directory.GetCurrentDirectory() + "/").MakeRelativeUri(new System.Uri(Path.Combine(root, "src"))).ToString();

			ProgramRunner.Run(Copier, source, target);

			Assert.Equal("b", File.ReadAllText(Path.Combine(target, "sub", "b.txt")));
		}

		[Fact]
		public void AMissingSourceCopiesNothing()
		{
			string root = ProgramRunner.NewFolder();
			string target = Path.Combine(root, "dst");

			ProgramRunner.Run(Copier, Path.Combine(root, "none"), target);

			// The target folder is not even created.
			Assert.False(Directory.Exists(target));
		}
	}
}
