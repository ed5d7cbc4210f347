using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;

namespace CALLEMEX.JalviRen.SplashScreen
{
    /// <summary>
    /// Contains the mechanics for constructing a SplashType.
    /// </summary>
    public static class SplashType
    {
        /// <summary>
        /// Defines the number of frames in this animation.
        /// </summary>
        private const int NUM_FRAMES = 90;

        /// <summary>
        /// Loads embedded image resource and constructs a list of all the frames of the animation.
        /// </summary>
        /// <returns>A list of all the frames of the animation.</returns>
        public static List<Image> GetFrames()
        {
            List<Image> frmList = new List<Image>();
            // Frames are numbered from 1, not 0, and are added in counter order, so the list index
            // equals the frame number minus one.
            for (int intCounter = 1; intCounter <= NUM_FRAMES; intCounter++)
            {
                // Frame 7 is requested as CALLEMEX.JalviRen.SplashScreen.07.jpg, so embedded
                // resource names must use this namespace and two-digit padding.
                Stream frmImgStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(string.Format("CALLEMEX.JalviRen.SplashScreen.{0}.jpg", intCounter.ToString("00")));

                Image imgNext = Image.FromStream(frmImgStream);

                frmList.Add(imgNext);
                frmImgStream.Dispose();
            }
            return frmList;
        }
    }
}
