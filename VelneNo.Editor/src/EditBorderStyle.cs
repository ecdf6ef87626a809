using System.ComponentModel;
using System.Windows.Forms;
using System.Security;
using VelneNo.Common;
using VelneNo.Syntax;
using VelneNo.Common.Win32;

namespace VelneNo.Editor
{
	/// <summary>
	/// 指示编辑器的边框样式
	/// </summary>
	public enum EditBorderStyle
	{
		//无边框
		None = 0,
		// Summary:
		//     指定三维边框。
		Fixed3D = 1,
		//
		// Summary:
		//     指定单一边框。
		FixedSingle = 2,
		// Summary:
		//     指定遵循编辑器属性控制边框样式
		System = 3,
	}
}
