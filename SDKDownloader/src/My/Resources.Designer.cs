using System.Drawing;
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

        internal static Bitmap _01
        {
            get { return (Bitmap)ResourceManager.GetObject("_01"); }
        }

        internal static Bitmap _02
        {
            get { return (Bitmap)ResourceManager.GetObject("_02"); }
        }

        internal static Bitmap _03
        {
            get { return (Bitmap)ResourceManager.GetObject("_03"); }
        }

        internal static Bitmap _04
        {
            get { return (Bitmap)ResourceManager.GetObject("_04"); }
        }

        internal static Bitmap _05
        {
            get { return (Bitmap)ResourceManager.GetObject("_05"); }
        }

        internal static Bitmap _06
        {
            get { return (Bitmap)ResourceManager.GetObject("_06"); }
        }

        internal static Bitmap _07
        {
            get { return (Bitmap)ResourceManager.GetObject("_07"); }
        }

        internal static Bitmap _08
        {
            get { return (Bitmap)ResourceManager.GetObject("_08"); }
        }

        internal static Bitmap _09
        {
            get { return (Bitmap)ResourceManager.GetObject("_09"); }
        }

        internal static Bitmap _10
        {
            get { return (Bitmap)ResourceManager.GetObject("_10"); }
        }

        internal static Bitmap _11
        {
            get { return (Bitmap)ResourceManager.GetObject("_11"); }
        }

        internal static Bitmap _12
        {
            get { return (Bitmap)ResourceManager.GetObject("_12"); }
        }

        internal static Bitmap _13
        {
            get { return (Bitmap)ResourceManager.GetObject("_13"); }
        }

        internal static Bitmap _14
        {
            get { return (Bitmap)ResourceManager.GetObject("_14"); }
        }

        internal static Bitmap _15
        {
            get { return (Bitmap)ResourceManager.GetObject("_15"); }
        }

        internal static Bitmap _16
        {
            get { return (Bitmap)ResourceManager.GetObject("_16"); }
        }

        internal static Bitmap _17
        {
            get { return (Bitmap)ResourceManager.GetObject("_17"); }
        }

        internal static Bitmap _18
        {
            get { return (Bitmap)ResourceManager.GetObject("_18"); }
        }

        internal static Bitmap _19
        {
            get { return (Bitmap)ResourceManager.GetObject("_19"); }
        }

        internal static Bitmap _20
        {
            get { return (Bitmap)ResourceManager.GetObject("_20"); }
        }

        internal static Bitmap _21
        {
            get { return (Bitmap)ResourceManager.GetObject("_21"); }
        }
    }
}
