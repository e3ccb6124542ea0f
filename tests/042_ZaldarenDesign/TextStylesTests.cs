using System.Linq;
using Xunit;
using Zaldaren.Design.TextStyles.Model;
using Zaldaren.Enums;
using Zaldaren.History;
using Zaldaren.Tests.Foundation;
using Zaldaren.Text.Xml;

namespace Zaldaren.Tests.Design
{
    /// <summary>
    /// A master's text styles as the style commands change them: the reset command puts a modified
    /// style back to its level's defaults inside an undo group over the collection, and text finds
    /// its style through the style factory by the reference its paragraph holds.
    /// </summary>
    [Collection(ProductContainerCollection.Name)]
    public sealed class TextStylesTests
    {
        [Fact]
        public void ResetPutsAModifiedStyleBackToItsLevelDefaultsAndUndoBringsTheChangeBack()
        {
            var styles = new TextStyles();
            var heading = styles.First(style => style.Level == TextStyleLevel.H1);
            var index = styles.IndexOf(heading);
            Assert.False(styles.IsModified());

            // What the modify and update commands do to a built-in style.
            heading.BlockStyle.BaseSpanStyle.FontSize = 40;
            heading.BlockStyle.BaseSpanStyle.FontIsBold = true;
            heading.SetModified();
            Assert.Equal(TextStyleType.ModifiedBuiltIn, heading.Type);
            Assert.True(styles.IsModified());

            var manager = new UndoManager();
            using (var group = manager.BeginUndoGrouping("Reset"))
            {
                group.Add(styles);
                styles.ResetTextStyle(heading);
            }

            var reset = styles[index];
            Assert.Equal(TextStyleLevel.H1, reset.Level);
            Assert.Equal(TextStyleType.BuiltIn, reset.Type);
            Assert.Equal(24f, reset.BlockStyle.BaseSpanStyle.FontSize);
            Assert.NotEqual(true, reset.BlockStyle.BaseSpanStyle.FontIsBold);
            Assert.Equal(heading.DisplayName, reset.DisplayName);
            Assert.False(styles.IsModified());

            manager.Undo();
            Assert.Same(heading, styles[index]);
            Assert.Equal(40f, styles[index].BlockStyle.BaseSpanStyle.FontSize);
        }

        [Fact]
        public void TextFindsItsStyleByReferenceAndAnAddedCustomStyleGetsAUniqueName()
        {
            var styles = new TextStyles();
            var factory = new TextStyleFactory(styles);

            // Built-in styles are keyed by level; the key is matched ignoring case.
            Assert.Equal(TextStyleLevel.H2, factory.GetTextStyle(new TextStyleRef("h2")).Level);
            Assert.Same(styles.HyperlinkStyle, factory.GetHyperlinkTextStyle());
            Assert.Null(factory.GetTextStyle(new TextStyleRef("nothing")));

            // As the add command does: a unique name, a custom type, a key of its own.
            var first = new TextStyle(styles.GetUniqueName("Quote"), TextStyleLevel.Blockquote) { Type = TextStyleType.Custom };
            styles.Add(first);
            var second = new TextStyle(styles.GetUniqueName("quote"), TextStyleLevel.Blockquote) { Type = TextStyleType.Custom };
            styles.Add(second);

            Assert.Equal("Quote", first.DisplayName);
            Assert.Equal("quote (2)", second.DisplayName);
            Assert.NotEqual(first.UniqueKey, second.UniqueKey);
            Assert.Same(second, factory.GetTextStyle(new TextStyleRef(second.UniqueKey)));
            Assert.True(styles.HasCustomStyles());
        }

        [Fact]
        public void ACopiedStyleKeepsItsCustomTabStops()
        {
            var style = new TextStyle("Tabs", TextStyleLevel.P);
            // As reading a stored style with custom tab stops sets them.
            style.BlockStyle.CustomTabStops = new[] { 36f, 72f };

            var copy = (TextStyle)style.Clone();

            Assert.Equal(new[] { 36f, 72f }, copy.BlockStyle.CustomTabStops);
        }
    }
}
