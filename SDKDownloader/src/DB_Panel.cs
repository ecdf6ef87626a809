using System.Windows.Forms;

namespace SDKDownloader
{
    /// <summary>
    /// A double-buffered panel, so redrawing the progress picture does not flicker.
    /// </summary>
    public class DB_Panel : Panel
    {
        public DB_Panel()
        {
            this.DoubleBuffered = true;
        }
    }
}
