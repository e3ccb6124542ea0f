using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ElbeLia.Import.Quizmaker;
using Xunit;
using Zaldaren.IO.PackagingShim;
using Zaldaren.Package;

namespace Zaldaren.Tests.Import
{
    public sealed class QuizmakerImportTests
    {
        // The quiz import offers the question groups of a quiz file, read from the file's summary
        // part, without the quiz's first two scenes; a question is chosen by its slide's guid.
        [Fact]
        public void AQuizsQuestionGroupsAreOfferedFromItsSummary()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".quiz");
            var capital = Guid.NewGuid();
            try
            {
                var summary = new XElement("project", new XElement("scenes",
                    Scene("Draw"),
                    Scene("Results"),
                    Scene("Geography", ("Capital of France", capital), ("Longest river", Guid.NewGuid()))));
                var partUri = new Uri("/metadata/summary.xml", UriKind.Relative);
                var package = PackageShim.Open(path, FileMode.Create, FileAccess.ReadWrite, FileShare.None);
                using (var stream = package.CreatePart(partUri, "application/xml").GetStream(FileMode.Create, FileAccess.Write))
                {
                    new XDocument(summary).Save(stream);
                }
                package.CreateRelationship(partUri, TargetMode.Internal, "metadata/summary");
                package.Close();

                using (var viewData = new QMImportViewData(path))
                {
                    var group = Assert.Single(viewData.Items);
                    Assert.Equal("Geography", group.Name);
                    Assert.Equal(new[] { "Capital of France", "Longest river" }, group.Children.Select(question => question.Name));
                    Assert.Equal(capital, group.Children[0].Guid);
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        private static XElement Scene(string name, params (string Name, Guid Guid)[] slides)
        {
            return new XElement("scene", new XAttribute("name", name), new XAttribute("g", Guid.NewGuid()),
                new XElement("slides", slides.Select(slide => new XElement("slide", new XAttribute("name", slide.Name), new XAttribute("g", slide.Guid)))));
        }
    }
}
