namespace VelneNo.Common
{
	/// <summary>
	/// Constants shared by the editor assemblies.
	/// </summary>
	public static class Consts
	{
	}
}
