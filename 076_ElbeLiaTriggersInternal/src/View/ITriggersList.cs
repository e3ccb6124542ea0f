/*
 * Describes the host that supplies reusable in-place editing controls to the trigger list: a combo
 * box, URL control, text box, hot-key control and numeric up-down, plus an editor factory, a
 * display width and a way to hide the controls. ITriggersList adds a right-click notification on
 * top of that provider. NavigationDirection names the ways of moving between editable fields.
 */
using System.Drawing;
using System.Drawing.Design;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Security.Permissions;
using System.Windows.Forms;
using ElbeLia.Triggers.Internal.ViewModel;
using Zaldaren.Wpf;
using ICSharpCode.AvalonEdit;
using SystemColors = System.Drawing.SystemColors;
using NavigationDirection = ElbeLia.Triggers.Internal.View.NavigationDirection;

namespace ElbeLia.Triggers.Internal.View
{
    internal interface ITriggersList : ITriggersControlsProvider
    {
        void NotifyRightClick();
    }

    /// <summary>
    /// Defines controls that can perform custom painting and editing within a <see cref="ControlWithUnderlyingTriggerData"/>.
    /// </summary>
    internal interface ITriggersControlsProvider
    {
        int DisplayWidth { get; }

        TriggersListComboBox ComboBox { get; }

        TriggersListUrlControl UrlControl { get; }

        TriggersListTextBox TextBox { get; }

        TriggersListHotKey HotKey { get; }

        TriggersListNumericUpDown UpDown { get; }

        ITriggerEditorFactory EditorFactory { get; }

        void HideControls();
    }

    /// <summary>
    /// The directions when navigating between editable fields.
    /// </summary>
    internal enum NavigationDirection
    {
        None,
        Backwards,
        Forwards
    }
}
