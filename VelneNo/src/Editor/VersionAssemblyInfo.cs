namespace VelneNo.Editor {
	/// <summary>
	/// Supports version information.
	/// </summary>
	internal static class VersionAssemblyInfo {

		/// <summary>
		/// Informational version.
		/// </summary>
		public const string InformationalVersion = "2.5 (Release build 2.5)";
	}
}
