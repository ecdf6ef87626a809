/*
 * Visual Studio package that rebuilds one toolbox tab whenever the toolbox is initialized or
 * upgraded. The constructor hooks both events to the same handler, and Dispose unhooks them. The
 * handler clears the existing tab and its items, then adds the toolbox items found in five library
 * assemblies under that tab. It ends by selecting the tab and refreshing the toolbox.
 */
namespace VelneNo.Editor.ToolboxControlsInstaller.Evaluation
{
  using System;
  using System.Drawing.Design;
  using Microsoft.VisualStudio;
  using System.Runtime.InteropServices;
  using Microsoft.VisualStudio.Shell;
  using Microsoft.VisualStudio.Shell.Interop;
  using System.Reflection;

  [Guid("4E61E130-DAFE-4dda-BAA3-3F9D0529DCE1")]
  [ProvideLoadKey("Standard", "1.0", "Editor .NET - Evaluation", "Fabrikam", 150)]
  [ProvideToolboxItems(1)]
  [PackageRegistration(UseManagedResourcesOnly = true)]
  [DefaultRegistryRoot(@"Software\Microsoft\VisualStudio\8.0")]
  public class PackageToolbox : Package
  {
    /// <summary>
    /// Serves as both the tab name passed to RemoveTab and the category for added items, so the
    /// clearing step finds exactly what the adding step created.
    /// </summary>
    private const string CategoryName = "Contoso Editor (Evaluation Version)";

    public PackageToolbox()
    {
      this.ToolboxInitialized += new EventHandler(this.OnRefreshToolbox);
      this.ToolboxUpgraded += new EventHandler(this.OnRefreshToolbox);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Unsubscribing with a new delegate works because delegates compare equal when their
        // target and method match.
        this.ToolboxInitialized -= new EventHandler(this.OnRefreshToolbox);
        this.ToolboxUpgraded -= new EventHandler(this.OnRefreshToolbox);
      }
      base.Dispose(disposing);
    }

    private void OnRefreshToolbox(object sender, EventArgs e)
    {
      Assembly assembly;
      // Both services are fetched with "as", so a missing service gives null and its steps are
      // skipped rather than throwing.
      IToolboxService toolboxService = base.GetService(typeof(IToolboxService)) as IToolboxService;
      IVsToolbox vsToolbox = base.GetService(typeof(IVsToolbox)) as IVsToolbox;
      if (toolboxService != null)
      {
        // Existing items are cleared first so repeated refreshes do not add duplicate entries.
        foreach (ToolboxItem item in toolboxService.GetToolboxItems(PackageToolbox.CategoryName))
        {
          toolboxService.RemoveToolboxItem(item);
        }
      }
      if (vsToolbox != null)
      {
        vsToolbox.RemoveTab(PackageToolbox.CategoryName);
      }
      if (toolboxService != null)
      {
        // Each type only locates its assembly, and every toolbox item in that assembly goes into
        // the same category.
        assembly = typeof(VelneNo.Common.Consts).Assembly;
        foreach (ToolboxItem item in ToolboxService.GetToolboxItems(assembly, null))
        {
          toolboxService.AddToolboxItem(item, PackageToolbox.CategoryName);
        }
        assembly = typeof(VelneNo.Editor.SyntaxEdit).Assembly;
        foreach (ToolboxItem item in ToolboxService.GetToolboxItems(assembly, null))
        {
          toolboxService.AddToolboxItem(item, PackageToolbox.CategoryName);
        }
        assembly = typeof(VelneNo.Syntax.Parsers.CsParser).Assembly;
        foreach (ToolboxItem item in ToolboxService.GetToolboxItems(assembly, null))
        {
          toolboxService.AddToolboxItem(item, PackageToolbox.CategoryName);
        }
        assembly = typeof(VelneNo.Syntax.Schemes.LanguageParser).Assembly;
        foreach (ToolboxItem item in ToolboxService.GetToolboxItems(assembly, null))
        {
          toolboxService.AddToolboxItem(item, PackageToolbox.CategoryName);
        }
        assembly = typeof(VelneNo.Syntax.SyntaxNode).Assembly;
        foreach (ToolboxItem item in ToolboxService.GetToolboxItems(assembly, null))
        {
          toolboxService.AddToolboxItem(item, PackageToolbox.CategoryName);
        }
        // Selecting the category and refreshing makes the rebuilt tab show the new items.
        toolboxService.SelectedCategory = PackageToolbox.CategoryName;
        toolboxService.Refresh();
      }
    }
  }
}
