/*
 * Turns optional text inputs into the two parts of a connection log export: an inclusive date
 * range and a CSV output path. ParseToDate runs first because ParseFromDate builds its fallback
 * from that result. GetFileName takes the directory that ParseAndCheckOutputDirectory has already
 * resolved and checked.
 */
using System;
using System.Globalization;
using System.IO;

namespace Runtime
{
    internal static class ExportConnectionLogHelper
    {
        public static DateTime ParseToDate(string toDate)
        {
            try
            {
                DateTime parsedDate = DateTime.ParseExact(toDate, "yyyy/M/d", CultureInfo.InvariantCulture);
                // The invariant "yyyy/M/d" form accepts one- or two-digit months and days. The
                // result is set to 23:59:59 so the whole last day is included. Any parse failure,
                // including null, falls back to today's local date.
                return new DateTime(parsedDate.Date.Year, parsedDate.Date.Month, parsedDate.Date.Day, 23, 59, 59);
            }
            catch
            {
                return new DateTime(DateTime.Now.Date.Year, DateTime.Now.Date.Month, DateTime.Now.Date.Day, 23, 59, 59);
            }
        }

        public static DateTime ParseFromDate(string fromDate, DateTime toDate)
        {
            try
            {
                DateTime parsedDate = DateTime.ParseExact(fromDate, "yyyy/M/d", CultureInfo.InvariantCulture);
                return new DateTime(parsedDate.Year, parsedDate.Month, parsedDate.Day, 0, 0, 0);
            }
            catch
            {
                // The fallback starts at midnight ten days before the end date, so with an end at
                // 23:59:59 the range covers eleven calendar days.
                DateTime tenDaysAgo = toDate.Subtract(new TimeSpan(10, 0, 0, 0));
                return new DateTime(tenDaysAgo.Date.Year, tenDaysAgo.Date.Month, tenDaysAgo.Date.Day, 0, 0, 0);
            }
        }

        public static string ParseAndCheckOutputDirectory(string outputDir)
        {
            if (outputDir.Trim() == string.Empty)
            {
                outputDir = AgentAPI.GetSystemTemporaryDirectory();
            }

            if (!Directory.Exists(outputDir))
            {
                throw new Exception("The directory " + outputDir + " does not exist");
            }
            return outputDir;
        }

        public static string GetFileName(string outputDir)
        {
            // The stamp is UTC to the second, so a second call in the same second gives the same
            // name and deletes the earlier file.
            String outputFileName = Path.Combine(outputDir, "ConnectionLog_" + DateTime.Now.ToUniversalTime().ToString("yyyyMMdd_HHmmss") + ".csv");
            if (File.Exists(outputFileName))
            {
                File.Delete(outputFileName);
            }
            return outputFileName;
        }
    }
}
