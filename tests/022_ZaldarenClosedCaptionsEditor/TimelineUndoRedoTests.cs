using System.Collections.Generic;
using Xunit;
using Zaldaren.ClosedCaptionsEditor.UndoRedo;
using Zaldaren.ClosedCaptionsEditor.ViewModel;

namespace Zaldaren.Tests.ClosedCaptions
{
    /// <summary>
    /// The timeline's undo stack. A <see cref="Caption"/> cannot be made under Mono (its document
    /// builds a WPF Paragraph), so the captions' modifications here are the test's own: each one
    /// logs what it does and, as the timeline's collection handler does when an undo puts a caption
    /// back, pushes a modification of its own while it runs.
    /// </summary>
    public sealed class TimelineUndoRedoTests
    {
        private readonly List<string> log = new List<string>();
        private readonly TimelineUndoRedo stack = new TimelineUndoRedo();

        private sealed class CaptionRemoved : TimelineModification
        {
            private readonly TimelineUndoRedoTests test;
            private readonly string name;

            public CaptionRemoved(TimelineUndoRedoTests test, string name)
            {
                this.test = test;
                this.name = name;
            }

            public override Caption Caption => null;

            public override void Undo()
            {
                test.log.Add("add " + name);
                test.stack.Push(new CaptionRemoved(test, "echo of " + name));
            }

            public override void Redo()
            {
                test.log.Add("remove " + name);
                test.stack.Push(new CaptionRemoved(test, "echo of " + name));
            }
        }

        // Deleting all captions (TimelineData.ClearCaptions: one operation around each removal) is
        // undone in one step, the last removal first, and redone in the order it was made; what the
        // timeline pushes while an undo or redo runs is not recorded.
        [Fact]
        public void DeletingAllCaptionsIsUndoneAndRedoneAsOneStep()
        {
            using (new SingleUndoRedoOperation(false))
            {
                stack.Push(new CaptionRemoved(this, "first"));
                stack.Push(new CaptionRemoved(this, "second"));
            }

            stack.Undo();
            Assert.Equal(new[] { "add second", "add first" }, log);
            Assert.False(stack.CanUndo);

            log.Clear();
            stack.Redo();
            Assert.Equal(new[] { "remove first", "remove second" }, log);
            Assert.True(stack.CanUndo);
            Assert.False(stack.CanRedo);
        }
    }
}
