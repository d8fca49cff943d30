/*
 * Checks the helper's parsing rules. A to-date runs to 23:59:59 of its day. A from-date that fails
 * to parse falls back to midnight ten days before the to-date's day, so the 17th gives the 7th. A
 * missing to-date means the end of today. A blank directory means the temp path, and a missing one
 * throws.
 */
using System;
using System.IO;
using Runtime;
using Xunit;

namespace Runtime.Tests
{
    public class ExportConnectionLogHelperTests
    {
        [Fact]
        public void DatesCoverWholeDaysAndDefaultToTheLastTenDays()
        {
            DateTime to = ExportConnectionLogHelper.ParseToDate("2024/3/17");
            Assert.Equal(new DateTime(2024, 3, 17, 23, 59, 59), to);
            Assert.Equal(new DateTime(2024, 3, 7), ExportConnectionLogHelper.ParseFromDate("not a date", to));
            Assert.Equal(new DateTime(2024, 1, 2), ExportConnectionLogHelper.ParseFromDate("2024/1/2", to));
            Assert.Equal(DateTime.Today.AddDays(1).AddSeconds(-1), ExportConnectionLogHelper.ParseToDate(null));
        }

        [Fact]
        public void OutputDirectoryMustExistAndBlankMeansTemp()
        {
            Assert.Equal(Path.GetTempPath(), ExportConnectionLogHelper.ParseAndCheckOutputDirectory("  "));
            Assert.Throws<Exception>(() => ExportConnectionLogHelper.ParseAndCheckOutputDirectory("/no/such/directory"));
            // The name is the directory joined with ConnectionLog_, an 8-digit group, an
            // underscore, a 6-digit group and .csv.
            string name = ExportConnectionLogHelper.GetFileName("/tmp");
            Assert.Matches(@"^/tmp/ConnectionLog_\d{8}_\d{6}\.csv$", name);
        }
    }
}
