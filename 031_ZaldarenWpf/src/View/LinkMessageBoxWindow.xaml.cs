using System;
using System.ComponentModel;
using System.Reflection;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Zaldaren.Wpf.View.AttachedProperties;
using Zaldaren.Doubles.Windows.Threading;
using Zaldaren.Media;
using Zaldaren.Wpf.Properties;

namespace Zaldaren.Wpf.View
{
    public sealed partial class LinkMessageBoxWindow : IMessageBox
    {
        /// <summary>
        /// Read by both SetImage and PlaySound, so one value drives the icon and the sound.
        /// </summary>
        private readonly MessageBoxImage _image;
        readonly Doubles.Windows.Threading.IDispatcher _dispatcher;

        IDispatcher IMessageBox.Dispatcher
        {
            get { return _dispatcher; }
        }

        public LinkMessageBoxWindow(
            string title,
            string linkText,
            LinkMessageBoxButtons buttons,
            MessageBoxImage image,
            IDispatcher dispatcher,
            System.Windows.Window owner)
        {
            // Both fields are set before InitializeComponent and SetImage, because SetImage reads
            // _image.
            _image = image;
            _dispatcher = dispatcher;
            InitializeComponent();
            SetButtons(buttons);
            SetImage();
            // The message goes through the attached TextBlock formatter rather than into Text, so
            // links in linkText can become clickable parts of the message.
            AttachedProperties.TextBlock.SetFormattedText(Message, linkText);
            Title = title;
            Icon = GetIcon();

            // An owner is taken only while it is visible. A hidden or null owner leaves Owner
            // unset.
            if (owner != null && owner.IsVisible)
            {
                Owner = owner;
            }

            // With no owner the box would have no window to stay above. It is centred and kept
            // topmost so it is not lost behind other windows.
            if (Owner == null)
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen;
                Topmost = true;
            }
        }

        event CancelEventHandler IMessageBox.Closing
        {
            add { Closing += value; }
            remove { Closing -= value; }
        }

        WindowStartupLocation IMessageBox.WindowStartupLocation
        {
            get { return WindowStartupLocation; }
            set { WindowStartupLocation = value; }
        }

        bool? IMessageBox.DialogResult
        {
            get { return DialogResult; }
            set { DialogResult = value; }
        }

        bool IMessageBox.Topmost
        {
            get { return Topmost; }
        }

        void IMessageBox.Close()
        {
            Close();
        }

        /// <summary>
        /// This hides Window.ShowDialog rather than overriding it. The sound plays only when the
        /// call is made through this type, and it plays before the modal loop blocks.
        /// </summary>
        public bool? ShowDialog()
        {
            PlaySound();
            return base.ShowDialog();
        }

        /// <summary>
        /// Each MessageBoxImage value that has a matching system sound plays it, and None stays
        /// silent. Any other value throws here, whereas SetImage only hides the image for it.
        /// </summary>
        private void PlaySound()
        {
            switch (_image)
            {
                case MessageBoxImage.Hand:
                    SystemSounds.Hand.Play();
                    break;
                case MessageBoxImage.Question:
                    SystemSounds.Question.Play();
                    break;
                case MessageBoxImage.Exclamation:
                    SystemSounds.Exclamation.Play();
                    break;
                case MessageBoxImage.Asterisk:
                    SystemSounds.Asterisk.Play();
                    break;
                case MessageBoxImage.None:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// OK shows only the one-button panel. Every other choice hides that panel and relabels the
        /// shared affirmative and negative buttons.
        /// </summary>
        private void SetButtons(LinkMessageBoxButtons buttons)
        {
            switch (buttons)
            {
                case LinkMessageBoxButtons.OK:
                    TwoButtonPanel.Visibility = Visibility.Collapsed;
                    break;
                case LinkMessageBoxButtons.YesNo:
                case LinkMessageBoxButtons.RetryCancel:
                    OneButtonPanel.Visibility = Visibility.Collapsed;
                    AffirmativeButton.Content = buttons == LinkMessageBoxButtons.RetryCancel
                        ? Properties.Resources.Retry
                        : Properties.Resources.Yes;

                    NegativeButton.Content = buttons == LinkMessageBoxButtons.RetryCancel
                        ? Properties.Resources.Cancel
                        : Properties.Resources.No;

                    break;
                case LinkMessageBoxButtons.SignInCancel:
                    OneButtonPanel.Visibility = Visibility.Collapsed;

                    AffirmativeButton.Content = Properties.Resources.SignIn;
                    NegativeButton.Content = Properties.Resources.Cancel;
                    break;
                case LinkMessageBoxButtons.DeleteKeep:
                    OneButtonPanel.Visibility = Visibility.Collapsed;

                    AffirmativeButton.Content = Properties.Resources.Delete;
                    NegativeButton.Content = Properties.Resources.Keep;
                    break;
                default:
                    // An undefined enum value fails while the window is being constructed, before
                    // anything is shown.
                    throw new ArgumentOutOfRangeException("buttons", buttons, null);
            }
        }

        /// <summary>
        /// Each image value maps to a resource key in this window's Resources, for example Hand to
        /// "Error". Any other value, None included, collapses the image so it takes no space.
        /// </summary>
        private void SetImage()
        {
            switch (_image)
            {
                case MessageBoxImage.Hand:
                    Image.Source = (ImageSource)Resources[@"Error"];
                    break;
                case MessageBoxImage.Question:
                    Image.Source = (ImageSource)Resources[@"Question"];
                    break;
                case MessageBoxImage.Exclamation:
                    Image.Source = (ImageSource)Resources[@"Warning"];
                    break;
                case MessageBoxImage.Asterisk:
                    Image.Source = (ImageSource)Resources[@"Information"];
                    break;
                default:
                    Image.Visibility = Visibility.Collapsed;
                    break;
            }
        }

        /// <summary>
        /// The window icon is taken from the entry assembly's file, so every box carries the host
        /// application's icon.
        /// </summary>
        static ImageSource GetIcon()
        {
            // The using block disposes the System.Drawing icon once the WPF bitmap source has been
            // created from its handle.
            using (Icon icon = System.Drawing.Icon.ExtractAssociatedIcon(Assembly.GetEntryAssembly().Location))
            {
                return Imaging.CreateBitmapSourceFromHIcon(icon.Handle, new Int32Rect(0, 0, icon.Width, icon.Height), BitmapSizeOptions.FromEmptyOptions());
            }
        }
    }
}
