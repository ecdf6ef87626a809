using System;
using System.Diagnostics;
using System.IO;

namespace VelneNo.Tests
{
	/// <summary>
	/// Runs the built programs of the solution under mono, the way a user starts them, and the tools
	/// the tests drive them with.
	/// </summary>
	internal static class ProgramRunner
	{
		public static string Run(string exeName, params string[] args)
		{
			using (Process process = StartProgram(exeName, args))
			{
				string output = process.StandardOutput.ReadToEnd();
				process.WaitForExit();
				return output;
			}
		}

		public static Process StartProgram(string exeName, params string[] args)
		{
			string[] monoArgs = new string[args.Length + 1];
			monoArgs[0] = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, exeName);
			args.CopyTo(monoArgs, 1);
			return Start("mono", monoArgs);
		}

		public static Process Start(string fileName, params string[] args)
		{
			var info = new ProcessStartInfo(fileName)
			{
				UseShellExecute = false,
				RedirectStandardOutput = true,
			};
			info.Arguments = string.Join(" ", Array.ConvertAll(args, arg => "\"" + arg + "\""));
			info.EnvironmentVariables["MONO_IOMAP"] = "all";
			return Process.Start(info);
		}

		public static string NewFolder()
		{
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(path);
			return path;
		}
	}
}
