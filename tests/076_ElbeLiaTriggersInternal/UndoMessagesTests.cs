using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using Zaldaren.History;
using Zaldaren.Tests.Foundation;
using Zaldaren.Undo;
using Messages = Zaldaren.ApplicationDispatcher.Messages;

namespace Zaldaren.Tests.Triggers
{
    /// <summary>
    /// The triggers' group manager holds the side panel still from each undo's or redo's Before
    /// message to its After message (an After without a Before would pop an empty stack): the undo
    /// manager announces both, in that order, around the step it undoes or redoes.
    /// </summary>
    [Collection(ProductContainerCollection.Name)]
    public sealed class UndoMessagesTests
    {
        [Fact]
        public void UndoAndRedoAreAnnouncedBeforeAndAfterTheStep()
        {
            var manager = new UndoManager();
            var shapes = new HistoryCollectionBase<string> { "rectangle" };
            using (var group = manager.BeginUndoGrouping("Insert"))
            {
                group.Add(shapes);
                shapes.Add("picture");
            }

            var seen = new List<string>();
            using (Messages.Observe(typeof(BeforeUndo), typeof(AfterUndo), typeof(BeforeRedo), typeof(AfterRedo))
                           .Subscribe(message =>
                           {
                               object sender = message switch
                               {
                                   BeforeUndo before => before.UndoManager,
                                   AfterUndo after => after.UndoManager,
                                   BeforeRedo before => before.UndoManager,
                                   AfterRedo after => after.UndoManager,
                                   _ => null
                               };
                               // Other tests' undo managers may speak at the same time.
                               if (ReferenceEquals(sender, manager))
                               {
                                   seen.Add(message.GetType().Name + ":" + shapes.Count());
                               }
                           }))
            {
                manager.Undo();
                manager.Redo();
            }

            Assert.Equal(new[] { "BeforeUndo:2", "AfterUndo:1", "BeforeRedo:1", "AfterRedo:2" }, seen);
        }
    }
}
