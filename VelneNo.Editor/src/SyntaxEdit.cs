using System.Windows.Forms;

namespace VelneNo.Editor
{
	/// <summary>
	/// The editor control.
	/// </summary>
	public class SyntaxEdit : Control
	{
	}
}
