using System;
using MILETEC.Model;
using Xunit;

namespace MILETEC.Tests.Model
{
    public class ProctrolDataTests
    {
        // The log analyser averages samples through ToDoubleArry and reads them back with GetValueFromArry.
        [Theory]
        [InlineData(DateTimeKind.Local)]
        [InlineData(DateTimeKind.Utc)]
        public void ArrayRoundTripKeepsSampleTime(DateTimeKind kind)
        {
            DateTime time = new DateTime(2026, 12, 13, 10, 20, 30, 400, kind);
            var back = new ProctrolData20();
            back.GetValueFromArry(new ProctrolData20 { AVGTime = time, Vol = 12.5 }.ToDoubleArry());
            Assert.Equal(12.5, back.Vol);
            Assert.Equal(kind, back.AVGTime.Kind);
            // A difference under a millisecond is accepted, while the Kind must match exactly.
            Assert.True(Math.Abs((back.AVGTime - time).TotalMilliseconds) < 1);
        }
    }
}
