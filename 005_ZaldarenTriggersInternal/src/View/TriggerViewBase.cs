/*
 * Hosts one shared set of five inline editors (combo box, URL control, text box, hot key, numeric
 * up-down) on a themed scrolling panel that derived trigger views build on. The constructor
 * creates each editor once, adds it to the panel's children and to editorControls, then hides them
 * all. Read-only properties, kept out of the designer, expose the editors and an editor factory
 * built around this view. Clicking the panel hides the editors, and toggling Enabled swaps the
 * theme background.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Triggers.Internal.View
{
    internal abstract class TriggerViewBase : MetroScrollBarPanel, ITriggersControlsProvider
    {
        private TriggersListComboBox comboBox;
        private TriggersListUrlControl urlControl;
        private TriggersListTextBox textBox;
        private TriggersListHotKey hotKey;
        private TriggersListNumericUpDown upDown;

        /// <summary>
        /// Lists every editor so HideControls can hide them together; protected so derived views
        /// can use it too.
        /// </summary>
        protected readonly List<Control> editorControls;

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int DisplayWidth => ClientSize.Width;

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TriggersListComboBox ComboBox => comboBox;

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TriggersListUrlControl UrlControl => urlControl;

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TriggersListTextBox TextBox => textBox;

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TriggersListHotKey HotKey => hotKey;

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TriggersListNumericUpDown UpDown => upDown;

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ITriggerEditorFactory EditorFactory { get; }

        protected TriggerViewBase()
        {
            // The factory receives this view before the editor fields below are assigned.
            EditorFactory = new TriggerEditorFactory(this);

            editorControls = new List<Control>();

            comboBox = new TriggersListComboBox();
            Controls.Add(comboBox);
            editorControls.Add(comboBox);

            urlControl = new TriggersListUrlControl();
            Controls.Add(urlControl);
            editorControls.Add(urlControl);

            textBox = new TriggersListTextBox();
            Controls.Add(textBox);
            editorControls.Add(textBox);

            hotKey = new TriggersListHotKey();
            Controls.Add(hotKey);
            editorControls.Add(hotKey);

            upDown = new TriggersListNumericUpDown { Increment = 0.25 };
            Controls.Add(upDown);
            editorControls.Add(upDown);

            // Every editor starts hidden.
            HideControls();

            BackColor = MetroTheme.ColorTable.WindowColor;
        }

        public void HideControls()
        {
            foreach (var eachControl in editorControls) eachControl.Hide();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // Editors are released only on an explicit Dispose, not from a finalizer.
            if (!disposing) return;

            // Clearing the fields makes the matching properties return null afterwards.
            comboBox?.Dispose(); comboBox = null;
            urlControl?.Dispose(); urlControl = null;
            textBox?.Dispose(); textBox = null;
            hotKey?.Dispose(); hotKey = null;
            upDown?.Dispose(); upDown = null;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // A click on the panel itself closes any open editor.
            HideControls();
        }

        protected override void OnEnabledChanged(System.EventArgs e)
        {
            base.OnEnabledChanged(e);

            BackColor = Enabled ? MetroTheme.ColorTable.WindowColor : MetroTheme.ColorTable.ControlDisabledBackColor;
        }

        /// <summary>
        /// Empty by default; derived views can override it to react.
        /// </summary>
        protected virtual void OnDebugRenderingSettingsChanged() { }
    }
}
