using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Tests.WindowsForms
{
    /// <summary>
    /// The toolkit's ribbon form, tab, chunk, buttons and gallery, joined as the program's ribbon
    /// forms join them (the audio editor's form: a CustomRibbon with its tabs and the toolkit's
    /// RibbonManager owned by the form). Runs in the ribbon tests' collection: Mono's WinForms
    /// serves one thread at a time.
    /// </summary>
    [Collection("Ribbon forms")]
    public class RibbonFormTests
    {
        private sealed class CountingCommand : UICommandBase
        {
            public int Runs;

            public object[] LastValues;

            public override string Text => "Paste";

            protected override void OnExecute(params object[] values)
            {
                Runs++;
                LastValues = values;
            }
        }

        /// <summary>A tab whose mouse input the test drives as the user would.</summary>
        private sealed class ClickableTab : Zaldaren.Windows.Forms.Ribbon.RibbonTab
        {
            public ClickableTab(CustomRibbon ribbon) : base(ribbon, "Home")
            {
            }

            public void Click(WidgetBase widget)
            {
                Rectangle r = widget.Bounds;
                var point = new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
                OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, point.X, point.Y, 0));
                OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0));
                OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0));
            }
        }

        private sealed class TestRibbonForm : Zaldaren.Windows.Forms.Ribbon.RibbonForm
        {
            public TestRibbonForm(params WidgetBase[] items)
            {
                Size = new Size(900, 400);
                Manager = new Zaldaren.Windows.Forms.Ribbon.RibbonManager();
                Ribbon = new CustomRibbon();
                Tab = new ClickableTab(Ribbon);
                var chunk = new Zaldaren.Windows.Forms.Ribbon.RibbonChunk { Text = "Clipboard" };
                chunk.Items.AddRange(items);
                Tab.Chunks.Add(chunk);
                Tab.Manager = Manager;
                Ribbon.Controls.Add(Tab);
                Ribbon.Manager = Manager;
                Manager.OwnerForm = this;
                Controls.Add(Ribbon);
            }

            public Zaldaren.Windows.Forms.Ribbon.RibbonManager Manager { get; }

            public ClickableTab Tab { get; }

            public void ShowLaidOut()
            {
                Show();
                Tab.MeasureImmediate();
                Application.DoEvents();
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                    Manager.Dispose();
                base.Dispose(disposing);
            }
        }

        [Fact]
        public void ButtonRunsItsCommandOnClickAndThroughTheCommandsShortcut() => RunOnStaThread(() =>
        {
            var command = new CountingCommand { Shortcut = System.Windows.Forms.Shortcut.F6 };
            var button = new Zaldaren.Windows.Forms.Ribbon.RibbonButton { Command = command };
            using var windowManager = new WindowManager();
            using var form = new TestRibbonForm(button);
            form.ShowLaidOut();
            WaitUntilActive(form);
            Assert.Equal("Paste", button.Text);
            Assert.NotEqual(Rectangle.Empty, button.Bounds);

            form.Tab.Click(button);
            Assert.Equal(1, command.Runs);

            using var shortcuts = new CommandShortcutListener(new ICommand[] { command }, form);
            Message key = Message.Create(form.Tab.Handle, 0x0100 /* WM_KEYDOWN */, (IntPtr)Keys.F6, IntPtr.Zero);
            // Another window of the display may have been activated meanwhile: the shortcut is pressed in the form.
            WaitUntilActive(form);
            Assert.True(shortcuts.PreFilterMessage(ref key), $"active form: {Form.ActiveForm?.Name ?? "none"}; modifier keys: {Control.ModifierKeys}");
            Assert.Equal(2, command.Runs);

            command.Enabled = false;
            Assert.False(button.Enabled);
            Assert.False(shortcuts.PreFilterMessage(ref key));
            form.Tab.Click(button);
            Assert.Equal(2, command.Runs);
        });

        [Fact]
        public void GalleryClickSelectsTheItemAndRunsItsCommandWithIt() => RunOnStaThread(() =>
        {
            var command = new CountingCommand();
            var gallery = new Zaldaren.Windows.Forms.Ribbon.RibbonGallery();
            var first = new RibbonGalleryButton(command) { AutoToggle = AutoToggleType.Radio };
            var second = new RibbonGalleryButton(command) { AutoToggle = AutoToggleType.Radio };
            gallery.Items.Add(first);
            gallery.Items.Add(second);
            using var form = new TestRibbonForm(gallery);
            form.ShowLaidOut();

            form.Tab.Click(second);
            Assert.True(second.Checked);
            Assert.False(first.Checked);
            Assert.Same(second, Assert.Single(command.LastValues));

            form.Tab.Click(first);
            Assert.True(first.Checked);
            Assert.False(second.Checked);
            Assert.Same(first, Assert.Single(command.LastValues));
            Assert.Equal(2, command.Runs);
        });

        [Fact]
        public void CommandsSharingAShortcutRunTheFirstEnabledOneAndAliasesRunToo()
        {
            var disabled = new CountingCommand { Shortcut = System.Windows.Forms.Shortcut.F6, Enabled = false };
            var enabled = new CountingCommand { Shortcut = System.Windows.Forms.Shortcut.F6 };
            var later = new CountingCommand { Shortcut = System.Windows.Forms.Shortcut.F6, ShortcutAlias = System.Windows.Forms.Shortcut.F7 };
            using var shortcuts = new CommandShortcutListener(new ICommand[] { disabled, enabled, later }, null);

            Assert.True(shortcuts.ShortcutActivated(Keys.F6));
            Assert.Equal((0, 1, 0), (disabled.Runs, enabled.Runs, later.Runs));

            Assert.True(shortcuts.ShortcutActivated(Keys.F7));
            Assert.Equal(1, later.Runs);
            Assert.False(shortcuts.ShortcutActivated(Keys.F8));
        }

        /// <summary>
        /// Activates the form and waits for the window manager's answer, which comes through the X server; on a
        /// busy machine a request can come before the window is mapped, so it is asked again now and then.
        /// </summary>
        private static void WaitUntilActive(Form form)
        {
            var activation = System.Diagnostics.Stopwatch.StartNew();
            for (var asked = TimeSpan.FromSeconds(-2); Form.ActiveForm != form && activation.Elapsed < TimeSpan.FromSeconds(60);)
            {
                if (activation.Elapsed - asked >= TimeSpan.FromSeconds(2))
                {
                    asked = activation.Elapsed;
                    form.Activate();
                }
                Application.DoEvents();
            }
        }

        /// <summary>Runs the form on the run's Windows Forms thread; a fault while it handles its messages fails the test.</summary>
        private static void RunOnStaThread(Action action)
        {
            Exception failure = null;
            ThreadExceptionEventHandler handler = (_, e) => failure ??= e.Exception;
            // On the run's one Windows Forms thread: a second thread of Windows Forms beside it
            // crashes Mono's X11 driver.
            WindowsFormsThread.Context.Send(_ =>
            {
                Application.ThreadException += handler;
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    failure ??= e;
                }
                finally
                {
                    Application.ThreadException -= handler;
                }
            }, null);
            if (failure != null)
                throw new Exception(failure.Message, failure);
        }
    }
}
