using System;
using System.ComponentModel.Design;
using System.Drawing.Design;
using Microsoft.VisualStudio.Shell.Interop;
using VelneNo.Editor.ToolboxControlsInstaller.Evaluation;
using VisualStudioToolbox;

namespace ToolboxHost
{
	/// <summary>
	/// Plays the development environment's part for the toolbox package: hands it the toolbox
	/// services, resets its toolbox items, and prints what it put in the toolbox.
	/// </summary>
	class Program
	{
		static void Main(string[] args)
		{
			PackageToolbox package = new PackageToolbox();
			StandInToolboxService toolbox = new StandInToolboxService();
			IServiceContainer services = package;
			services.AddService(typeof(IToolboxService), toolbox);
			services.AddService(typeof(IVsToolbox), new StandInVsToolbox(toolbox));

			IVsPackage vsPackage = package;
			vsPackage.ResetDefaults((uint)__VSPKGRESETFLAGS.PKGRF_TOOLBOXITEMS);
			vsPackage.ResetDefaults((uint)__VSPKGRESETFLAGS.PKGRF_TOOLBOXSETUP);

			Console.WriteLine(toolbox.SelectedCategory);
			foreach (ToolboxItem item in toolbox.GetToolboxItems(toolbox.SelectedCategory))
			{
				Console.WriteLine("  {0} ({1})", item.DisplayName, item.AssemblyName.Name);
			}
		}
	}
}
