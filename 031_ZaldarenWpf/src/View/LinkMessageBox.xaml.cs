using System.Drawing;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Zaldaren.Doubles.Windows.Threading;
using Zaldaren.Media;
using Zaldaren.Wpf.View.AttachedProperties;

namespace Zaldaren.Wpf.View;

public sealed partial class LinkMessageBox : IMessageBox
{
    private readonly MessageBoxImage image;
    private readonly IDispatcher dispatcher;

    IDispatcher IMessageBox.Dispatcher => dispatcher;

    /// <summary>
    /// Message text goes through the formatted text property, so link markup in linkText is
    /// rendered and not shown raw.
    /// </summary>
    public LinkMessageBox(string title, string linkText, LinkMessageBoxButtons buttons, MessageBoxImage image, IDispatcher dispatcher, System.Windows.Window? owner)
    {
        this.image = image;
        this.dispatcher = dispatcher;
        InitializeComponent();
        SetButtons(buttons);
        SetImage();
        AttachedProperties.TextBlock.SetFormattedText(Message, linkText);

        Title = title;
        Icon = GetIcon();
        // Only a visible owner is taken, since a hidden owner would leave the dialog tied to a
        // window the user cannot see.
        if (owner?.IsVisible == true)
            Owner = owner;
        // With no owner the box is centred on screen and kept topmost so it is not lost behind
        // other windows.
        if (Owner == null)
        {
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            Topmost = true;
        }
    }

    /// <summary>
    /// Hides Window.ShowDialog so the sound is only played when shown through this type.
    /// </summary>
    public new bool? ShowDialog()
    {
        PlaySound();
        return base.ShowDialog();
    }

    private void PlaySound()
    {
        switch (image)
        {
            case MessageBoxImage.None:
                break;
            case MessageBoxImage.Error:
                SystemSounds.Hand.Play();
                break;
            case MessageBoxImage.Question:
                SystemSounds.Question.Play();
                break;
            case MessageBoxImage.Warning:
                SystemSounds.Exclamation.Play();
                break;
            case MessageBoxImage.Information:
                SystemSounds.Asterisk.Play();
                break;
            default:
                // Unlike SetImage, an unknown image value throws here, but only when the dialog is
                // shown.
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Both button panels sit in one grid cell, so every case collapses the panel it does not use.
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
                throw new ArgumentOutOfRangeException(nameof(buttons), buttons, null);
        }
    }

    /// <summary>
    /// Icons come from window resources by key; any other value, including None, hides the image
    /// slot.
    /// </summary>
    private void SetImage()
    {
        switch (image)
        {
            case MessageBoxImage.Error:
                Image.Source = (ImageSource?) Resources["Error"];
                break;
            case MessageBoxImage.Question:
                Image.Source = (ImageSource?) Resources["Question"];
                break;
            case MessageBoxImage.Warning:
                Image.Source = (ImageSource?) Resources["Warning"];
                break;
            case MessageBoxImage.Information:
                Image.Source = (ImageSource?) Resources["Information"];
                break;
            default:
                Image.Visibility = Visibility.Collapsed;
                break;
        }
    }

    /// <summary>
    /// Uses the entry executable's icon so the box matches the running application; the native icon
    /// is disposed after it is copied into a bitmap.
    /// </summary>
    private static ImageSource GetIcon()
    {
        using var x = System.Drawing.Icon.ExtractAssociatedIcon(Assembly.GetEntryAssembly()!.Location)!;
        return Imaging.CreateBitmapSourceFromHIcon(x.Handle, new Int32Rect(0, 0, x.Width, x.Height), BitmapSizeOptions.FromEmptyOptions());
    }
}
