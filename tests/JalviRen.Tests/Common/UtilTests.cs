using System;
using System.IO;
using CALLEMEX.Common.Data;
using CALLEMEX.Common.Util;
using Xunit;

[assembly: AssemblyProductUpdate("JalviRen.Tests")]

namespace JalviRen.Tests.Common
{
    public class UtilTests
    {
        /// <summary>
        /// The polling frequency, the device timer and the "last reading" labels.
        /// </summary>
        [Theory]
        [InlineData(5000, "5 seconds")]
        [InlineData(93660000, "1 day, 2 hours, 1 minute")]
        [InlineData(500, "500 milliseconds")]
        public void UserFriendlyString_WritesTheSpanInWords(int milliseconds, string expected)
        {
            Assert.Equal(expected, TimeSpan.FromMilliseconds(milliseconds).UserFriendlyString());
        }

        /// <summary>
        /// ActionRunner's "An Email action" and "A Pager action".
        /// </summary>
        [Theory]
        [InlineData("Email", true)]
        [InlineData("Pager", false)]
        public void StartsWithVowel_ChoosesTheArticle(string name, bool expected)
        {
            Assert.Equal(expected, name.StartsWithVowel());
        }

        /// <summary>
        /// Database.Compact passes the first three characters of the database path, which here
        /// name no drive: the space is that of the drive that holds the path.
        /// </summary>
        [Fact]
        public void GetDiskFreeSpaceEx_GivesTheSpaceOfTheDriveThatHoldsThePath()
        {
            ulong available, total, free;
            Win32.GetDiskFreeSpaceEx(Path.GetTempPath().Substring(0, 3), out available, out total, out free);

            Assert.True(total > 0);
            Assert.True(available <= free && free <= total);
        }

        /// <summary>
        /// LiveUpdater lists as products only the assemblies that carry a product name.
        /// </summary>
        [Fact]
        public void GetProductName_ReadsTheAttributeOrGivesNull()
        {
            Assert.Equal("JalviRen.Tests", AssemblyProductUpdateAttribute.GetProductName(typeof(UtilTests).Assembly));
            Assert.Null(AssemblyProductUpdateAttribute.GetProductName(typeof(object).Assembly));
        }

        /// <summary>
        /// DataFilter keeps readings inside the range, ends included; DataProvider.GetBands skips
        /// an event that ends before it starts by catching the ArgumentException.
        /// </summary>
        [Fact]
        public void TimeRange_ContainsItsEndsAndRefusesAnEndBeforeItsStart()
        {
            DateTime start = new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            TimeRange range = new TimeRange(start, start.AddHours(1));

            Assert.True(range.Contains(start) && range.Contains(start.AddHours(1)));
            Assert.False(range.Contains(start.AddHours(1).AddTicks(1)));
            Assert.Throws<ArgumentException>(() => new TimeRange(start, start.AddTicks(-1)));
        }
    }
}
