/*
 * Question editor whose answer is a keyboard shortcut rather than a list of choices. The
 * interaction constructor hides the choice grid and the add and delete buttons, then places a
 * hot-key box and an explanatory label under the choices label. Each key change is written
 * straight to InteractionData.ShortcutKeys, and UpdateControls copies the stored value back into
 * the box. Validation passes only when a key is set. The hot key and label are created in code and
 * disposed with the control.
 */
namespace ElbeLia.Forms.FormView.QuestionControls
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    using Zaldaren.Windows.Forms;

    using Design;

    using Properties;
    using Resources = ElbeLia.Properties.Resources;

    using Shapes;


    public class ShortcutKeyQuestionControl : FreeFormQuestionControlBase
    {
        #region Fields

        /// <summary>
        /// Created only by the interaction constructor.
        /// </summary>
        private readonly HotKey hotkey;
        private readonly LabelEx label;
        
        private IContainer components;

        #endregion

        #region Properties

        public override string DisplayName
        {
            get
            {
                return Resources.ShortcutKeys;
            }
        }

        protected override string ValidationChoiceCountMessage
        {
            get
            {
                return Resources.QuestionMustHaveShortcut;
            }
        }

        #endregion

        #region Methods
        #region Public

        /// <summary>
        /// Parameterless constructor leaves hotkey and label null, so OnLoad would fail on an
        /// instance made this way.
        /// </summary>
        public ShortcutKeyQuestionControl()
        {
            InitializeComponent();
        }

        public ShortcutKeyQuestionControl(IInteractionBaseShape interaction)
            : base(interaction)
        {
            InitializeComponent();

            ChoicesGridList.Hide();
            buttonAdd.Hide();
            buttonDelete.Hide();
            labelChoices.Text = Resources.PressKeyOrCombination;

            // The box sits 8 pixels below the choices label, and the label sits 8 pixels below the
            // box at the panel's full width.
            hotkey = new HotKey();
            PanelMain.Controls.Add(hotkey);
            hotkey.Top = labelChoices.Bottom + 8;
            hotkey.Left = labelChoices.Left;
            hotkey.AllowSystemKeys = true;
            // No key or modifier combination is rejected, and system keys are allowed too.
            hotkey.InvalidKeys = HotKeyInvalidKeys.None;
            hotkey.Modifiers = HotKeyModifiers.None;
            hotkey.Name = "hotKey";
            hotkey.Size = new System.Drawing.Size(121, 21);
            hotkey.TabIndex = 10;
            // Both events write the same keys, so whichever one the box raises keeps
            // InteractionData current.
            hotkey.HotKeyChanged += HotKeyHotKeyChanged;
            hotkey.TextChanged += hotkey_TextChanged;

            label = new LabelEx();
            label.Top = hotkey.Bottom + 8;
            label.Width = PanelMain.Width;
            label.Left = labelChoices.Left;
            label.Text = Resources.InteractionSubmittedOnKey;
            PanelMain.Controls.Add(label);
        }
        #endregion
        
        #region Protected

        /// <summary>
        /// Focuses the hot-key box so the author can press a shortcut at once.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            hotkey.Focus();
        }

        /// <summary>
        /// Keys.None means no shortcut is recorded, which fails validation with the
        /// ValidationChoiceCountMessage text.
        /// </summary>
        protected override bool ValidateChoiceCount()
        {
            return InteractionData.ShortcutKeys != Keys.None;
        }

        protected override bool ValidateCorrectChoice()
        {
            return true;
        }

        private void HotKeyHotKeyChanged(object sender, EventArgs e)
        {
            InteractionData.ShortcutKeys = hotkey.Keys;
        }

        /// <summary>
        /// After the base refresh, the stored shortcut is shown in the box, including after a
        /// history change.
        /// </summary>
        public override void UpdateControls(bool historyChange)
        {
            base.UpdateControls(historyChange);
            hotkey.Keys = InteractionData.ShortcutKeys;
        }

        private void hotkey_TextChanged(object sender, EventArgs e)
        {
            InteractionData.ShortcutKeys = hotkey.Keys;
        }

        /// <summary>
        /// The null checks cover instances built by the parameterless constructor.
        /// </summary>
        private void DisposeControl()
        {
            if (hotkey != null)
            {
                hotkey.Dispose();
            }

            if (label != null)
            {
                label.Dispose();
            }
        }

        /// <summary>
        /// Designer components are disposed first, then the controls created in code, then the
        /// base.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            if (disposing)
            {
                DisposeControl();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Private

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ShortcutKeyQuestionControl));
            panelBelowMain.SuspendLayout();
            SuspendLayout();
            // 
            // buttonAdd
            // 
            resources.ApplyResources(buttonAdd, "buttonAdd");
            // 
            // buttonDelete
            // 
            resources.ApplyResources(buttonDelete, "buttonDelete");
            // 
            // ShortcutKeyQuestionControl
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Name = "ShortcutKeyQuestionControl";
            panelBelowMain.ResumeLayout(false);
            ResumeLayout(false);

        }

        #endregion

        #endregion
    }
}
