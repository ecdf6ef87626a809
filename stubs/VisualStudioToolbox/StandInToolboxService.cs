// Stand-in for Visual Studio's toolbox service (IToolboxService), which only the development
// environment provides. It keeps the toolbox items per category; the members that PackageToolbox
// does not call throw NotImplementedException.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing.Design;

namespace VisualStudioToolbox
{
	public class StandInToolboxService : IToolboxService
	{
		private readonly Dictionary<string, List<ToolboxItem>> categories = new Dictionary<string, List<ToolboxItem>>();

		public string SelectedCategory { get; set; }

		public ToolboxItemCollection GetToolboxItems(string category)
		{
			List<ToolboxItem> items;
			categories.TryGetValue(category, out items);
			return new ToolboxItemCollection(items == null ? new ToolboxItem[0] : items.ToArray());
		}

		public void AddToolboxItem(ToolboxItem toolboxItem, string category)
		{
			if (!categories.ContainsKey(category))
			{
				categories.Add(category, new List<ToolboxItem>());
			}
			categories[category].Add(toolboxItem);
		}

		public void RemoveToolboxItem(ToolboxItem toolboxItem)
		{
			foreach (List<ToolboxItem> items in categories.Values)
			{
				items.Remove(toolboxItem);
			}
		}

		/// <summary>
		/// Removes a category with its items, as removing its toolbox tab does.
		/// </summary>
		public void RemoveCategory(string category)
		{
			categories.Remove(category);
		}

		/// <summary>
		/// There is no toolbox window to redraw.
		/// </summary>
		public void Refresh()
		{
		}

		public CategoryNameCollection CategoryNames => throw new NotImplementedException();
		public void AddCreator(ToolboxItemCreatorCallback creator, string format) => throw new NotImplementedException();
		public void AddCreator(ToolboxItemCreatorCallback creator, string format, IDesignerHost host) => throw new NotImplementedException();
		public void AddLinkedToolboxItem(ToolboxItem toolboxItem, IDesignerHost host) => throw new NotImplementedException();
		public void AddLinkedToolboxItem(ToolboxItem toolboxItem, string category, IDesignerHost host) => throw new NotImplementedException();
		public void AddToolboxItem(ToolboxItem toolboxItem) => throw new NotImplementedException();
		public ToolboxItem DeserializeToolboxItem(object serializedObject) => throw new NotImplementedException();
		public ToolboxItem DeserializeToolboxItem(object serializedObject, IDesignerHost host) => throw new NotImplementedException();
		public ToolboxItem GetSelectedToolboxItem() => throw new NotImplementedException();
		public ToolboxItem GetSelectedToolboxItem(IDesignerHost host) => throw new NotImplementedException();
		public ToolboxItemCollection GetToolboxItems() => throw new NotImplementedException();
		public ToolboxItemCollection GetToolboxItems(IDesignerHost host) => throw new NotImplementedException();
		public ToolboxItemCollection GetToolboxItems(string category, IDesignerHost host) => throw new NotImplementedException();
		public bool IsSupported(object serializedObject, IDesignerHost host) => throw new NotImplementedException();
		public bool IsSupported(object serializedObject, ICollection filterAttributes) => throw new NotImplementedException();
		public bool IsToolboxItem(object serializedObject) => throw new NotImplementedException();
		public bool IsToolboxItem(object serializedObject, IDesignerHost host) => throw new NotImplementedException();
		public void RemoveCreator(string format) => throw new NotImplementedException();
		public void RemoveCreator(string format, IDesignerHost host) => throw new NotImplementedException();
		public void RemoveToolboxItem(ToolboxItem toolboxItem, string category) => throw new NotImplementedException();
		public void SelectedToolboxItemUsed() => throw new NotImplementedException();
		public object SerializeToolboxItem(ToolboxItem toolboxItem) => throw new NotImplementedException();
		public bool SetCursor() => throw new NotImplementedException();
		public void SetSelectedToolboxItem(ToolboxItem toolboxItem) => throw new NotImplementedException();
	}
}
