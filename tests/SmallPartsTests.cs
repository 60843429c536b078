using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SmallPartsTests : EngineTest
    {
        [Fact]
        public void TimeScaleHandlerStopsAndRestoresTime()
        {
            var handler = Make<TimeScaleHandler>();
            handler.SetTimeScaleTo0();
            EngineHost.Step(0.1f);
            Assert.Equal(0f, Time.deltaTime);
            handler.SetTimeScaleTo1();
            EngineHost.Step(0.1f);
            Assert.Equal(0.1f, Time.deltaTime, 4);
        }
    }
}
