/*
 * Registers or unregisters a WPF control library with Visual Studio 10.0's toolbox through the
 * registry under HKEY_LOCAL_MACHINE. Main checks three arguments (mode, an existing DLL path, a
 * non-empty category) and then calls Install or Uninstall. Both derive the per-assembly registry
 * key from the assembly's full name. Both then delete the cached .tbd files in the current user's
 * Visual Studio 10.0 folder. Install writes the category, codebase and WPFControls values, and
 * Uninstall removes the whole key tree.
 */
using System;
using System.Reflection;

using Microsoft.Win32;
using System.IO;

namespace VelneNo.Editor.Wpf.ToolboxControlsInstaller
{
    class Program
    {
        enum Mode
        {
            Install, Uninstall,
        }

        static void Main(string[] args)
        {
            // Any argument count other than three prints usage and returns before the registry is
            // touched.
            if (args.Length != 3)
            {
                PrintUsage();
                return;
            }

            Mode mode;

            // The mode is matched without regard to case, so "INSTALL" and "Uninstall" are both
            // accepted.
            if (args[0].Equals("install", StringComparison.InvariantCultureIgnoreCase))
            {
                mode = Mode.Install;
            }
            else if (args[0].Equals("uninstall", StringComparison.InvariantCultureIgnoreCase))
            {
                mode = Mode.Uninstall;
            }
            else
            {
                PrintUsage();
                return;
            }

            var dllPath = args[1];

            if (!File.Exists(dllPath))
            {
                Console.WriteLine("{0}: file does not exist.", dllPath);
                return;
            }


            var categoryName = args[2];


            // An argument passed as "" arrives as an empty string and is rejected here.
            if (string.IsNullOrEmpty(categoryName))
            {
                PrintUsage();
                return;
            }


            switch (mode)
            {
                case Mode.Install: Install(dllPath, categoryName); break;
                case Mode.Uninstall: Uninstall(dllPath, categoryName); break;
            }
        }

        /// <summary>
        /// The key path is relative to HKEY_LOCAL_MACHINE and ends in a backslash. It is named by
        /// the assembly's full display name (name, version, culture, public key token), so two
        /// versions of one library get separate keys. On a 64-bit OS the path goes under
        /// Wow6432Node. ReflectionOnlyLoadFrom throws if the file is not a .NET assembly, so
        /// nothing is written in that case.
        /// </summary>
        static string GetTciRegistryKeyName(string dllPath)
        {
            var assemblyName = Assembly.ReflectionOnlyLoadFrom(dllPath).GetName().FullName;

            string regKeyPath = null;

            if (Environment.Is64BitOperatingSystem)
            {
                regKeyPath = string.Format("SOFTWARE\\Wow6432Node\\Microsoft\\VisualStudio\\10.0\\ToolboxControlsInstaller\\{0}\\",
                                            assemblyName);
            }
            else
            {
                regKeyPath = string.Format("SOFTWARE\\Microsoft\\VisualStudio\\10.0\\ToolboxControlsInstaller\\{0}\\",
                                            assemblyName);
            }

            return regKeyPath;
        }

        static void Install(string dllPath, string categoryName)
        {
            // Registry.SetValue needs the hive name inside the path, and it creates the key if it
            // is absent.
            var regKeyName = "HKEY_LOCAL_MACHINE\\" + GetTciRegistryKeyName(dllPath);
            // The default value holds the toolbox category name; "" names it on .NET and on Mono,
            // which rejects null.
            Registry.SetValue(regKeyName, "", categoryName);
            // Codebase is stored as a full path, so the toolbox finds the library from any folder.
            Registry.SetValue(regKeyName, "Codebase", Path.GetFullPath(dllPath));
            Registry.SetValue(regKeyName, "WPFControls", "1");

            // This runs after the registry writes. A missing cache folder only prints a message,
            // so "Installed OK." still follows.
            DeleteTbdFiles();

            Console.WriteLine("Installed OK.");
        }

        static void Uninstall(string dllPath, string categoryName)
        {
            // No hive prefix is added here, because DeleteSubKeyTree is called on
            // Registry.LocalMachine itself. categoryName is not used when uninstalling.
            var regKeyName = GetTciRegistryKeyName(dllPath);
            // A missing key, as for a library that was never installed, is no error.
            Registry.LocalMachine.DeleteSubKeyTree(regKeyName, false);

            DeleteTbdFiles();

            Console.WriteLine("Uninstalled OK.");
        }

        static void PrintUsage()
        {
            Console.WriteLine("Usage: VelneNo.Editor.Wpf.ToolboxControlsInstaller.exe [install|uninstall] <dllPath> <categoryName>");
        }

        /// <summary>
        /// Only the folder's top level is searched for *.tbd files. A file that cannot be deleted
        /// throws, which ends the loop and skips the success message.
        /// </summary>
        static void DeleteTbdFiles()
        {
            var tbdFolderPath = Path.Combine(
                                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                                    @"Microsoft\VisualStudio\10.0");

            if (!Directory.Exists(tbdFolderPath))
            {
                Console.WriteLine("{0}: path does not exist.", tbdFolderPath);
                return;
            }

            var files = Directory.GetFiles(tbdFolderPath, "*.tbd");

            foreach (var file in files)
            {
                File.Delete(file);
            }
        }
    }
}
