using System.Linq;
using ElbeLia.Localization;
using Newtonsoft.Json.Linq;
using Xunit;
using Zaldaren.Text;

namespace Zaldaren.Tests.AuthoringStart
{
    using Document = Zaldaren.Text.Document;
    using Range = Zaldaren.Text.Range;
    using SpanStyle = Zaldaren.Text.SpanStyle;

    public sealed class TranslationsJsonTests
    {
        // A caption cue of the review package: its JSON loses the "text" wrapper and keeps each
        // span's source style as import data, so the formatting comes back with the translation.
        [Fact]
        public void ACaptionBlockBecomesPlayerJsonCarryingItsSourceStyles()
        {
            var document = new Document(new ChangeStack<ChangeTag>(), null);
            document.Insert(new InsertionPoint(0, InsertionStyleInheritance.None), new StringContent("Hello"));
            document.Apply(new Range(0, 5), new SpanStyle { FontIsBold = true });
            var block = document.Content.Blocks.First();

            var json = block.GetJsonTextForCaptions(new BlockStyle());

            Assert.Null(json["text"]);
            var jsonBlock = json["blocks"]![0]!;
            var span = jsonBlock["spans"]![0]!;
            Assert.Equal("Hello", (string?)span["text"]);
            var spanImport = (string?)span["style"]!["importData"];
            Assert.StartsWith("<Style", spanImport);
            Assert.Contains("Bold", spanImport);
        }
    }
}
