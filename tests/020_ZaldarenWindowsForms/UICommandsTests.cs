using System;
using System.Collections.Generic;
using Xunit;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;

namespace Zaldaren.Tests.WindowsForms
{
    public class UICommandsTests
    {
        [Fact]
        public void NotifiedEventsUpdateTheCommandsThatWaitForThemInTheNextPass()
        {
            using var commands = new UICommands();
            commands.LoadFromAssembly(typeof(UICommandsTests).Assembly);
            var slideCommand = commands.GetCommand<SlideChangedCommand>();
            Assert.Same(slideCommand, commands.GetCommand("SlideChanged"));

            commands.NotifyEventChanged(4);
            commands.DoEvents();
            Assert.Equal(0, slideCommand.Updates);

            commands.SuspendEvents();
            commands.NotifyEventChanged(2);
            commands.NotifyEventChanged(8);
            commands.DoEvents();
            Assert.Equal(10u, commands.PendingEvents);
            Assert.Equal(0, slideCommand.Updates);

            commands.ResumeEvents();
            Assert.Equal(1, slideCommand.Updates);
            Assert.Equal(0u, commands.PendingEvents);
        }

        // The program loads its one assembly, where its own version of a design command may come
        // before the design command it derives from: the name still finds the program's version.
        [Fact]
        public void ASubclassOfTheSameNameKeepsTheNameWhicheverComesFirst()
        {
            using var commands = new UICommands();
            commands.LoadFromAssembly(typeof(UICommandsTests).Assembly);
            Assert.IsType<ProgramUndoCommand>(commands.GetCommand("Undo"));
            Assert.IsType<DesignUndoCommand>(commands.GetCommand<DesignUndoCommand>());
            // The program's own command that names itself keeps the name of a design command
            // named after its class (the program's New and the design part's empty one).
            Assert.IsType<ProgramNewCommand>(commands.GetCommand("New"));
        }

        // The host names the program's one assembly three times (the design part's, the toolkit's and
        // its own): each command class is made once, with its constructor's subscriptions.
        [Fact]
        public void AnAssemblyLoadedAgainKeepsTheCommandsItMade()
        {
            using var commands = new UICommands();
            commands.LoadFromAssembly(typeof(UICommandsTests).Assembly);
            var loaded = commands.ToArray();
            commands.LoadFromAssembly(typeof(UICommandsTests).Assembly);
            Assert.Equal(loaded, commands.ToArray());
        }

        [Command("New")]
        private sealed class ProgramNewCommand : UICommandBase
        {
        }

        private sealed class NewCommand : UICommandBase
        {
        }

        [Command("Undo")]
        private sealed class ProgramUndoCommand : DesignUndoCommand
        {
        }

        [Command("Undo")]
        private class DesignUndoCommand : UICommandBase
        {
        }

        [Fact]
        public void NotifiedEventsReachTheMessageHubsListeners()
        {
            using var commands = new UICommands();
            var received = new List<uint>();
            using (ApplicationDispatcher.Messages.Observe<UICommandMessages.EventChanged>().Subscribe(message => received.Add(message.EventCode)))
            {
                commands.NotifyEventChanged(64);
            }

            Assert.Equal(new[] { 64u }, received);
        }

        [Command("SlideChanged")]
        private sealed class SlideChangedCommand : UICommandBase
        {
            private SlideChangedCommand()
            {
                UpdateEvents = 2;
            }

            public int Updates { get; private set; }

            protected override void OnUpdate() => Updates++;
        }
    }
}
