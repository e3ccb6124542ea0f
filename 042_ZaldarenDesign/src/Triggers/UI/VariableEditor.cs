/*
 * Dialog for creating or editing a variable: it shows a name box, a type picker and one value
 * editor that matches the type, either a boolean combo, a string box, a single number spinner or a
 * min/max pair for random numbers. The Variable setter fills the controls from an existing
 * variable, or sets defaults for a new one. Type and numeric-mode changes pass through the
 * variabledatatype and random fields into UpdateControls, which swaps the visible editor. Callers
 * read results back through VariableName, VariableValue, VariableDataType, Random, RandomMin and
 * RandomMax. Closing with OK is cancelled until the name passes validation.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Windows.Forms;
using Zaldaren.Design.Triggers.UI;
namespace Zaldaren.Design.Triggers.UI
{
    public sealed partial class VariableEditor : BaseDialogForm
    {
        /// <summary>
        /// With a null context, default names fall back to the formatted resource with number 1.
        /// </summary>
        public VariableEditor() : this(null) { }
        internal bool loading = false;
        /// <summary>
        /// Starts as String, which is the type a new variable gets in the Variable setter.
        /// </summary>
        private Enums.VariableDataType variabledatatype = Enums.VariableDataType.String;
        /// <summary>
        /// May be null. The name defaults then use the resource fallback, and it is passed as is to
        /// the name validator.
        /// </summary>
        private readonly IVariables variablesContext;
        public VariableEditor(IVariables variablesContext)
        {
            this.variablesContext = variablesContext;
            // InitializeComponent creates the controls, so it has to run before LoadVariableTypes
            // and the range changes below.
            InitializeComponent();

            LoadVariableTypes();
           
            textBoxName.SelectAll();
            textBoxName.Focus();            
            // Widens the designer's 0 to 10000 range so a plain number can take any double value.
            this.spinButtonEx.Maximum = double.MaxValue;
            this.spinButtonEx.Minimum = double.MinValue;

            // The random bounds keep the designer minimum of 0 and can reach int.MaxValue, which
            // keeps the int casts in RandomMin and RandomMax in range.
            this.spinRandomMax.Maximum = int.MaxValue;            
            this.spinRandomMin.Maximum = int.MaxValue;

            // Hooked here, after LoadVariableTypes, so filling the numeric mode combo cannot raise
            // it during construction.
            this.comboBoxNumericType.SelectedIndexChanged += ComboBoxNumericType_SelectedIndexChanged;
        }

        private bool lockVariableType = false;
        public bool LockVariableType
        {
            get { return lockVariableType; }
            set
            {
                // Disabling the type combo does not restore the displayed type, so the current
                // type and random mode are selected again.
                lockVariableType = value;
                this.comboBoxVarTypes.Enabled = !value;
                SetSelectedVariableType(VariableDataType, random);
            }
        }

        internal IVariable originalvar;
        public IVariable Variable
        {
            set
            {
                // The flag is raised while the controls are filled, and the finally block lowers
                // it even if a step throws.
                this.loading = true;
                try
                {
                    if (value != null)
                    {
                        this.originalvar = value;
                        // Name and value editing follow the variable's own CanRename and CanEdit
                        // rules, while the type can never be changed for an existing variable.
                        textBoxName.Enabled = value.CanRename();
                        VariableName = value.Name;
                        // The type is selected before any value is written. If this selection
                        // raises comboBoxVarTypes_SelectedIndexChanged, UpdateControls clears the
                        // string text and resets the boolean combo, which would wipe values
                        // written earlier.
                        SetSelectedVariableType(value.VariableDataType, value.IsRandom);
                        comboBoxVarTypes.Enabled = false;
                        this.variabledatatype = value.VariableDataType;
                        this.random = value.IsRandom;
                        textBoxStringValue.Text = value.Value;

                        var valueCanEdit = value.CanEdit();
                        // The numeric mode combo and the value controls follow the variable's
                        // edit rights.
                        this.comboBoxNumericType.Enabled = valueCanEdit;
                        this.spinButtonEx.Enabled = valueCanEdit;
                        this.spinRandomMin.Enabled = valueCanEdit;
                        this.spinRandomMax.Enabled = valueCanEdit;
                        this.textBoxStringValue.Enabled = valueCanEdit;
                        this.comboBoxBooleanValue.Enabled = valueCanEdit;

                        if (variabledatatype == Enums.VariableDataType.Number)
                        {
                            if(random)
                            {
                                spinRandomMin.Value = value.RandomMin;
                                spinRandomMax.Value = value.RandomMax;
                            }
                            else
                            {
                                // A value that does not parse leaves dval at 0, so "abc" shows 0
                                // while "3.5" shows 3.5. Parsing uses the current culture.
                                double.TryParse(value.Value, out double dval);
                                spinButtonEx.Value = dval;
                            }
                        }

                        if (variabledatatype == Enums.VariableDataType.Boolean)
                        {
                            comboBoxBooleanValue.SelectedEnum = (Boolean)BooleanInfo.GetBoolean(value.Value);
                        }
                    }
                    else
                    {
                        // With no variable, the dialog sets up a new String variable with an
                        // editable name and type and a default name from the context.
                        this.textBoxName.Enabled = true;
                        this.comboBoxVarTypes.DropDownStyle = ComboBoxStyle.DropDownList;
                        SetSelectedVariableType(Enums.VariableDataType.String, isRandom: false);
                        this.comboBoxVarTypes.Enabled = true;
                        this.textBoxName.Text = variablesContext != null ? variablesContext.NextDefaultVarname : string.Format(Properties.Resources.DefaultVariableNameX, 1);
                        spinButtonEx.Value = 0;
                    }
                }
                finally
                {
                    this.loading = false;
                }
            }
        }

        public string VariableName
        {
            get { return textBoxName.Text; }
            set
            {
                // An empty name is replaced by the next default name, so this setter never leaves
                // the box blank.
                if (value.Length == 0)
                    value = variablesContext?.NextDefaultVarname ?? string.Format(Properties.Resources.DefaultVariableNameX, 1);
                textBoxName.Text = value;
            }
        }

        public string VariableValue
        {
            get 
            {
                switch (variabledatatype)
                {
                    case Enums.VariableDataType.Boolean:
                        // With no boolean selection, the value saves as False.
                        return comboBoxBooleanValue.SelectedEnum == null ? 
                            BooleanInfo.GetSaveAsString(Boolean.False) : 
                            BooleanInfo.GetSaveAsString((Boolean)comboBoxBooleanValue.SelectedEnum);
                    case Enums.VariableDataType.String:
                        return textBoxStringValue.Text;
                    case Enums.VariableDataType.Number:
                        // Only the single-value spinner is read here. A random number's range
                        // comes from RandomMin and RandomMax instead.
                        return spinButtonEx.AsFormattedString;
                    default: return textBoxStringValue.Text;
                }
            }            
        }

        private bool random = false;

        /// <summary>
        /// True only for Number variables, so a random mode left over from an earlier Number choice
        /// has no effect once the type is String or Boolean.
        /// </summary>
        public bool Random => variabledatatype == Enums.VariableDataType.Number && random;

        /// <summary>
        /// A truncating cast. The spinners use no decimal places and a range of 0 to int.MaxValue.
        /// </summary>
        public int RandomMin => (int)spinRandomMin.Value;

        public int RandomMax => (int)spinRandomMax.Value;

        public Enums.VariableDataType VariableDataType
        {
            get { return variabledatatype; }
            set
            {
                variabledatatype = value;
                UpdateControls();
            }
        }

        /// <summary>
        /// Shows exactly one value editor for the current type and mode, and resets values:
        /// choosing Boolean selects False and choosing String empties the text. A type outside
        /// these three leaves the controls as they are.
        /// </summary>
        void UpdateControls()
        {
            if (variabledatatype == Enums.VariableDataType.Boolean)
            {
                textBoxStringValue.Visible = false;
                spinButtonEx.Visible = false;
                comboBoxBooleanValue.Visible = true;
                panelBetween.Visible = false;
                comboBoxNumericType.Visible = false;
                comboBoxBooleanValue.Items.Clear();
                comboBoxBooleanValue.LoadEnum(typeof(Boolean));
                comboBoxBooleanValue.SelectedEnum = Boolean.False;
            }

            if (variabledatatype == Enums.VariableDataType.String)
            {
                spinButtonEx.Visible = false;
                comboBoxBooleanValue.Visible = false;
                panelBetween.Visible = false;
                textBoxStringValue.Visible = true;
                comboBoxNumericType.Visible = false;
                textBoxStringValue.Text = string.Empty;
                // Moved into the boolean combo's slot so each editor appears in the same place.
                textBoxStringValue.Location = comboBoxBooleanValue.Location;
            }

            if (variabledatatype == Enums.VariableDataType.Number)
            {
                if (random)
                {
                    textBoxStringValue.Visible = false;
                    comboBoxBooleanValue.Visible = false;
                    spinButtonEx.Visible = false;
                    // Aligned with the boolean combo's slot, like the string box.
                    panelBetween.Top = comboBoxBooleanValue.Top;
                    panelBetween.Visible = true;
                }
                else
                {
                    textBoxStringValue.Visible = false;
                    comboBoxBooleanValue.Visible = false;
                    panelBetween.Visible = false;
                    spinButtonEx.Visible = true;
                }
                comboBoxNumericType.Visible = true;
            }
        }

        void LoadVariableTypes()
        {
            comboBoxVarTypes.LoadEnum(typeof(Enums.VariableDataType));
            comboBoxNumericType.LoadEnum(typeof(NumericVariableInitialization));
        }

        void SetSelectedVariableType(Enums.VariableDataType variableDataType, bool isRandom)
        {
            comboBoxVarTypes.SelectedEnum = variableDataType;
            // The numeric mode is set for every type, so it is already right if the user later
            // switches to Number.
            comboBoxNumericType.SelectedEnum = (NumericVariableInitialization)(isRandom ? NumericVariableInitialization.Random : NumericVariableInitialization.Value);
            comboBoxNumericType.Visible = variableDataType == Enums.VariableDataType.Number;
            panelBetween.Visible = variableDataType == Enums.VariableDataType.Number && isRandom;
        }

        private void comboBoxVarTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A cleared selection gives an index of -1 and no type to apply.
            if (comboBoxVarTypes.SelectedIndex < 0)
                return;
            VariableDataType = ((Enums.VariableDataType)comboBoxVarTypes.SelectedEnum);
        }
        private void ComboBoxNumericType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Refreshing the controls swaps the single spinner and the min/max panel as the mode
            // changes.
            random = ((NumericVariableInitialization)comboBoxNumericType.SelectedEnum) == NumericVariableInitialization.Random;
            UpdateControls();
        }

        private void VariableEditor_Closing(object sender, CancelEventArgs e)
        {            
            // Only an OK close is checked. Any other result closes without validation.
            if (DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                var validator = Instances.VariableValidator;
                // originalvar is null for a new variable and holds the edited variable otherwise.
                var result = validator.ValidateName(VariableName, originalvar, variablesContext);

                if (result == VariableValidationResult.Valid)
                {
                    e.Cancel = false;
                    return;
                }

                var validationError = validator.GetErrorMessageForInvalidVariableName(result, VariableName);
                MessageBoxEx.ShowWarning(validationError);
                // Keeps the dialog open after the warning so the user can correct the name.
                e.Cancel = true;
            }
        }

        private static void TextBoxName_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Allow control characters like Backspace and Delete.
            if (char.IsControl(e.KeyChar) && e.KeyChar != 'S')
            {
                e.Handled = false;
                return;
            }
            // Allow control characters like Backspace and Delete.
            if (char.IsControl(e.KeyChar) && e.KeyChar != 'W')
            {
                e.Handled = false;
                return;
            }

            // Any non-control character the validator rejects is swallowed, so it never reaches
            // the text box.
            var validator = Instances.VariableValidator;
            if (!validator.IsValidVariableNameChar(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        private static void TextBoxStringValue_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Halves of a surrogate pair are blocked, so characters outside the Basic Multilingual
            // Plane cannot be typed into the value.
            if (char.IsSurrogate(e.KeyChar))
            {
                e.Handled = true;
            }
        }
    }
}
