using System.Drawing;
using System.Resources;

namespace S7Watch
{
    /// <summary>
    /// Strongly typed access to the images of Resources.resx.
    /// </summary>
    internal static class Resources
    {
        private static ResourceManager resourceManager;

        private static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                    resourceManager = new ResourceManager("S7Watch.Resources", typeof(Resources).Assembly);
                return resourceManager;
            }
        }

        internal static Bitmap About
        {
            get { return (Bitmap)ResourceManager.GetObject("About"); }
        }

        internal static Bitmap AutoUpdate
        {
            get { return (Bitmap)ResourceManager.GetObject("AutoUpdate"); }
        }

        internal static Bitmap Info
        {
            get { return (Bitmap)ResourceManager.GetObject("Info"); }
        }

        internal static Bitmap Open
        {
            get { return (Bitmap)ResourceManager.GetObject("Open"); }
        }

        internal static Bitmap ReadFromPlc
        {
            get { return (Bitmap)ResourceManager.GetObject("ReadFromPlc"); }
        }

        internal static Bitmap Save
        {
            get { return (Bitmap)ResourceManager.GetObject("Save"); }
        }

        /// <summary>
        /// The status image of a node whose value was read or written without error.
        /// </summary>
        internal static Bitmap StatusGood
        {
            get { return (Bitmap)ResourceManager.GetObject("StatusGood"); }
        }

        /// <summary>
        /// The status image of a node whose value has an error status.
        /// </summary>
        internal static Bitmap StatusBad
        {
            get { return (Bitmap)ResourceManager.GetObject("StatusBad"); }
        }

        internal static Bitmap Undefined
        {
            get { return (Bitmap)ResourceManager.GetObject("Undefined"); }
        }

        internal static Bitmap WriteToPlc
        {
            get { return (Bitmap)ResourceManager.GetObject("WriteToPlc"); }
        }
    }
}
