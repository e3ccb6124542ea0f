/*
 * Defines the shared editing controls: a combo box, URL, text, hot key and numeric up-down
 * control. It also exposes the display width, an editor factory and a call that hides the
 * controls.
 */
namespace Zaldaren.Triggers.Internal.View
{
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
}
