/*
 * A dialog that asks for a shape state name, either to add a new state or to rename an existing
 * one. The static Show method builds the form and picks add or rename mode by whether a state was
 * passed. It then fills the name combo box with built-in, drag-and-drop and existing state names,
 * and on OK it returns the converted stored name through its ref parameter. The OK button has no
 * dialog result of its own, so the form closes with OK only after okButton_Click passes
 * validation. Meanwhile the KeyPress handler blocks characters that are invalid in file names.
 */
using Zaldaren.Design.UI.SlideLayers;

namespace Zaldaren.Design.UI
{
    using Characters;
    using static ThreeSixty.Facade.Factory;
    using ThreeSixty.Model;
    using Windows.Forms;
    using static Windows.Forms.Instances;
    using Windows.Forms.Metro;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;
    using Globalization;
    using System.Drawing;

    public sealed class AddShapeStateForm : BaseDialogForm
    {
        private IContainer components;
        private MetroLabel labelName;
        private System.Windows.Forms.ToolTip toolTip;
        private MetroComboBox comboBoxName;

        protected override InProductContentId? InProductContentId => Zaldaren.InProductContentId.Added360StateBuiltin;

        public AddShapeStateForm()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Returns true and overwrites name only when the user confirms. In add mode the incoming
        /// name is ignored and the box starts with a unique suggestion from shapeStates, and the
        /// using block disposes the form on every path.
        /// </summary>
        public static bool Show(IShapeStates shapeStates, IShapeState shapeState, ref string name)
        {
            using (AddShapeStateForm form = new AddShapeStateForm())
            {
                form.shapestates = shapeStates;
                form.shapestate = shapeState;

                if (shapeState == null)
                {
                    form.Text = Properties.Resources.Add;
                    form.okButton.Text = Properties.Resources.AndAdd;
                    form.comboBoxName.Text = shapeStates.GetUniqueName();
                }
                else
                {
                    form.renameMode = true;
                    form.Text = Properties.Resources.Rename;
                    form.okButton.Text = Properties.Resources.AndRename;
                    form.comboBoxName.Text = name;
                }

                form.LoadItems();

                if (form.ShowDialog() == DialogResult.OK)
                {
                    // The box holds the local name; the caller receives the name that
                    // CreateFromLocalName produces from the trimmed text.
                    name = ShapeStateNameTranslator.CreateFromLocalName(form.comboBoxName.Text.Trim()).Name;
                    return true;
                }
            }
            return false;
        }

        private IShapeStates shapestates;
        private IShapeState shapestate;
        /// <summary>
        /// True when an existing state is being renamed, which turns on the built-in rename warning
        /// in okButton_Click.
        /// </summary>
        private bool renameMode;
        private int bindex = -1;
        private int cindex = -1;
        private int dindex = -1;

        /// <summary>
        /// These are the characters forbidden in file names on this platform, and the KeyPress
        /// handler rejects them while the user types.
        /// </summary>
        private readonly List<char> invalidchars = new List<char>(Path.GetInvalidFileNameChars());

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AddShapeStateForm));
            this.labelName = new MetroLabel();
            this.comboBoxName = new MetroComboBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.bottomPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // bottomPanel
            // 
            resources.ApplyResources(this.bottomPanel, "bottomPanel");
            this.toolTip.SetToolTip(this.bottomPanel, resources.GetString("bottomPanel.ToolTip"));
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.toolTip.SetToolTip(this.cancelButton, resources.GetString("cancelButton.ToolTip"));
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.DialogResult = DialogResult.None;
            this.toolTip.SetToolTip(this.okButton, resources.GetString("okButton.ToolTip"));
            this.okButton.Click += new EventHandler(this.okButton_Click);
            // 
            // learnMoreLabel
            // 
            resources.ApplyResources(this.learnMoreLabel, "learnMoreLabel");
            this.toolTip.SetToolTip(this.learnMoreLabel, resources.GetString("learnMoreLabel.ToolTip"));
            // 
            // labelName
            // 
            resources.ApplyResources(this.labelName, "labelName");
            this.labelName.Name = "labelName";
            this.toolTip.SetToolTip(this.labelName, resources.GetString("labelName.ToolTip"));
            // 
            // comboBoxName
            // 
            resources.ApplyResources(this.comboBoxName, "comboBoxName");
            this.comboBoxName.AutoCompleteMode = AutoCompleteMode.Append;
            this.comboBoxName.AutoCompleteSource = AutoCompleteSource.ListItems;
            this.comboBoxName.Name = "comboBoxName";
            this.toolTip.SetToolTip(this.comboBoxName, resources.GetString("comboBoxName.ToolTip"));
            this.comboBoxName.KeyPress += new KeyPressEventHandler(this.textBoxName_KeyPress);
            // 
            // AddOrDuplicateShapeStateForm
            // 
            resources.ApplyResources(this, "$this");
            this.CausesValidation = false;
            this.Controls.Add(this.comboBoxName);
            this.Controls.Add(this.labelName);
            this.Name = "AddOrDuplicateShapeStateForm";
            this.toolTip.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.Controls.SetChildIndex(this.labelName, 0);
            this.Controls.SetChildIndex(this.comboBoxName, 0);
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            this.bottomPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Focus moves to the name box once the dialog is visible, so the suggested or current name
        /// can be edited at once.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            this.comboBoxName.Focus();
        }

        /// <summary>
        /// Validation runs in this order: empty name, name already in use, then the built-in rename
        /// warning. Any failure sets DialogResult to None, which keeps the dialog open.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            string newname = this.comboBoxName.Text.Trim();
            if (string.IsNullOrEmpty(newname))
            {
                MessageBoxEx.ShowWarning(Properties.Resources.NoEmptyName);
                this.DialogResult = DialogResult.None;
            }
            else if (this.IsUnique(newname) == false)
            {
                MessageBoxEx.ShowWarning(Properties.Resources.NameInUse);
                this.DialogResult = DialogResult.None;
            }
            else
            {
                List<string> builtInAndDragDropStates = this.shapestates.BuiltInStates();
                builtInAndDragDropStates.AddRange(this.shapestates.DragDropStates());

                // The warning appears only when renaming a built-in or drag-and-drop state to a
                // name outside those lists, and only while the setting allows it. For example, if
                // Hover and Down are listed, Hover to Glow warns but Hover to Down does not. Both
                // checks ignore case under the current culture.
                if (renameMode &&
                    builtInAndDragDropStates.Contains(this.shapestate.Name, StringComparer.CurrentCultureIgnoreCase) &&
                    builtInAndDragDropStates.Contains(newname, StringComparer.CurrentCultureIgnoreCase) == false &&
                    Zaldaren.Windows.Forms.Instances.EnvironmentSettings.WarnRenameBuiltInShapeState)
                {
                    bool dontAskAgain = false;
                    DialogResult result = MessageBoxEx.ShowWarning(
                        Properties.Resources.RenameBuiltInStateWarning,
                        MessageBoxButtons.YesNo,
                        ref dontAskAgain,
                        Zaldaren.Resources.Properties.Resources.DontAskAgain);
                    // Ticking don't ask again stores false, so later renames skip the warning. The
                    // setting is saved even when the user answers No.
                    Zaldaren.Windows.Forms.Instances.EnvironmentSettings.WarnRenameBuiltInShapeState = !dontAskAgain;
                    if (result != DialogResult.Yes)
                    {
                        this.comboBoxName.Focus();
                        this.DialogResult = DialogResult.None;
                        return;
                    }
                }

                this.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// ShapeStateComboBoxItems adds the grouped built-in and drag-and-drop names and the
        /// existing states' local names through the two callbacks. BeginUpdate and EndUpdate hold
        /// back redrawing until all items are in.
        /// </summary>
        private void LoadItems()
        {
            this.comboBoxName.BeginUpdate();
            try
            {
                new ShapeStateComboBoxItems(
                    ShapeStateComboBoxItems.CreateExistingStates(this.comboBoxName),
                    new Dictionary<string, IEnumerable<string>>
                    {
                        {
                            Properties.Resources.BuiltIn,
                            new List<string> { "Normal", "Hover", "Down", "Visited", "Selected", "Disabled" }
                        },
                        {
                            Properties.Resources.DragDropMenuCommandText,
                            new List<string> { "Drag Over", "Drop Correct", "Drop Incorrect" }
                        }
                    },
                    this.shapestates.Select(
                        shapeState => ShapeStateNameTranslator.GetLocalName(
                            shapeState.Name,
                            CharacterFactory.IllustratedCharacterFactory)),
                    metroComboBoxItem => this.comboBoxName.Items.Add(metroComboBoxItem),
                    (headerDescription, metroComboBoxItem) => this.comboBoxName.Add(headerDescription, metroComboBoxItem),
                    this.shapestates.Shape as ICharacterShape,
                    CharacterFactory,
                    new CharacterShapeFactory(),
                    new ComboBoxItemFactory())
                .CreateTarget();
            }
            finally
            {
                this.comboBoxName.EndUpdate();
            }

            // The list is sized for every item plus headroom, and the drop-down height covers all
            // rows plus one extra ItemHeight + 4 and the top and bottom 3D borders. For example, 9
            // items of height 15 give 135 + 19 pixels plus twice the border height.
            this.comboBoxName.MaxDropDownItems = this.comboBoxName.Items.Count + 4;

            int height =
                (this.comboBoxName.Items.Count * this.comboBoxName.ItemHeight) +
                (this.comboBoxName.ItemHeight + 4);

            if (this.bindex > 0)
            {
                height += this.comboBoxName.ItemHeight + 4;
            }
            if (this.cindex > 0)
            {
                height += this.comboBoxName.ItemHeight + 4;
            }
            if (this.dindex > 0)
            {
                height += this.comboBoxName.ItemHeight + 4;
            }

            height += SystemInformation.Border3DSize.Height * 2;

            this.comboBoxName.DropDownHeight = height;
        }

        private bool IsUnique(string s)
        {
            // Don't warn about "renaming" shape state, if new name is the same as old name
            ShapeStateName ssn = ShapeStateNameTranslator.CreateFromLocalName(s);
            // Apart from keeping the current name, uniqueness is checked on the converted stored
            // name rather than on the typed text.
            if (this.shapestate != null && ssn.IsState(this.shapestate.Name))
            {
                return true;
            }

            return this.shapestates.IsUniqueName(ssn.Name);
        }

        private void textBoxName_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Control keys such as Backspace pass through. An invalid character is swallowed by
            // replacing it with '\0', and a tooltip listing the forbidden characters appears below
            // the box, with an x offset of minus the box's Left that aligns it with the parent's
            // left edge. Any other key hides the tooltip.
            if (!char.IsControl(e.KeyChar) && this.invalidchars.Contains(e.KeyChar))
            {
                e.KeyChar = '\0';
                StringBuilder sb = new StringBuilder();
                sb.AppendLine(Properties.Resources.StateNameInvalidChars);
                sb.Append('\t');
                sb.Append(@"\ / : * ? "" < > |");
                string message = sb.ToString();
                Point location =
                    new Point(
                        -this.comboBoxName.Left,
                        this.comboBoxName.Height);
                this.toolTip.IsBalloon = false;
                this.toolTip.Show(message, this.comboBoxName, location, this.toolTip.AutoPopDelay);
                this.toolTip.Show(message, this.comboBoxName, location, this.toolTip.AutoPopDelay);
            }
            else
            {
                this.toolTip.Hide(this.comboBoxName);
            }
        }
    }
}
