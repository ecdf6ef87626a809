/*
 * Runs the WPF toolbox installer with install and uninstall commands against this test assembly
 * and checks the registry key it writes and then removes. Wrong argument counts or commands must
 * print the usage text. A missing DLL path must be named in the error.
 */
using System;
using System.Reflection;
using Microsoft.Win32;
using Xunit;

namespace VelneNo.Tests
{
	public class ToolboxControlsInstallerTests
	{
		private const string Installer = "VelneNo.Editor.Wpf.ToolboxControlsInstaller.exe";

		private static RegistryKey OpenKey(string dllPath)
		{
			// On a 64-bit OS the key sits under Wow6432Node. The subkey is named by the assembly's
			// full name, not its file path.
			string name = (Environment.Is64BitOperatingSystem
				? @"SOFTWARE\Wow6432Node\Microsoft\VisualStudio\10.0\ToolboxControlsInstaller\"
				: @"SOFTWARE\Microsoft\VisualStudio\10.0\ToolboxControlsInstaller\")
				+ AssemblyName.GetAssemblyName(dllPath).FullName;
			return Registry.LocalMachine.OpenSubKey(name);
		}

		[Fact]
		public void InstallWritesTheKeyAndUninstallRemovesIt()
		{
			string dll = typeof(ToolboxControlsInstallerTests).Assembly.Location;

			Assert.Contains("Installed OK.", ProgramRunner.Run(Installer, "install", dll, "Test Controls"));
			using (RegistryKey key = OpenKey(dll))
			{
				Assert.Equal("Test Controls", key.GetValue(""));
				Assert.Equal(dll, key.GetValue("Codebase"));
				Assert.Equal("1", key.GetValue("WPFControls"));
			}

			Assert.Contains("Uninstalled OK.", ProgramRunner.Run(Installer, "uninstall", dll, "Test Controls"));
			// OpenSubKey returns null when the key no longer exists.
			Assert.Null(OpenKey(dll));
		}

		[Fact]
		public void WrongArgumentsPrintTheUsageAndAMissingDllIsNamed()
		{
			// Install needs a DLL path and a category name. An unknown command such as add also
			// gets the usage text.
			Assert.StartsWith("Usage:", ProgramRunner.Run(Installer, "install", "x.dll"));
			Assert.StartsWith("Usage:", ProgramRunner.Run(Installer, "add", "x.dll", "Cat"));
			Assert.Equal("/no/such.dll: file does not exist.", ProgramRunner.Run(Installer, "install", "/no/such.dll", "Cat").Trim());
		}
	}
}
