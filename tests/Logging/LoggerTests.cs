using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Logging;
using Xunit;

namespace Tests.Logging
{
    // The flow log as a test run uses it: InitializeCsvLogger, messages, FinalizeCsvLogger, which turns the
    // CSV into HTML pages with a summary (cleaned by the TidyNet stand-in) and XML parts.
    public class LoggerTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "logging-" + Guid.NewGuid().ToString("N"));

        public LoggerTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        private string Page(string summary, int part)
        {
            return File.ReadAllText(Path.Combine(_dir, Path.GetFileNameWithoutExtension(summary) + "-Part" + part + ".html"));
        }

        [Fact]
        public void CsvLogBecomesHtmlAndXmlReports()
        {
            var logger = Logger.GetInstace();
            logger.InitializeCsvLogger("Boot Test", "first line\nsecond line", _dir);
            // Commas in the Id and the message, and a newline in the message, survive the CSV round trip.
            logger.LogInfoMessage("reached S0, after 2 tries\nin time", "Power,On:1");
            logger.LogErrorMessage("it broke");
            var summary = logger.FinalizeCsvLogger();

            var summaryHtml = File.ReadAllText(Path.Combine(_dir, summary));
            Assert.Contains("ERRORS", summaryHtml);
            Assert.Contains("Total number of Errors:1", summaryHtml);
            Assert.DoesNotContain("&amp;nbsp", summaryHtml);
            var page = Page(summary, 0);
            Assert.Contains("it broke", page);
            Assert.DoesNotContain("Part1", page);

            var actions = XDocument.Load(Path.Combine(_dir, Path.GetFileNameWithoutExtension(summary) + "-Part0.xml"))
                .Descendants("Action").ToList();
            Assert.Equal(new[] { "Power,On", "Error" }, actions.Select(a => (string)a.Element("Name")));
            Assert.Equal(new[] { "true", "false" }, actions.Select(a => (string)a.Element("Result")));
            Assert.Equal("reached S0, after 2 tries<br/>in time", (string)actions[0].Descendants("Message").Single());
        }

        [Fact]
        public void MoreThanAThousandMessagesGoOnASecondPage()
        {
            var logger = Logger.GetInstace();
            logger.InitializeCsvLogger("Long Test", "paged", _dir);
            for (int i = 0; i <= 1000; i++)
            {
                logger.LogInfoMessage("message " + i, "Step:" + i);
            }
            var summary = logger.FinalizeCsvLogger();

            Assert.DoesNotContain("message 1000<", Page(summary, 0));
            Assert.Contains("message 1000<", Page(summary, 1));
            Assert.True(File.Exists(Path.Combine(_dir, Path.GetFileNameWithoutExtension(summary) + "-Part1.xml")));
        }
    }
}
