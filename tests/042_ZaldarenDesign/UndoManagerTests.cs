using Xunit;
using Zaldaren.History;
using Zaldaren.Tests.Foundation;

namespace Zaldaren.Tests.Design
{
    /// <summary>
    /// The project file's undo manager over an undo participant of the model's (a history list).
    /// The snapshots are read back through the serialization converter, which asks the
    /// program's feature service: the tests run in the product container.
    /// </summary>
    [Collection(ProductContainerCollection.Name)]
    public sealed class UndoManagerTests
    {
        [Fact]
        public void UndoAndRedoPutBackAnAddAndADelete()
        {
            var manager = new UndoManager();
            var shapes = new HistoryCollectionBase<string> { "rectangle" };

            using (var group = manager.BeginUndoGrouping("Insert"))
            {
                group.Add(shapes);
                shapes.Add("picture");
            }
            using (var group = manager.BeginUndoGrouping("Delete"))
            {
                group.Add(shapes);
                shapes.Remove("rectangle");
            }

            Assert.Equal(new[] { "picture" }, shapes.ToArray());
            Assert.Equal("Delete", manager.UndoActionName);

            manager.Undo();
            Assert.Equal(new[] { "rectangle", "picture" }, shapes.ToArray());
            manager.Undo();
            Assert.Equal(new[] { "rectangle" }, shapes.ToArray());
            Assert.False(manager.CanUndo);

            manager.Redo();
            manager.Redo();
            Assert.Equal(new[] { "picture" }, shapes.ToArray());
            Assert.False(manager.CanRedo);
            Assert.True(manager.CanUndo);
        }

        [Fact]
        public void NestedGroupsMakeOneStepAndDisabledRegistrationRecordsNothing()
        {
            var manager = new UndoManager();
            var shapes = new HistoryCollectionBase<string>();

            using (var outer = manager.BeginUndoGrouping("Outer"))
            {
                outer.Add(shapes);
                shapes.Add("a");
                using (var inner = manager.BeginUndoGrouping("Inner"))
                {
                    inner.Add(shapes);
                    shapes.Add("b");
                }
                Assert.True(manager.IsGrouping);
            }
            using (manager.DisableUndoRegistration())
            using (var ignored = manager.BeginUndoGrouping("Ignored"))
            {
                ignored.Add(shapes);
                shapes.Add("c");
            }

            Assert.Equal(1, manager.UndoCount);
            manager.Undo();
            Assert.Empty(shapes.ToArray());
        }
    }
}
