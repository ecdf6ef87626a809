using System.Runtime.InteropServices;

namespace VelneNo.Common.Win32
{
	/// <summary>
	/// A point as the native POINT structure lays it out.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct GdiPoint
	{
		public int X;
		public int Y;
	}
}
