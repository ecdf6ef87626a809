// Stand-in for Visual Studio's toolbox (IVsToolbox), which only the development environment
// provides. Its tabs are the categories of the StandInToolboxService it is given, so removing a tab
// removes that category's items; it keeps the names of the tabs removed. The members that
// PackageToolbox does not call throw NotImplementedException.
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;

namespace VisualStudioToolbox
{
	public class StandInVsToolbox : IVsToolbox
	{
		private readonly StandInToolboxService toolboxService;
		private readonly List<string> removedTabs = new List<string>();

		public StandInVsToolbox(StandInToolboxService toolboxService)
		{
			this.toolboxService = toolboxService;
		}

		public List<string> RemovedTabs
		{
			get { return removedTabs; }
		}

		public int RemoveTab(string lpszTab)
		{
			removedTabs.Add(lpszTab);
			toolboxService.RemoveCategory(lpszTab);
			return VSConstants.S_OK;
		}

		public int AddActiveXItem(ref Guid clsid, string lpszTab, IVsHierarchy pHierarchy) => throw new NotImplementedException();
		public int AddItem(IDataObject pDO, TBXITEMINFO[] ptif, string lpszTab) => throw new NotImplementedException();
		public int AddItemFromFile(string pszFilename, IVsHierarchy pHierSource, out int pfItemAdded) => throw new NotImplementedException();
		public int AddTab(string lpszTab) => throw new NotImplementedException();
		public int AddTabEx(string lpszTab, VSTBXTABVIEW tv) => throw new NotImplementedException();
		public int DataUsed() => throw new NotImplementedException();
		public int EnumItems(string lpszTab, out IEnumToolboxItems pEnum) => throw new NotImplementedException();
		public int EnumTabs(out IEnumToolboxTabs pEnum) => throw new NotImplementedException();
		public int GetData(out IDataObject ppDO) => throw new NotImplementedException();
		public int GetFrame(out IVsWindowFrame ppWindowFrame) => throw new NotImplementedException();
		public int GetTab(out string pbstrTab) => throw new NotImplementedException();
		public int GetTabView(string lpszTab, VSTBXTABVIEW[] ptv) => throw new NotImplementedException();
		public int IsCurrentUser(IVsToolboxUser pUser, out int pfCurrent) => throw new NotImplementedException();
		public int RegisterDataProvider(IVsToolboxDataProvider pDP, out uint pdwProvider) => throw new NotImplementedException();
		public int RemoveItem(IDataObject pDO) => throw new NotImplementedException();
		public int SelectItem(IDataObject pDO) => throw new NotImplementedException();
		public int SelectTab(string lpszTab) => throw new NotImplementedException();
		public int SetCursor() => throw new NotImplementedException();
		public int SetItemInfo(IDataObject pDO, TBXITEMINFO[] ptif) => throw new NotImplementedException();
		public int SetTabView(string lpszTab, VSTBXTABVIEW tv) => throw new NotImplementedException();
		public int UnregisterDataProvider(uint dwProvider) => throw new NotImplementedException();
		public int UpdateToolboxUI() => throw new NotImplementedException();
	}
}
