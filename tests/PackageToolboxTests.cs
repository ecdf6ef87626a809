/*
 * Drives PackageToolbox's ResetDefaults through IVsPackage, with the toolbox services registered
 * on the package itself as an IServiceContainer. A reset must first remove the category tab, then
 * add the four components under that category and select it. A second reset with the setup flag
 * must not duplicate them. With no IToolboxService registered, the tab is still removed but
 * nothing is added.
 */
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Linq;
using Microsoft.VisualStudio.Shell.Interop;
using VelneNo.Editor.ToolboxControlsInstaller.Evaluation;
using VisualStudioToolbox;
using Xunit;

namespace VelneNo.Tests
{
	public class PackageToolboxTests
	{
		/// <summary>
		/// Must match the category name the package uses, or the lookups below find nothing.
		/// </summary>
		private const string Category = "Contoso Editor (Evaluation Version)";

		private static string[] Names(StandInToolboxService toolbox)
		{
			// Sorts the display names so the assertions do not depend on the order in which items
			// were added.
			return toolbox.GetToolboxItems(Category).Cast<ToolboxItem>().Select(item => item.DisplayName).OrderBy(name => name).ToArray();
		}

		[Fact]
		public void ResetDefaultsFillsTheCategoryWithTheComponentsOnce()
		{
			var package = new PackageToolbox();
			var toolbox = new StandInToolboxService();
			var vsToolbox = new StandInVsToolbox(toolbox);
			IServiceContainer services = package;
			services.AddService(typeof(IToolboxService), toolbox);
			services.AddService(typeof(IVsToolbox), vsToolbox);
			IVsPackage vsPackage = package;

			vsPackage.ResetDefaults((uint)__VSPKGRESETFLAGS.PKGRF_TOOLBOXITEMS);
			Assert.Equal(new[] { "CsParser", "LanguageParser", "Lexer", "SyntaxEdit" }, Names(toolbox));
			Assert.Equal(Category, toolbox.SelectedCategory);
			Assert.Equal(new[] { Category }, vsToolbox.RemovedTabs);

			// The same four names afterwards show that this reset does not add the items a second
			// time.
			vsPackage.ResetDefaults((uint)__VSPKGRESETFLAGS.PKGRF_TOOLBOXSETUP);
			Assert.Equal(new[] { "CsParser", "LanguageParser", "Lexer", "SyntaxEdit" }, Names(toolbox));
		}

		[Fact]
		public void WithoutAToolboxServiceNothingIsAdded()
		{
			var package = new PackageToolbox();
			var toolbox = new StandInToolboxService();
			var vsToolbox = new StandInVsToolbox(toolbox);
			((IServiceContainer)package).AddService(typeof(IVsToolbox), vsToolbox);

			((IVsPackage)package).ResetDefaults((uint)__VSPKGRESETFLAGS.PKGRF_TOOLBOXITEMS);

			// The tab is removed even though no items can be added without the toolbox service.
			Assert.Equal(new[] { Category }, vsToolbox.RemovedTabs);
			Assert.Empty(Names(toolbox));
		}
	}
}
