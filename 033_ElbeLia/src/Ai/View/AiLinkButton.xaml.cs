/*
 * Code-behind for a link-style button. Command and Text are dependency properties that markup can
 * bind. Icon is a plain property that raises PropertyChanged instead, and IconVisibility and
 * IconData are computed from it on each read.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ElbeLia.Ai.View;

public partial class AiLinkButton : UserControl, INotifyPropertyChanged
{
    public static readonly DependencyProperty CommandProperty =
        DependencyProperty.Register(
            "Command",
            typeof(ICommand),
            typeof(AiLinkButton));

    public static readonly DependencyProperty TextProperty =
      DependencyProperty.Register(
            "Text",
            typeof(string),
            typeof(AiLinkButton),
            new FrameworkPropertyMetadata(string.Empty));

    public ICommand Command
    {
        get => (ICommand)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    private LinkIcon icon;

    public event PropertyChangedEventHandler PropertyChanged;

    public LinkIcon Icon
    {
        get => icon;
        set
        {
            // Each set raises three notifications, even when the value is unchanged, because
            // IconVisibility and IconData are read from Icon and their bindings must refresh with
            // it.
            icon = value;
            NotifyPropertyChanged();
            NotifyPropertyChanged(nameof(IconVisibility));
            NotifyPropertyChanged(nameof(IconData));
        }
    }

    public Visibility IconVisibility
    {
        get
        {
            // Only LinkIcon.None collapses the icon; every other value shows it, including values
            // that IconData maps to an empty geometry.
            switch (Icon)
            {
                case LinkIcon.None:
                    return Visibility.Collapsed;

                default:
                    return Visibility.Visible;
            }    
        }
    }

    public System.Windows.Media.Geometry IconData
    {
        get
        {
            // Reset and Back have shapes in AiIcons; any other value, None included, gives
            // Geometry.Empty.
            switch (Icon)
            {
                case LinkIcon.Reset:
                    return AiIcons.Reset;
                case LinkIcon.Back:
                    return AiIcons.ArrowLeft;
                default:
                    return System.Windows.Media.Geometry.Empty;
            }
        }
    }

    public AiLinkButton() => InitializeComponent();

    /// <summary>
    /// CallerMemberName fills in the caller's name, so the bare call in the Icon setter reports
    /// "Icon".
    /// </summary>
    protected virtual void NotifyPropertyChanged([CallerMemberName] string propertyName = null) =>
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
}
