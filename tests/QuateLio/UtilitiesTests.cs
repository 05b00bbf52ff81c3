/*
 * Checks that ScaleData picks a round step, a start at or below the minimum, a step count reaching
 * the maximum, and the decimals the step needs.
 */
using QuateLio;
using Xunit;

namespace Tests.QuateLio
{
    public class UtilitiesTests
    {
        [Fact]
        public void ScaleDataPicksARoundStepCoveringTheRange()
        {
            // 3.2..47.9 in 5 steps gives step 10 from 0 (0..50). -0.37..0.52 in 10 gives 0.1 from
            // -0.4 up to 0.6.
            Utilities.ScaleData(3.2, 47.9, 5, out double start, out double step, out int count, out int decimals);
            Assert.Equal(10, step);
            Assert.Equal(0, start);
            Assert.Equal(5, count);
            Assert.Equal(0, decimals);

            Utilities.ScaleData(-0.37, 0.52, 10, out start, out step, out count, out decimals);
            Assert.Equal(0.1, step, 12);
            Assert.Equal(-0.4, start, 12);
            Assert.Equal(10, count);
            Assert.Equal(1, decimals);
        }
    }
}
