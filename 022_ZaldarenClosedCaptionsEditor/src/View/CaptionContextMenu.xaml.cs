/*
 * Context menu for captions that exposes the owning Editor as a dependency property and an
 * IsEditing flag with change notification. Each time the menu opens, IsEditing is copied from the
 * playhead caption. It falls back to false when the editor, its timeline data or the caption is
 * missing, so bindings in the menu reflect the state at the moment it opened.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace Zaldaren.ClosedCaptionsEditor.View;

/// <summary>
/// Interaction logic for CaptionContextMenu.xaml
/// </summary>
public partial class CaptionContextMenu : ContextMenu, INotifyPropertyChanged
{
    private bool isEditing;
    public event PropertyChangedEventHandler? PropertyChanged;

    public CaptionContextMenu()
    {
        this.InitializeComponent();
        this.Opened += (_, _) => this.IsEditing = this.Editor?.TimelineData?.PlayheadCaption?.IsEditing ?? false;
    }

    public Editor Editor
    {
        get => (Editor)this.GetValue(EditorProperty);
        set => this.SetValue(EditorProperty, value);
    }

    /// <summary>
    /// The setter raises PropertyChanged on every assignment, even when the value is the same.
    /// </summary>
    public bool IsEditing
    {
        get => this.isEditing;
        set
        {
            this.isEditing = value; 
            this.OnPropertyChanged();
        }
    }

    public static readonly DependencyProperty EditorProperty =
          DependencyProperty.Register(
              nameof(Editor),
              typeof(Editor),
              typeof(CaptionContextMenu),
              new PropertyMetadata(default(Editor)));

    protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null)
    {
        this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
