using System.Collections.Generic;
using ResultAnalyzers.AnlyzingActivities;
using Xunit;

namespace Tests.ResultAnalyzers
{
    public class ErrorCalculatorsTests
    {
        // Rows are samples, columns axes; 067 passes (actual, expected). The expected rows average to the
        // reference (1, 2, 3); each axis gets the mean absolute error of the actual rows against it.
        [Fact]
        public void AverageErrorPerAxisAgainstAveragedExpected()
        {
            var actual = new List<List<double>> { new List<double> { 1.5, 2, 3 }, new List<double> { 0.5, 2, 4 } };
            var expected = new List<List<double>> { new List<double> { 1, 2, 3 }, new List<double> { 1, 2, 3 } };

            var average = ErrorCalculators.CalculateAverage(actual, expected);

            Assert.Equal(new[] { 0.5, 0.0, 0.5 }, average.ToArray());
        }
    }
}
