using System;
using Xunit;
using Zaldaren.Design.Document;
using Zaldaren.History;
using Zaldaren.Tests.Foundation;
using Zaldaren.Timeline.Model;

namespace Zaldaren.Tests.Timeline
{
    /// <summary>
    /// The timeline's cue points as the timeline edits them (added with the next id, dragged, the
    /// drag committed, the change undone and redone through the project's undo manager), and the
    /// ruler's interval choice. The undo snapshots are read back through the serialization
    /// converter, which asks the program's feature service: the tests run in the product container.
    /// </summary>
    [Collection(ProductContainerCollection.Name)]
    public sealed class TimelineModelTests
    {
        [Fact]
        public void ADraggedCuePointIsCommittedAndItsAddIsUndoneAndRedone()
        {
            var manager = new UndoManager();
            var cuePoints = new TimelineCuePoints();

            using (var group = manager.BeginUndoGrouping("Add cue points"))
            {
                group.Add(cuePoints);
                cuePoints.Add(cuePoints.CreateTimelineCuePoint(2000, cuePoints.GetNextId(), "Intro"));
                cuePoints.Add(cuePoints.CreateTimelineCuePoint(5000, cuePoints.GetNextId(), "Quiz"));
            }

            Assert.Equal(new[] { 1, 2 }, new[] { cuePoints[0].Id, cuePoints[1].Id });
            cuePoints.CacheTimelineCuePoints();
            Assert.False(cuePoints.ChangedRelativeToCache());

            // A drag moves the displayed time only; the commit makes it the cue point's time.
            cuePoints[1].PaintTime = 6000;
            Assert.True(cuePoints.ChangedRelativeToCache());
            Assert.True(cuePoints.PreviewCommitChanges());
            Assert.Equal(5000, cuePoints[1].Time);
            Assert.True(cuePoints.CommitChanges());
            Assert.Equal(6000, cuePoints[1].Time);
            Assert.False(cuePoints.CommitChanges());

            manager.Undo();
            Assert.Empty(cuePoints);

            manager.Redo();
            Assert.Equal(2, cuePoints.Count);
            Assert.Equal("Quiz", cuePoints[1].Name);
        }

        [Fact]
        public void CuePointIdsRestartOnlyOnceTheCollectionIsEmpty()
        {
            var cuePoints = new TimelineCuePoints();
            var first = cuePoints.CreateTimelineCuePoint(1000, cuePoints.GetNextId(), "A");
            var second = cuePoints.CreateTimelineCuePoint(3000, cuePoints.GetNextId(), "B");
            cuePoints.Add(first);
            cuePoints.Add(second);

            cuePoints.Remove(first);
            Assert.Equal(3, cuePoints.GetNextId());

            cuePoints.Remove(second);
            Assert.Equal(1, cuePoints.GetNextId());
        }

        [Fact]
        public void ACuePointReadBackFromXmlKeepsItsTimeWhenCommitted()
        {
            var saved = new TimelineCuePoint(5000, 1, "Quiz");
            using (var context = new EmptyStreamingContext())
            {
                var read = new TimelineCuePoint(saved.CreateXElement(new EmptyWriter()), context);

                Assert.False(read.PreviewCommitChanges());
                Assert.False(read.CommitChanges());
                Assert.Equal(5000, read.Time);
            }
        }

        [Fact]
        public void TwoCuePointsCompareTheSameWayRoundWhileOneIsDragged()
        {
            var first = new TimelineCuePoint(2000, 1, "Intro");
            var second = new TimelineCuePoint(5000, 2, "Quiz");

            // The first is dragged past the second but not yet committed.
            first.PaintTime = 6000;

            Assert.Equal(-Math.Sign(first.CompareTo(second)), Math.Sign(second.CompareTo(first)));
        }

        [Fact]
        public void TheRulerTakesTheFinestIntervalWiderThanFivePixels()
        {
            // A second on 600 pixels: quarter seconds, 150 pixels apart.
            TimelineIntervalCalculator.CalcIntervalSizeAndType(1000, 600, out var size, out var interval);
            Assert.Equal((TimelineIntervalType.QuarterSeconds, 150), (interval, size));

            // A minute: quarter seconds would be 2 pixels and half seconds 5, so seconds at 10.
            TimelineIntervalCalculator.CalcIntervalSizeAndType(60000, 600, out size, out interval);
            Assert.Equal((TimelineIntervalType.Seconds, 10), (interval, size));

            // Ten hours: even minutes are 1 pixel apart, so hours, whatever their spacing.
            TimelineIntervalCalculator.CalcIntervalSizeAndType(36000000, 600, out size, out interval);
            Assert.Equal((TimelineIntervalType.Hours, 60), (interval, size));
        }
    }
}
