/*
 * Opens the downloader form and runs its message loop until that form closes.
 */
using System;
using System.Windows.Forms;

namespace SDKDownloader
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new SDKDownloaderForm());
        }
    }
}
