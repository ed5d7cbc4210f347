using CALLEMEX.JalviRen.SplashScreen;
using Xunit;

namespace JalviRen.Tests.Common
{
    public class SplashScreenTests
    {
        /// <summary>
        /// The 90 frames are embedded under the names that GetFrames asks for.
        /// </summary>
        [Fact]
        public void GetFrames_LoadsTheNinetyFrames()
        {
            Assert.Equal(90, SplashType.GetFrames().Count);
        }

        /// <summary>
        /// As Program.Main uses it: the splash is on screen once StartupSplash returns, takes its
        /// status, and Done closes it so that Dispose can follow.
        /// </summary>
        [Fact]
        public void StartupSplash_ShowsUntilDone()
        {
            SplashScreen splash = SplashScreen.StartupSplash();

            Assert.True(splash.Visible);
            splash.Status = "Initializing database";
            splash.Done();
            Assert.False(splash.Visible);
            splash.Dispose();
        }
    }
}
