/*
 * Reads the install directory of Visual Studio 2005, 2008 or 2010 from the registry. The enum
 * value picks a version number, and the HKEY_LOCAL_MACHINE path goes under Wow6432Node on a 64-bit
 * OS. The InstallDir value is then read from that key.
 */
using System;

using Microsoft.Win32;

namespace VelneNo.Editor.Wpf.ToolboxControlsInstaller
{
    enum VisualStudioVersion
    {
        VS2005, VS2008, VS2010,
    }

    class VisualStudioLocator
    {
        public string GetVisualStudioInstallationPath(VisualStudioVersion version)
        {
            string subversion;

            // VS2005 maps to 8.0, VS2008 to 9.0 and VS2010 to 10.0. A value cast from outside the
            // enum throws.
            switch (version)
            {
                case VisualStudioVersion.VS2005: subversion = "8.0"; break;
                case VisualStudioVersion.VS2008: subversion = "9.0"; break;
                case VisualStudioVersion.VS2010: subversion = "10.0"; break;
                default: throw new ArgumentOutOfRangeException("version");
            }


            string regKeyPath = null;

            if (Environment.Is64BitOperatingSystem)
            {
                regKeyPath = string.Format("HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\Microsoft\\VisualStudio\\{0}\\",
                                            subversion);
            }
            else
            {
                regKeyPath = string.Format("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\VisualStudio\\{0}\\",
                                            subversion);
            }

            // The result is null when the version key or its InstallDir value is absent, because
            // the default passed here is null.
            var installationPath = (string)Registry.GetValue(regKeyPath, "InstallDir", null);

            return installationPath;
        }
    }
}
