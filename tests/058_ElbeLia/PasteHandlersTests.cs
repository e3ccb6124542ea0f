using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Autofac;
using ElbeLia.Shapes.Controls.Tables;
using ElbeLia.Shapes.Controls.Tables.Model;
using Xunit;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Tests.Design;
using Zaldaren.Tests.Foundation;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Tests.Authoring
{
    [Collection(ProductContainerCollection.Name)]
    public sealed class PasteHandlersTests
    {
        private readonly ProductContainerFixture fixture;

        public PasteHandlersTests(ProductContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        // An SVG picture on the clipboard (as a browser or a drawing program puts it) pasted onto a
        // slide through the project's paste: the program's SVG paste handler makes a vector graphic of it.
        [Fact]
        public void AnSvgPictureOnTheClipboardIsPastedAsAVectorGraphic()
        {
            CommandTests.InStory(fixture, (file, window) =>
            {
                var slide = file.Story.Scenes.SelectMany(s => s.Slides).Single();
                var data = new DataObject();
                data.SetData("image/svg+xml", new MemoryStream(Encoding.UTF8.GetBytes(
                    "<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"40\" height=\"30\"><rect width=\"40\" height=\"30\" fill=\"blue\"/></svg>")));
                ClipboardEx.SetDataObject(data, true);
                var savedAnalytics = Zaldaren.Instances.Analytics;
                // As the program's start sets it: the handler reports the picture's import.
                Zaldaren.Instances.Analytics = ContainerFactoryBase.Container.Resolve<Zaldaren.Model.ILegacyAnalytics>();
                try
                {
                    file.Story.PasteTo(slide);
                }
                finally
                {
                    Zaldaren.Instances.Analytics = savedAnalytics;
                }

                var graphic = Assert.IsAssignableFrom<IVectorGraphicShape>(Assert.Single(slide.Shapes));
                Assert.IsType<VectorAsset>(graphic.Asset);
                Assert.Equal(new System.Drawing.SizeF(40, 30), graphic.Location.Size);
            });
        }

        // A hyperlink copied to the clipboard, with its text, pasted into a question text box made
        // without a question (so with no hyperlink list to take the link): the box turns to its
        // plain paste (whose text engine does not run under Mono) instead of failing.
        [Fact]
        public void AHyperlinkPastedIntoATextBoxWithoutAQuestionTurnsToAPlainPaste()
        {
            CommandTests.InStory(fixture, (file, window) =>
            {
                var data = new DataObject();
                data.SetData(HyperlinkClipboardData.XmlDataFormat.Name, false, new HyperlinkClipboardData("link", null).GenerateXmlData());
                data.SetData(DataFormats.UnicodeText, "link");
                ClipboardEx.SetDataObject(data, true);
                using var box = new ElbeLia.Forms.FormView.QuestionControls.InteractionTextBox();
                Assert.Null(Record.Exception(() => box.Paste()));
            });
        }

        // An HTML table copied from a browser or Word, as the clipboard's HTML format holds it: the
        // story's module gives the program's paste the HTML table handler, whose reader finds the
        // table, and the table made for the table shape has its rows and columns (a header spanning
        // both columns shares its width). The handler itself takes the paste only while a slide view
        // is open, and each cell's text goes through the text engine: neither runs under Mono.
        [Fact]
        public void AnHtmlTableOnTheClipboardGivesTheTableItsRowsAndColumns()
        {
            var builder = new ContainerBuilder();
            builder.RegisterModule<ElbeLia.StoryModule>();
            using (var container = builder.Build())
            {
                Assert.Contains(container.Resolve<IEnumerable<IPasteHandler>>(), handler => handler is HtmlTablePasteHandler);
            }

            var clipboardHtml = ClipboardHtml("<table><tr><th colspan=\"2\" width=\"300\">People</th></tr><tr><td>Ann</td><td>31</td></tr><tr><td>Bob</td><td>42</td></tr></table>");
            Assert.True(new ClipboardHtmlTableDataProvider(new DataObject(DataFormats.Html, clipboardHtml)).HasTable);
            Assert.False(new ClipboardHtmlTableDataProvider(new DataObject(DataFormats.Html, ClipboardHtml("<p>Ann, 31</p>"))).HasTable);

            // As the reader makes the table before it fills the cells.
            var parser = new HtmlTableParser(ClipboardHtmlTableDataProvider.ExtractHtmlFromClipboardData(clipboardHtml));
            var table = TableFactory.Create(new ElbeLia.TableDimensions((uint)parser.ColumnDimensions.Count, (uint)parser.RowDimensions.Count), parser.ColumnDimensions, parser.RowDimensions);
            Assert.Equal(3, table.Rows.Count);
            Assert.Equal(new[] { 150f, 150f }, table.Columns.Select(column => column.Dimension));
        }

        // The clipboard's HTML format as a browser or Word writes it: a header of offsets to the
        // document and to the copied fragment.
        private static string ClipboardHtml(string fragment)
        {
            const string header = "Version:0.9\r\nStartHTML:{0:D10}\r\nEndHTML:{1:D10}\r\nStartFragment:{2:D10}\r\nEndFragment:{3:D10}\r\n";
            const string start = "<html><body>\r\n<!--StartFragment-->";
            const string end = "<!--EndFragment-->\r\n</body></html>";
            var headerLength = string.Format(header, 0, 0, 0, 0).Length;
            var html = start + fragment + end;
            return string.Format(header, headerLength, headerLength + html.Length, headerLength + start.Length, headerLength + start.Length + fragment.Length) + html;
        }
    }
}
