using System.Drawing;
using System.Globalization;
using System.Resources;

namespace SDKDownloader.My.Resources
{
    /// <summary>
    /// Strongly typed access to the progress frames; each call returns a new Bitmap, so the form
    /// can draw on what it gets.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("SDKDownloader.My.Resources.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static Bitmap _01
        {
            get { return (Bitmap)ResourceManager.GetObject("_01", resourceCulture); }
        }

        internal static Bitmap _02
        {
            get { return (Bitmap)ResourceManager.GetObject("_02", resourceCulture); }
        }

        internal static Bitmap _03
        {
            get { return (Bitmap)ResourceManager.GetObject("_03", resourceCulture); }
        }

        internal static Bitmap _04
        {
            get { return (Bitmap)ResourceManager.GetObject("_04", resourceCulture); }
        }

        internal static Bitmap _05
        {
            get { return (Bitmap)ResourceManager.GetObject("_05", resourceCulture); }
        }

        internal static Bitmap _06
        {
            get { return (Bitmap)ResourceManager.GetObject("_06", resourceCulture); }
        }

        internal static Bitmap _07
        {
            get { return (Bitmap)ResourceManager.GetObject("_07", resourceCulture); }
        }

        internal static Bitmap _08
        {
            get { return (Bitmap)ResourceManager.GetObject("_08", resourceCulture); }
        }

        internal static Bitmap _09
        {
            get { return (Bitmap)ResourceManager.GetObject("_09", resourceCulture); }
        }

        internal static Bitmap _10
        {
            get { return (Bitmap)ResourceManager.GetObject("_10", resourceCulture); }
        }

        internal static Bitmap _11
        {
            get { return (Bitmap)ResourceManager.GetObject("_11", resourceCulture); }
        }

        internal static Bitmap _12
        {
            get { return (Bitmap)ResourceManager.GetObject("_12", resourceCulture); }
        }

        internal static Bitmap _13
        {
            get { return (Bitmap)ResourceManager.GetObject("_13", resourceCulture); }
        }

        internal static Bitmap _14
        {
            get { return (Bitmap)ResourceManager.GetObject("_14", resourceCulture); }
        }

        internal static Bitmap _15
        {
            get { return (Bitmap)ResourceManager.GetObject("_15", resourceCulture); }
        }

        internal static Bitmap _16
        {
            get { return (Bitmap)ResourceManager.GetObject("_16", resourceCulture); }
        }

        internal static Bitmap _17
        {
            get { return (Bitmap)ResourceManager.GetObject("_17", resourceCulture); }
        }

        internal static Bitmap _18
        {
            get { return (Bitmap)ResourceManager.GetObject("_18", resourceCulture); }
        }

        internal static Bitmap _19
        {
            get { return (Bitmap)ResourceManager.GetObject("_19", resourceCulture); }
        }

        internal static Bitmap _20
        {
            get { return (Bitmap)ResourceManager.GetObject("_20", resourceCulture); }
        }

        internal static Bitmap _21
        {
            get { return (Bitmap)ResourceManager.GetObject("_21", resourceCulture); }
        }
    }
}
