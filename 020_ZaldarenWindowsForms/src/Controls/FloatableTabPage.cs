/*
 * A tab page that can move its hosted control into a separate floating window and back, raising
 * Floated, Redocked or Closed so the owning tab control can move the page itself. The window is
 * created lazily by EnsureFloatingWindow. Its floating flag, position and size are written to
 * environment settings under floatingStateSetting plus IsFloating, X, Y, Width or Height. Saved
 * state is restored once, the first time a command update finds the page inside a form. A user
 * close, or a display change that leaves the window off-screen, docks the page again.
 */
namespace Zaldaren.Windows.Forms.Controls;

using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using Model;

public class FloatableTabPage : TabPage
{
    public const int TabHeight = 40;

    protected readonly ICommand? customCaptionButtonCommand;

    private FloatingWindow? floatingWindow;
    private bool isFloating;

    private readonly string floatingStateSetting;
    private readonly Control? control;
    private readonly ICommand? command;

    public event Action<FloatableTabPage>? Redocked;
    public event Action<FloatableTabPage>? Floated;
    public event Action<FloatableTabPage>? Closed;

    /// <summary>
    /// Zero while no floating window exists; the tab control sends its drag message to this handle
    /// right after Float creates the window.
    /// </summary>
    public IntPtr FloatingHandle => this.floatingWindow?.Handle ?? IntPtr.Zero;
    public FloatingWindow? FloatingWindow => this.floatingWindow;
    public bool IsFloating => this.isFloating;
    public bool CanFloat => this.command != null;
    public FeatureBadgeType? BadgeType => this.command?.BadgeType;

    /// <summary>
    /// Joins the callout title and content with a pipe, for example "Title|Body", and is empty
    /// without a callout.
    /// </summary>
    public string BadgeToolTip => this.command?.Callout == null
        ? string.Empty
        : this.command.Callout.Title + "|" + this.command.Callout.Content;

    public InProductContentId? IpcId => this.command?.IpcId;

    public int Index { get; set; }
    public Control? Control => this.control!;
    internal ICommand? Command => this.command;

    public FloatableTabPage(string text, Control? control, ICommand? command, string floatingStateSetting, ICommand? customCaptionButtonCommand = null)
        : base(text)
    {
        this.control = control;

        if (control != null)
        {
            // The control fills the page while docked; Float and the dock methods move it between
            // this page and the floating window.
            base.Controls.Add(control);
            control.Dock = DockStyle.Fill;
        }

        this.floatingStateSetting = floatingStateSetting;
        this.customCaptionButtonCommand = customCaptionButtonCommand;
        this.command = command;

        if (this.command != null)
        {
            this.command.Updated += command_Updated;
            // Runs the update handler once right away, so the control's enabled state applies
            // before the first Updated event, as do the window owner and saved state if a form is
            // already found.
            command_Updated(this.command, new CommandEventArgs(this.command));
        }

        // DisplaySettingsChanged is a static event, so Dispose removes this subscription to let
        // the page be collected.
        SystemEvents.DisplaySettingsChanged += SystemEvents_DisplaySettingsChanged;
    }

    public void Float(Point mousePosition = default)
    {
        EnsureFloatingWindow();

        control.Visible = true;
        // The size is taken before the control moves: a 600 by 400 control gives a 600 by 440
        // window, adding the 40-pixel TabHeight.
        var newSize = FloatingWindowSize();

        // Adding the control to the window's Controls takes it off this page, since a control has
        // one parent.
        this.floatingWindow.Controls.Add(control);

        this.isFloating = true;
        Visible = false;

        AdjustFloatingWindowSize(ref newSize);

        // State is saved after Show, so the stored position and size are those of the shown
        // window.
        this.floatingWindow.Show(FindForm(), mousePosition, newSize, ShouldOverrideSize());
        SaveFloatingState();

        OnFloated();
    }

    /// <summary>
    /// Does nothing unless the page is floating, though reset still clears the saved position and
    /// size. Redocked is raised before the page becomes visible, letting the tab control re-add and
    /// select it first.
    /// </summary>
    public void DockFloatingWindow(bool reset = false)
    {
        if (this.isFloating)
        {
            isFloating = false;

            this.floatingWindow.Hide();
            base.Controls.Add(control);

            OnRedocked();

            Visible = true;

            SaveFloatingState();
        }

        if (reset)
        {
            ResetFloatingWindowPosition();
        }
    }

    /// <summary>
    /// Same steps as docking, but raises Closed so the tab control reports PageClosed.
    /// </summary>
    public void CloseFloatingWindow()
    {
        if (this.isFloating)
        {
            isFloating = false;

            this.floatingWindow.Hide();
            base.Controls.Add(control);

            OnClosed();

            Visible = true;

            SaveFloatingState();
        }
    }

    protected virtual FloatingWindow CreateBasicFloatingWindow()
    {
        return FloatingWindow.Create(
            FindForm(),
            Text,
            42,
            42,
            command?.Callout
        );
    }

    /// <summary>
    /// RestoreFloatingState treats these zero values as unset, so the next restore keeps the
    /// window's own size and location and does not float it.
    /// </summary>
    private void ResetFloatingWindowPosition()
    {
        if (this.floatingWindow != null)
        {
            this.floatingWindow.Location = Point.Empty;
        }

        Instances.EnvironmentSettings.SetSetting(this.floatingStateSetting + "IsFloating", false);
        Instances.EnvironmentSettings.SetSetting(this.floatingStateSetting + "X", 0);
        Instances.EnvironmentSettings.SetSetting(this.floatingStateSetting + "Y", 0);
        Instances.EnvironmentSettings.SetSetting(this.floatingStateSetting + "Width", 0);
        Instances.EnvironmentSettings.SetSetting(this.floatingStateSetting + "Height", 0);
    }

    private Size FloatingWindowSize() => control.Size + new Size(0, TabHeight);

    private void command_Updated(object? sender, CommandEventArgs e)
    {
        Update(e.Command);
    }

    /// <summary>
    /// Docks with a reset any floating window that IsOnScreen reports as off-screen after the
    /// display layout changes.
    /// </summary>
    private void SystemEvents_DisplaySettingsChanged(object? sender, EventArgs e)
    {
        if (!this.isFloating)
        {
            return;
        }

        if (this.floatingWindow is not null && !this.floatingWindow.IsOnScreen())
        {
            DockFloatingWindow(true);
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            SystemEvents.DisplaySettingsChanged -= SystemEvents_DisplaySettingsChanged;

            if (command != null)
            {
                command.Updated -= command_Updated;
            }

            this.floatingWindow?.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// The owner check makes the restore run once: after the first call that finds a form, Owner is
    /// set and later updates skip it. The command's Visible drives the window only while floating,
    /// and its Enabled drives the control.
    /// </summary>
    private void Update(ICommand? updatingCommand)
    {
        if (updatingCommand is null)
        {
            return;
        }

        EnsureFloatingWindow();

        if (floatingWindow.Owner == null && FindForm() != null)
        {
            floatingWindow.Owner = FindForm();
            RestoreFloatingState();
        }

        if (this.isFloating)
        {
            floatingWindow.Visible = updatingCommand.Visible;
        }

        if (control != null)
        {
            control.Enabled = updatingCommand.Enabled;
        }
    }

    private void RestoreFloatingState()
    {
        EnsureFloatingWindow();

        var floatingState = new FloatingState
        {
            IsFloating = Instances.EnvironmentSettings.GetSetting(this.floatingStateSetting + "IsFloating", false)
        };
        // Positions are stored in screen coordinates and restored relative to the saved main form
        // position. Saved X 900 with MainFormX 100 gives an offset of 800, so with the form now at
        // X 300 the window goes to X 1100.
        floatingState.Location.X = Instances.EnvironmentSettings.GetSetting(this.floatingStateSetting + "X", 0) - Instances.EnvironmentSettings.GetSetting("MainFormX", 0);
        floatingState.Location.Y = Instances.EnvironmentSettings.GetSetting(this.floatingStateSetting + "Y", 0) - Instances.EnvironmentSettings.GetSetting("MainFormY", 0);
        floatingState.Size.Width = Instances.EnvironmentSettings.GetSetting(this.floatingStateSetting + "Width", 0);
        floatingState.Size.Height = Instances.EnvironmentSettings.GetSetting(this.floatingStateSetting + "Height", 0);

        // An empty size or location, as written by ResetFloatingWindowPosition, leaves the
        // window's current value in place.
        if (floatingState.Size != Size.Empty)
        {
            AdjustFloatingWindowSize(ref floatingState.Size);
            this.floatingWindow.Size = floatingState.Size;
        }

        if (floatingState.Location != Point.Empty)
        {
            var currentLocation = this.FindForm()?.Location ?? default;
            this.floatingWindow.Location = new Point(floatingState.Location.X + currentLocation.X, floatingState.Location.Y + currentLocation.Y);
        }

        // Re-floats without calling Float, then docks again with a reset if the restored window is
        // off-screen.
        if (!isFloating && floatingState.IsFloating)
        {
            control.Visible = true;
            isFloating = true;

            this.floatingWindow.Controls.Add(control);

            Visible = false;

            SaveFloatingState();

            this.command?.Update(null);

            OnFloated();

            if (!floatingWindow.IsOnScreen())
            {
                DockFloatingWindow(true);
            }
        }
    }

    private void AdjustFloatingWindowSize(ref Size newSize)
    {
        int currWidth, currHeight;

        // Only the AccessibilityCheckerTabState page is changed. It starts from the window's
        // current size if one is set, else the requested size, and raises each side to at least
        // 1200 by 688. So 800 by 500 becomes 1200 by 688, and 1300 by 600 becomes 1300 by 688.
        // Other pages keep newSize.
        if (this.floatingWindow!.IsSizeSet)
        {
            currWidth = this.floatingWindow.Size.Width;
            currHeight = this.floatingWindow.Size.Height;
        }
        else
        {
            currWidth = newSize.Width;
            currHeight = newSize.Height;
        }

        if (this.floatingStateSetting == "AccessibilityCheckerTabState")
        {
            newSize.Width = currWidth  < 1200 ? 1200 : currWidth;
            newSize.Height = currHeight < 688 ? 688 : currHeight;
        }
    }

    private bool ShouldOverrideSize()
    {
        if (this.floatingStateSetting == "AccessibilityCheckerTabState")
        {
            return true;
        }

        return false;
    }

    private void OnFloated()
    {
        if (Floated != null)
        {
            Floated(this);
        }
    }

    private void EnsureFloatingWindow()
    {
        if (this.floatingWindow == null)
        {
            this.floatingWindow = CreateBasicFloatingWindow();

            // Size and location changes are saved as they happen, so the stored state follows the
            // user's moves.
            this.floatingWindow.SizeChanged += (_, _) => SaveFloatingState();
            this.floatingWindow.LocationChanged += (_, _) => SaveFloatingState();

            this.floatingWindow.FormClosing += (_, args) =>
            {
                // A user close is cancelled and turned into a dock. Focus then goes back to the
                // page's form, or to the window's former owner when the page has no form.
                if (args.CloseReason == CloseReason.UserClosing)
                {
                    args.Cancel = true;

                    var previousParent = this.floatingWindow.Owner;
                    DockFloatingWindow();

                    var parent = FindForm() ?? previousParent;
                    parent.Activate();
                }
            };

            SetFloatingWindowCustomOptions();
        }
    }

    private void SetFloatingWindowCustomOptions()
    {
        // Only the AccessibilityCheckerTabState page gets a close button, and that button runs the
        // page's command.
        if (this.floatingStateSetting == "AccessibilityCheckerTabState")
        {
            this.floatingWindow.ShowCloseButton(() => command.Execute());
        }
    }

    private void OnRedocked()
    {
        if (Redocked != null)
        {
            Redocked(this);
        }
    }

    private void OnClosed()
    {
        Closed?.Invoke(this);
    }

    /// <summary>
    /// Writes the five keys RestoreFloatingState reads back; every caller reaches it only after
    /// EnsureFloatingWindow has created the window.
    /// </summary>
    private void SaveFloatingState()
    {
        Instances.EnvironmentSettings.SetSetting(this.floatingStateSetting + "IsFloating", this.isFloating);
        Instances.EnvironmentSettings.SetSetting(this.floatingStateSetting + "X", this.floatingWindow!.Location.X);
        Instances.EnvironmentSettings.SetSetting(this.floatingStateSetting + "Y", this.floatingWindow!.Location.Y);
        Instances.EnvironmentSettings.SetSetting(this.floatingStateSetting + "Width", this.floatingWindow!.Size.Width);
        Instances.EnvironmentSettings.SetSetting(this.floatingStateSetting + "Height", this.floatingWindow!.Size.Height);
    }
}
