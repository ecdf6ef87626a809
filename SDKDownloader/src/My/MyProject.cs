using Microsoft.VisualBasic.Devices;

namespace SDKDownloader.My
{
    /// <summary>
    /// The program's view of the computer it runs on.
    /// </summary>
    internal static class MyProject
    {
        private static readonly Computer computer = new Computer();

        internal static Computer Computer
        {
            get { return computer; }
        }
    }
}
