using System;
using System.Diagnostics;
using System.IO;

namespace VelneNo.Tests
{
	/// <summary>
	/// Runs a built program of the solution under mono, the way a user starts it.
	/// </summary>
	internal static class ProgramRunner
	{
		public static string Run(string exeName, params string[] args)
		{
			var info = new ProcessStartInfo("mono")
			{
				UseShellExecute = false,
				RedirectStandardOutput = true,
			};
			info.Arguments = Quote(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, exeName));
			foreach (string arg in args)
			{
				info.Arguments += " " + Quote(arg);
			}
			info.EnvironmentVariables["MONO_IOMAP"] = "all";
			using (Process process = Process.Start(info))
			{
				string output = process.StandardOutput.ReadToEnd();
				process.WaitForExit();
				return output;
			}
		}

		private static string Quote(string arg)
		{
			return "\"" + arg + "\"";
		}

		public static string NewFolder()
		{
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(path);
			return path;
		}
	}
}
