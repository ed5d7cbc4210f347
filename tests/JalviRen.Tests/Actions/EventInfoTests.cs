using System;
using CALLEMEX.JalviRen.Actions;
using Xunit;

namespace JalviRen.Tests.Actions
{
    public class EventInfoTests
    {
        [Fact]
        public void ToString_ExpandsMacrosForTheReader()
        {
            EventInfo info = new EventInfo(1, 2, 3, 4, null, 0, "Moisture", DateTime.Now, true, 20, TimeSpan.FromSeconds(-5),
                6, "High", 2, ">", 25, false, true);

            // Inputs count from one, a negative window counts readings, a null name leaves nothing.
            Assert.Equal("Moisture (input 1, node ) triggered over 5 readings",
                info.ToString("$(SensorName) (input $(SensorInput), node $(NodeName)) $(State) over $(Window)"));
        }
    }
}
