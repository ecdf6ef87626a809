/*
 * Mirrors a source folder tree into a target folder named by the command-line arguments, or
 * deletes the target instead when the third argument is "/u". Main runs this and shows any
 * exception's message in a message box rather than letting it end the process.
 */
using System;

namespace VelneNo.Editor.Copier {
	class Program
	{
		[STAThread]
		static void Main(string[] args)
		{
			Program app = new Program();

			try {
				//copy directory
				app.CopyDirectory(args);

				System.GC.Collect();
				System.GC.WaitForPendingFinalizers();
			}
			catch(Exception exc) {
				System.Windows.Forms.MessageBox.Show(exc.Message);
			}
		}

		private void CopyDirectory(string[] args) {
			string source = (args.Length > 0 ? args[0] : string.Empty);
			string target = (args.Length > 1 ? args[1] : string.Empty);
			// Only a third argument equal to "/u", ignoring case, selects deletion; anything else
			// copies.
			bool isDelete = (args.Length > 2 ? string.Compare(args[2], "/u", true) == 0 : false);

			System.IO.DirectoryInfo sourceInfo = new System.IO.DirectoryInfo(source);
			System.IO.DirectoryInfo targetInfo = new System.IO.DirectoryInfo(target);

			if(isDelete) {
				//delete
				if(targetInfo.Exists == true) {
					targetInfo.Delete(true);
				}
			}
			else {
				//copy
				if(sourceInfo.Exists == true) {
					if(targetInfo.Exists == true) {
						// Wiping the target first means files no longer in the source do not
						// linger in the copy.
						targetInfo.Delete(true);
					}

					targetInfo.Create();

					//copy files
					System.IO.FileInfo[] files = sourceInfo.GetFiles("*.*", System.IO.SearchOption.AllDirectories);
					foreach(System.IO.FileInfo file in files) {
						// The relative part is the file's folder path past the source's full path,
						// e.g. source C:\a, file folder C:\a\b gives target + \b.
						System.IO.DirectoryInfo fileTargetInfo = new System.IO.DirectoryInfo(target + file.DirectoryName.Substring(sourceInfo.FullName.TrimEnd('\\', '/').Length));

						if(fileTargetInfo.Exists != true) {
							fileTargetInfo.Create();
						}

						// CopyTo without an overwrite flag throws on an existing name, but the
						// target was just recreated empty.
						file.CopyTo(string.Format("{0}\\{1}", fileTargetInfo.FullName, file.Name));
					}
				}
			}
		}
	}
}
