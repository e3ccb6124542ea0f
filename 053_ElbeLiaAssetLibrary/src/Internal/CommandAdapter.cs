/*
 * Adapts a Zaldaren.Windows.Forms command to the WPF ICommand interface so WPF controls can bind
 * to it, passing text, image, execution and enabled state through to the wrapped command.
 */
using System;
using System.Windows.Input;
using Zaldaren.Wpf;
using AWC = Zaldaren.Windows.Forms.ICommand;

namespace ElbeLia.AssetLibrary.Internal
{
    internal sealed class CommandAdapter : ICommand
    {
        #region Public Properties

        public AWC Command { get; }

        public string Text => Command.Text;

        /// <summary>
        /// The converted image is kept in the field below after the first read; if the conversion
        /// returns null, it is converted again on the next read.
        /// </summary>
        public System.Windows.Media.Imaging.BitmapImage Image => image ?? (image = Command.Image.ToBitmapImage());

        #endregion

        private System.Windows.Media.Imaging.BitmapImage image;

        #region Constructors

        public CommandAdapter(AWC command)
        {
            Command = command ?? throw new ArgumentNullException(nameof(command));
        }

        #endregion

        #region Implementation of ICommand

        public void Execute(object parameter)
        {
            Command.Execute();
        }

        public bool CanExecute(object parameter)
        {
            // Update(null) runs before every read of Enabled; the WPF parameter is never passed to
            // the wrapped command.
            Command.Update(null);
            return Command.Enabled;
        }

        /// <summary>
        /// Handlers are attached to WPF's CommandManager, so CanExecute is queried again whenever
        /// CommandManager suggests a requery, not when the wrapped command changes.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        #endregion
    }
}
