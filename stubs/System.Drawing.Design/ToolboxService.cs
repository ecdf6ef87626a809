// Stand-in for System.Drawing.Design.ToolboxService of the framework's System.Drawing.Design
// assembly, which Mono leaves unimplemented. It holds only GetToolboxItems(Assembly, string), and is
// copied beside a program so that Mono loads it before the one in the GAC.
using System.Collections;
using System.ComponentModel;
using System.Reflection;

namespace System.Drawing.Design
{
	public abstract class ToolboxService
	{
		/// <summary>
		/// A toolbox item for each public, non-abstract component type of the assembly with a
		/// public parameterless constructor, unless its ToolboxItemAttribute is None.
		/// </summary>
		public static ICollection GetToolboxItems(Assembly a, string newCodeBase)
		{
			ArrayList items = new ArrayList();
			foreach (Type type in a.GetExportedTypes())
			{
				if (type.IsAbstract || !typeof(IComponent).IsAssignableFrom(type) || type.GetConstructor(Type.EmptyTypes) == null)
				{
					continue;
				}
				if (!ToolboxItemAttribute.None.Equals(TypeDescriptor.GetAttributes(type)[typeof(ToolboxItemAttribute)]))
				{
					items.Add(new ToolboxItem(type));
				}
			}
			return items;
		}
	}
}
