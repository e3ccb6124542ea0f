using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;
using Zaldaren.IO;
using Zaldaren.Runtime.Remoting;

namespace Zaldaren.Tests.RuntimeRemoting
{
    public sealed class OutlookExpressTests
    {
        [Fact]
        public void TheMailIsWrittenAsAMimeDraftWithItsExistingAttachments()
        {
            var attachment = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".txt");
            File.WriteAllBytes(attachment, new byte[] { 1, 2, 3, 4 });
            var before = Directory.GetFiles(PathHelper.GetTempPath(), "*.eml");
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                // Opening the draft needs the shell's program for .eml files, which may be absent here.
                OutlookExpress.SendMail("someone@example.com", "Report", "See attached.", new[] { attachment, attachment + ".missing" });
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
                File.Delete(attachment);
            }

            var mail = Directory.GetFiles(PathHelper.GetTempPath(), "*.eml").Except(before).Single();
            var lines = File.ReadAllLines(mail);
            File.Delete(mail);
            var boundary = lines.Single(l => l.StartsWith("    boundary=")).Split('"')[1];
            Assert.Equal("To: someone@example.com", lines[0]);
            Assert.Equal("Subject: Report", lines[1]);
            Assert.Contains("X-Unsent: 1", lines);
            Assert.Contains("    charset=\"iso-8859-1\"", lines);
            Assert.Contains("See attached.", lines);
            Assert.Equal(2, lines.Count(l => l == "--" + boundary));
            Assert.Contains("    filename=\"" + Path.GetFileName(attachment) + "\"", lines);
            Assert.Contains(Convert.ToBase64String(new byte[] { 1, 2, 3, 4 }), lines);
            Assert.Equal("--" + boundary + "--", lines.Last());
        }
    }
}
