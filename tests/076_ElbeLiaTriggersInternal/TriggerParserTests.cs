using System;
using System.Linq;
using ElbeLia.Triggers.Internal.ViewModel;
using Xunit;

namespace Zaldaren.Tests.Triggers
{
    /// <summary>
    /// The parser that turns a trigger's tagged sentence into the blocks the side panel and the
    /// wizard show: plain runs, tags that carry their text, and tags that carry none, kept in the
    /// order they stand in the sentence.
    /// </summary>
    public sealed class TriggerParserTests
    {
        [Fact]
        public void SentenceIsSplitIntoBlocksInTheOrderTheyStand()
        {
            var blocks = new TriggerParser().Parse("{Action:Jump to slide} {Target:2.1 Intro} when {Event} on {source:Next}").ToList();

            Assert.Equal(
                new[]
                {
                    Tuple.Create(BlockType.Action, "Jump to slide"),
                    Tuple.Create(BlockType.Normal, " "),
                    Tuple.Create(BlockType.Target, "2.1 Intro"),
                    Tuple.Create(BlockType.Normal, " when "),
                    Tuple.Create(BlockType.Event, (string)null),
                    Tuple.Create(BlockType.Normal, " on "),
                    Tuple.Create(BlockType.Source, "Next"),
                },
                blocks);
        }

        [Fact]
        public void TagThatNamesNoBlockIsRefused()
        {
            Assert.Throws<ArgumentException>(() => new TriggerParser().Parse("Show {Layer:Popup}").ToList());
        }
    }
}
