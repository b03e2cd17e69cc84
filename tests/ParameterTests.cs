using Xunit;

namespace JetCode.Tests
{
    public class ParameterTests
    {
        private static Code.Parameter Make(double min, double max, double step)
        {
            return new Code.Parameter.Data { Min = min, Max = max, Step = step }.MakeParameter();
        }

        [Fact]
        public void BoundsSnapInwardToWholeSteps()
        {
            // 2.16 / 0.18 can come out just under 12: the bound still keeps its 12 steps.
            var p = Make(-2.16, 2.16, 0.18);
            Assert.Equal(12, p.MaxValue / p.Step, 6);
            Assert.Equal(-12, p.MinValue / p.Step, 6);

            // Bounds between steps move towards zero, on both sides of it.
            p = Make(-2.3, 2.3, 0.5);
            Assert.Equal(-2.0, p.MinValue, 9);
            Assert.Equal(2.0, p.MaxValue, 9);
            p = Make(0.7, 2.3, 0.5);
            Assert.Equal(0.5, p.MinValue, 9);
        }

        [Fact]
        public void InWidensTheRangeByItsFactor()
        {
            Assert.True(Code.Parameter.In(-5.40054, -5.4, 5.4));
            Assert.True(Code.Parameter.In(5.40054, -5.4, 5.4));
            Assert.False(Code.Parameter.In(-5.401, -5.4, 5.4));
            Assert.False(Code.Parameter.In(5.401, -5.4, 5.4));
            // A positive minimum and a negative maximum widen outward too.
            Assert.True(Code.Parameter.In(0.99995, 1, 2));
            Assert.False(Code.Parameter.In(0.999, 1, 2));
            Assert.True(Code.Parameter.In(-0.99995, -2, -1));
            Assert.False(Code.Parameter.In(-0.999, -2, -1));

            var p = Make(-1, 1, 0.5);
            p.Value = 1.00005;
            Assert.True(p.In());
            p.Value = 1.5;
            Assert.False(p.In());
        }
    }
}
