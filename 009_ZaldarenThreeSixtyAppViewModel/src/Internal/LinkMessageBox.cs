namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    using Zaldaren.Doubles.Windows.Threading;
    using Zaldaren.ThreeSixty.Model;
    using Zaldaren.Wpf;
    using System.Windows;

    /// <summary>
    /// Provides a window for displaying a hyper-link in a message box.
    /// </summary>
    internal sealed class LinkMessageBox : IMessageBox
    {
        private readonly IDispatcher dispatcher;
        private readonly IDialogFactory dialogFactory;

        /// <summary>
        /// Initializes a new instance of the <see cref="LinkMessageBox"/> class.
        /// </summary>
        /// <param name="dispatcher">The dispatcher.</param>
        /// <param name="dialogFactory">The message box factory.</param>
        public LinkMessageBox(IDispatcher dispatcher, IDialogFactory dialogFactory)
        {
            this.dispatcher = dispatcher;
            this.dialogFactory = dialogFactory;
        }

        /// <summary>
        /// Shows the message box.
        /// </summary>
        /// <param name="title">The title for the message.</param>
        /// <param name="text">The text to display.</param>
        /// <returns>A nullable value indicating whether the message box was accepted.</returns>
        public bool? Show(string title, string text)
        {
            // This overload shows no buttons and uses the Hand image, unlike the other overload's
            // default of Asterisk.
            return this.Show(title, text, LinkMessageBoxButtons.None, MessageBoxImage.Hand);
        }

        /// <summary>
        /// Shows the message box.
        /// </summary>
        /// <param name="title">The title for the message.</param>
        /// <param name="text">The text to display.</param>
        /// <param name="linkMessageBoxButtons">The buttons to display in the message.</param>
        /// <param name="messageBoxImage">The picture to display in the message.</param>
        /// <returns>A nullable value indicating whether the message box was accepted.</returns>
        public bool? Show(string title, string text, LinkMessageBoxButtons linkMessageBoxButtons, MessageBoxImage messageBoxImage = MessageBoxImage.Asterisk)
        {
            // Marshals onto the dispatcher so the dialog is created and shown on its thread,
            // whatever thread the caller is on; the result passes back through Invoke.
            return this.dispatcher.Invoke(() =>
            {
                // A new dialog is built for every call; the trailing null argument is passed as
                // given.
                var linkMessageBox = this.dialogFactory.CreateLinkMessageBox(title, text, linkMessageBoxButtons, messageBoxImage, null);
                // ShowDialog blocks until the dialog closes, so this method does not return before
                // the user dismisses the message.
                return linkMessageBox.ShowDialog();
            });
        }
    }
}
