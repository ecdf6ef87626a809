/*
 * Uses reflection to call the non-public static ReplaceConstantIds of
 * GlobalAutomationStudioLiterals, found in the assembly that holds BookMarkEx. The test checks
 * that %NAME% environment references are expanded, including repeated ones in a single text, and
 * that $(AS_USER_NAME) becomes the current user name.
 */
using System;
using System.Reflection;
using VelneNo.Editor.TextSource;
using Xunit;

namespace VelneNo.Tests
{
	public class SnippetLiteralsTests
	{
		private static string ReplaceConstantIds(string text)
		{
			MethodInfo method = typeof(BookMarkEx).Assembly.GetType("VelneNo.Editor.GlobalAutomationStudioLiterals")
				.GetMethod("ReplaceConstantIds", BindingFlags.Static | BindingFlags.NonPublic, null, new[] { typeof(string) }, null);
			return (string)method.Invoke(null, new object[] { text });
		}

		[Fact]
		public void EnvironmentVariablesAreReplacedWithinTheText()
		{
			Environment.SetEnvironmentVariable("VELNENO_DIR", "/home/velneno");

			Assert.Equal("/home/velneno", ReplaceConstantIds("%VELNENO_DIR%"));
			Assert.Equal("/home/velneno/bin and /home/velneno", ReplaceConstantIds("%VELNENO_DIR%/bin and %VELNENO_DIR%"));
			Assert.Equal("by " + Environment.UserName, ReplaceConstantIds("by $(AS_USER_NAME)"));
		}
	}
}
