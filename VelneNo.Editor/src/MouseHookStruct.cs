using System;
using System.Runtime.InteropServices;
using VelneNo.Common.Win32;

namespace VelneNo.Editor
{
	/// <summary>
	/// 	<para>鼠标消息</para>
	/// </summary>
	/// <remarks>
	/// <para>用于鼠标输入</para>
	/// </remarks>
	[StructLayout( LayoutKind.Sequential )]
	internal struct MOUSEHOOKSTRUCT
	{
		/// <summary>
		/// Fields stay in the native struct's order because the layout is sequential.
		/// </summary>
		public GdiPoint Pt;
		/// <summary>
		/// 鼠标点击的窗口句柄
		/// </summary>
		public IntPtr hwnd;
		/// <summary>
		/// 测试码
		/// </summary>
		public uint wHitTestCode;
		/// <summary>
		/// Pointer-sized, so its width follows the process bitness.
		/// </summary>
		public IntPtr dwExtraInfo;
	}
}
