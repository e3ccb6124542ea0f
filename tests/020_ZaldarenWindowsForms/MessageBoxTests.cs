using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Autofac;
using Xunit;
using Zaldaren.Configuration;
using Zaldaren.Tests.Foundation;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Tests.WindowsForms
{
    /// <summary>
    /// MessageBoxEx resolves its service from the program's container; the scope registers it as the
    /// toolkit's Module does (builder.RegisterType&lt;MessageBoxExService&gt;().As&lt;IMessageBoxExService&gt;()).
    /// </summary>
    [Collection(ProductContainerCollection.Name)]
    public class MessageBoxTests
    {
        private readonly ProductContainerFixture fixture;

        public MessageBoxTests(ProductContainerFixture fixture) => this.fixture = fixture;

        /// <summary>
        /// Runs <paramref name="show"/> on the run's Windows Forms thread; once the box is open,
        /// <paramref name="press"/> acts on it like the user.
        /// </summary>
        private T WithMessageBox<T>(Func<T> show, Action<MetroMessageBox> press)
        {
            T result = default;
            Exception error = null;
            // On the run's one Windows Forms thread: a second thread of Windows Forms beside it
            // crashes Mono's X11 driver.
            WindowsFormsThread.Context.Send(_ =>
            {
                using (var scope = fixture.Container.BeginLifetimeScope(builder => builder.RegisterType<MessageBoxExService>().As<IMessageBoxExService>()))
                using (var timer = new System.Windows.Forms.Timer { Interval = 50 })
                {
                    ILifetimeScope saved = ContainerFactoryBase.Container;
                    ContainerFactoryBase.UpdateContainerForTests(scope);
                    timer.Tick += (_, _) =>
                    {
                        var box = Application.OpenForms.OfType<MetroMessageBox>().FirstOrDefault(form => form.Visible);
                        if (box == null)
                            return;
                        timer.Stop();
                        press(box);
                    };
                    timer.Start();
                    try
                    {
                        result = show();
                    }
                    catch (Exception exception)
                    {
                        error = exception;
                    }
                    finally
                    {
                        ContainerFactoryBase.UpdateContainerForTests(saved);
                    }
                }
            }, null);
            if (error != null)
                throw new Exception("Showing the message box failed.", error);
            return result;
        }

        [Fact]
        public void MessageBoxShowsAndReturnsThePressedButton()
        {
            string text = null;
            DialogResult result = WithMessageBox(
                () => MessageBoxEx.Show("Save the changes?", "Quit", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, null),
                box =>
                {
                    text = box.MessageText;
                    box.ResultButtons.Single(button => button.DialogResult == DialogResult.No).PerformClick();
                });

            Assert.Equal(DialogResult.No, result);
            Assert.Equal("Save the changes?", text);
        }

        /// <summary>
        /// The agent host's answer to a prompt (authoring.answerUnsavedChangesPrompt): the open box is
        /// found and described, a result it has no button for is refused, and the asked one closes it.
        /// </summary>
        [Fact]
        public void AnAutomationClientReadsAndAnswersTheOpenBox()
        {
            MetroMessageBoxAutomationInfo info = null;
            bool refused = false, answered = false;
            DialogResult result = WithMessageBox(
                () => MessageBoxEx.Show("Save the changes?", "Quit", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, null),
                _ =>
                {
                    MetroMessageBox.TryGetForegroundAutomationInfo(out info);
                    refused = !MetroMessageBox.PerformDialogResultOnOpenMessageBox(DialogResult.Retry);
                    answered = MetroMessageBox.PerformDialogResultOnOpenMessageBox(DialogResult.No);
                });

            Assert.Equal(DialogResult.No, result);
            Assert.True(refused);
            Assert.True(answered);
            Assert.Equal("Save the changes?", info.Message);
            Assert.Equal(new[] { "Yes", "No", "Cancel" }, info.Buttons.Select(button => button.DialogResultName));
        }

        [Fact]
        public void TheCancelButtonCancelsAndTheCheckBoxIsWrittenBack()
        {
            bool isChecked = false;
            DialogResult result = WithMessageBox(
                () => MessageBoxEx.Show("Delete the slide?", "Delete", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, ref isChecked, "Don't ask again"),
                box =>
                {
                    box.Controls.OfType<CheckBox>().Single().Checked = true;
                    ((IButtonControl)box.CancelButton).PerformClick();
                });

            Assert.Equal(DialogResult.Cancel, result);
            Assert.True(isChecked);
        }
    }
}
