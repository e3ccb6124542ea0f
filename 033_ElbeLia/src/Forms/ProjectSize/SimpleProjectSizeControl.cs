/*
 * Edits a story's pixel size through width and height spinners, a preset combo box, an
 * aspect-ratio lock, a scale-to-fit option and a button that stores the size as the workspace
 * default. Setting Story copies its size into the spinners, locks the ratio to that size and
 * selects the matching preset. Each spinner handler, when the lock is on, recomputes the other
 * side from the stored reduced ratio, then resyncs the preset, the default button, the lock
 * caption and validity. The four bool fields stop the spinners and the combo box from feeding back
 * into each other. Validate accepts 100 to 2047 on each side and raises IsValidChanged only when
 * the result flips.
 */
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Enums;
using Zaldaren.Resources;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.ProjectSize;
using Zaldaren.Wpf;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EventArgs = System.EventArgs;

namespace ElbeLia.Forms.ProjectSize
{
    [ToolboxItem(false)]
    public sealed class SimpleProjectSizeControl : BaseUserControl
    {
		#region Fields

		private Story story;
		/// <summary>
		/// While true, the spinner handlers skip ratio propagation and preset sync but still
		/// refresh the default button, the lock caption and validity.
		/// </summary>
		private bool updatingDefault;
		/// <summary>
		/// Set while the width handler writes the height, so the height handler it triggers does
		/// not write the width back; heightChanging does the same in the other direction.
		/// </summary>
		private bool widthChanging;
		private bool heightChanging;
		/// <summary>
		/// Set while code changes the combo selection, so SelectedIndexChanged does not overwrite
		/// the spinners with the preset's size.
		/// </summary>
		private bool disableSelectedIndexChangedSideEffects;

		#endregion Fields

		/// <summary>
		/// Carries the new validity; raised only by Validate, and only when the value changes.
		/// </summary>
		public event EventHandler<EventArgs<bool>> IsValidChanged;

		#region Public Properties

		public bool ScaleToFit => checkboxScale.Checked;

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Story Story
		{
			get => story;

			set
			{
				story = value;
				// value must not be null, since its Size is read at once; the StorySize setter
				// also relocks the ratio to this size.
				StorySize = story.Size;
				// Called here because updatingDefault stopped the spinner handlers from syncing
				// the preset during the assignment.
				UpdateComboBoxExSizePresets(StorySize.Width, StorySize.Height);
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Size StorySize
		{
			// Spinner values are doubles; they are turned into floats and rounded to whole pixels.
			get => Size.Round(new SizeF(Convert.ToSingle(spinButtonWidth.Value), Convert.ToSingle(spinButtonHeight.Value)));

			set
			{
				// Suppresses the lock so that the old ratio does not rewrite one side while both
				// sides are being set.
				updatingDefault = true;
				spinButtonHeight.Value = value.Height;
				spinButtonWidth.Value = value.Width;
				checkBoxLock.Checked = true;   // This is done so that the UI reflects the current project's aspect ratio.
				// Needed when the box was already checked, because then setting Checked raises no
				// CheckedChanged to recompute the ratio.
				SetLockedAspectRatio();
				updatingDefault = false;
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		private (int Width, int Height) LockedRatio { get; set; }

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		private float LockedRatioAsFloat => (float)LockedRatio.Height / LockedRatio.Width;

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		private bool IsValid { get; set; }

		/// <summary>
		/// Compares the truncated spinner values with the workspace default size.
		/// </summary>
		private bool IsCurrentSizeDefault => (int)spinButtonHeight.Value == Workspace.DefaultProjectSize.Height
											&& (int)spinButtonWidth.Value == Workspace.DefaultProjectSize.Width;

		/// <summary>
		/// Matches by the selected item's text against the Custom resource string, not by enum
		/// value.
		/// </summary>
		private bool IsCustomSelected => comboBoxExSizePresets?.SelectedItem?.ToString() == Resources.Custom;

		#endregion Public Properties




		#region Constructors and Destructors

		public SimpleProjectSizeControl()
        {
            InitializeComponent();

            #region Hook events

            // Hooked after InitializeComponent, so the designer's initial Value assignments do not
            // run these handlers.
            spinButtonHeight.ValueChanged += SpinButtonHeight_ValueChanged;
            spinButtonWidth.ValueChanged += SpinButtonWidth_ValueChanged;
            #endregion

            comboBoxExSizePresets.LoadEnum(typeof(DefaultProjectSize));
			// Starts true, so the first failing Validate raises IsValidChanged with false.
			IsValid = true;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		#endregion Constructors and Destructors

		#region Public Methods and Operators

		/// <summary>
		/// For example, when the width goes from 150 to 50 the event fires with false, further
		/// invalid edits fire nothing, and returning to 150 fires true.
		/// </summary>
		public bool Validate()
		{
			bool previousIsValid = IsValid;
			bool isvalid = ValidateSpinBoxes();

			if (isvalid != previousIsValid)
			{
				IsValid = isvalid;
				NotifyIsValidChanged();
			}

			return isvalid;
		}
		#endregion Public Methods and Operators


		#region Event Handlers

		/// <summary>
		/// With the ratio (16, 9), typing 1280 sets the height to round(1280 × 0.5625) = 720. The
		/// height handler this triggers sees widthChanging and leaves the width alone.
		/// </summary>
		private void SpinButtonWidth_ValueChanged(object sender, EventArgs e)
        {
            if (!updatingDefault)
            {
                if (checkBoxLock.Checked && !heightChanging)
                {
                    widthChanging = true;

                    // The try/finally clears the flag even if the assignment throws, so later
                    // edits are still propagated.
                    try
                    {
                        spinButtonHeight.Value = Math.Round(spinButtonWidth.ValueAsFloat * LockedRatioAsFloat);
                    }
                    finally
                    {
                        widthChanging = false;
                    }
                }

                UpdateComboBoxExSizePresets(spinButtonWidth.ValueAsFloat, spinButtonHeight.ValueAsFloat);
            }

            // These run even under updatingDefault, so the button, the caption and validity always
            // follow the current values.
            UpdateButtonDefault();
            UpdateCheckboxLockText();
            Validate();
        }

        /// <summary>
        /// The inverse of the width handler: 720 / 0.5625 = 1280 restores the width.
        /// </summary>
        private void SpinButtonHeight_ValueChanged(object sender, EventArgs e)
        {
            if (!updatingDefault)
            {
                if (checkBoxLock.Checked && !widthChanging)
                {
                    heightChanging = true;

                    try
                    {
                        spinButtonWidth.Value = Math.Round(spinButtonHeight.ValueAsFloat / LockedRatioAsFloat);

                    }
                    finally
                    {
                        heightChanging = false;
                    }
                }

                UpdateComboBoxExSizePresets(spinButtonWidth.ValueAsFloat, spinButtonHeight.ValueAsFloat);
            }

            UpdateButtonDefault();
            UpdateCheckboxLockText();
            Validate();
        }

        private void ComboBoxExSizePresets_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (disableSelectedIndexChangedSideEffects == false)
            {
                // Custom loads the workspace default size; any other item maps its enum value to
                // that preset's size.
                var size = IsCustomSelected
                                 ? Workspace.DefaultProjectSize
                                 : ProjectProvider.DefaultProjectSizeToSize((DefaultProjectSize)comboBoxExSizePresets.SelectedEnum);

                // The lock is suppressed so the preset's exact size is kept, and the selection is
                // not resynced.
                updatingDefault = true;
                spinButtonWidth.Value = size.Width;
                spinButtonHeight.Value = size.Height;
                updatingDefault = false;

                // The lock is always on after a preset is chosen. If it was off, checking it
                // raises CheckedChanged, which captures the new ratio.
                if (checkBoxLock.Checked)
                {
                    SetLockedAspectRatio();
                }
                else
                {
                    checkBoxLock.Checked = true;
                }
            }
        }

        private void buttonDefault_Click(object sender, EventArgs e)
        {
            // Only a valid size is stored; the button then shows the current-default caption and
            // is disabled.
            if (IsValid)
            {
                Workspace.DefaultProjectSize = new Size((int)spinButtonWidth.Value, (int)spinButtonHeight.Value);
                UpdateButtonDefault();
            }
        }

        /// <summary>
        /// Draws two connector lines from the lock checkbox: one from 5 px above it down to the
        /// width spinner's vertical middle and right to 10 px past that spinner's right edge, and
        /// one from 3 px below it to the height spinner in the same way.
        /// </summary>
        private void PanelExSize_Paint(object sender, PaintEventArgs e)
        {
            using var penColor = new Pen(MetroTheme.ColorTable.ControlBorderColor);
            var checkBoxTopLeftPoint = new Point(checkBoxLock.Location.X + 10, checkBoxLock.Location.Y - 5);
            var checkBoxBottomLeftPoint = new Point(checkBoxLock.Location.X + 10,
                spinButtonWidth.Location.Y + (spinButtonWidth.Height / 2));
            var spinButtonWidthRightPoint = new Point(spinButtonWidth.Location.X + spinButtonWidth.Width + 10,
                spinButtonWidth.Location.Y + (spinButtonWidth.Height / 2));
            e.Graphics.DrawLine(penColor, checkBoxTopLeftPoint, checkBoxBottomLeftPoint);
            e.Graphics.DrawLine(penColor, checkBoxBottomLeftPoint, spinButtonWidthRightPoint);
            var checkBoxBottomLeftPoint2 = new Point(checkBoxLock.Location.X + 10,
                checkBoxLock.Location.Y + checkBoxLock.Height + 3);
            var checkBoxMiddleLeftPoint = new Point(checkBoxLock.Location.X + 10,
                spinButtonHeight.Location.Y + (spinButtonHeight.Height / 2));
            var spinButtonHeightRightPoint = new Point(spinButtonHeight.Location.X + spinButtonHeight.Width + 10,
                spinButtonHeight.Location.Y + (spinButtonHeight.Height / 2));
            e.Graphics.DrawLine(penColor, checkBoxBottomLeftPoint2, checkBoxMiddleLeftPoint);
            e.Graphics.DrawLine(penColor, checkBoxMiddleLeftPoint, spinButtonHeightRightPoint);
        }

        private void CheckBoxLock_CheckedChanged(object sender, EventArgs e)
        {
            // Checking captures the current values as the ratio; unchecking clears it to (0, 0).
            SetLockedAspectRatio();
        }
        #endregion Event Handlers

        #region Methods

        private void UpdateButtonDefault()
        {
            if (IsCurrentSizeDefault)
            {
                buttonDefault.Text = Resources.CurrentDefaultSize;
                buttonDefault.Enabled = false;
            }
            else
            {
                buttonDefault.Text = Resources.SetAsDefaultSize;
                buttonDefault.Enabled = true;
            }
        }

        private void SetLockedAspectRatio()
        {
            // The spinners' minimum of 1 keeps both values positive, so Reduce does not throw
            // here.
            LockedRatio = checkBoxLock.Checked ? Reduce((int)spinButtonWidth.Value, (int)spinButtonHeight.Value) : (0, 0);
            UpdateCheckboxLockText();
        }

        private void NotifyIsValidChanged()
        {
            IsValidChanged?.Invoke(this, EventArgs.Create(IsValid));
        }

        /// <summary>
        /// The 100 to 2047 limits are inclusive and narrower than the spinners' 1 to 9999 range.
        /// Each call sets both error providers, and an empty message clears the icon.
        /// </summary>
        private bool ValidateSpinBoxes()
        {
            bool isValidWidth;

            if (spinButtonWidth.Value < 100d)
            {
                errorProviderWidth.SetError(spinButtonWidth, string.Format(Resources.MinimumWidthErrorMessage, 100));
                isValidWidth = false;
            }
            else if (spinButtonWidth.Value > 2047d)
            {
                errorProviderWidth.SetError(spinButtonWidth, string.Format(Resources.MaximumWidthErrorMessage, 2047));
                isValidWidth = false;
            }
            else
            {
                errorProviderWidth.SetError(spinButtonWidth, string.Empty);
                isValidWidth = true;
            }

            bool isValidHeight;

            if (spinButtonHeight.Value < 100d)
            {
                errorProviderHeight.SetError(spinButtonHeight, string.Format(Resources.MinimumHeightErrorMessage, 100));
                isValidHeight = false;
            }
            else if (spinButtonHeight.Value > 2047d)
            {
                errorProviderHeight.SetError(spinButtonHeight, string.Format(Resources.MaximumHeightErrorMessage, 2047));
                isValidHeight = false;
            }
            else
            {
                errorProviderHeight.SetError(spinButtonHeight, string.Empty);
                isValidHeight = true;
            }

            return isValidHeight && isValidWidth;
        }

        private void UpdateComboBoxExSizePresets(float width, float height)
        {
            // The index is cast to the enum, so DefaultProjectSizes must list sizes in
            // DefaultProjectSize order. A size with no exact match selects Custom.
            int index = ProjectProvider.DefaultProjectSizes.IndexOf(new Size((int)width, (int)height));
            disableSelectedIndexChangedSideEffects = true;
            comboBoxExSizePresets.SelectedEnum = index >= 0 ? (DefaultProjectSize)index : DefaultProjectSize.Custom;
            disableSelectedIndexChangedSideEffects = false;
        }

        private void UpdateCheckboxLockText()
        {
            // The caption template is read from resources on each call, and {0} receives a ratio
            // such as "(16:9)". Locked, it shows the stored ratio; unlocked, it shows the current
            // size reduced.
            string? unformattedText = new ComponentResourceManager(typeof(SimpleProjectSizeControl)).GetObject("checkBoxLock.Text")?.ToString();

            if (unformattedText != null)
            {
                string aspectRatio = checkBoxLock.Checked
                        ? FormatAspectRatio(LockedRatio.Width, LockedRatio.Height)
                        : CalculateAspectRatio((int)spinButtonWidth.Value, (int)spinButtonHeight.Value);

                checkBoxLock.Text = string.Format(unformattedText, aspectRatio);
            }
        }

        /// <summary>
        /// Returns an empty string when Reduce throws InvalidOperationException;
        /// ArgumentOutOfRangeException is not caught here.
        /// </summary>
        private static string CalculateAspectRatio(int width, int height)
        {
            try
            {
                (int, int) ratio = Reduce(width, height);
                return FormatAspectRatio(ratio.Item1, ratio.Item2);
            }
            catch (InvalidOperationException)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// https://en.wikipedia.org/wiki/Fraction#Reduced_form_and_normal_form
        /// </summary>
        private static (int, int) Reduce(int numerator, int denominator)
        {
            // Rejects negative inputs before any division.
            if (numerator < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(numerator), "numerator must be greater than or equal to 0");
            }

            if (denominator < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(denominator), "denominator must be greater than 0");
            }

            try
            {
                // 1920 and 1080 give a gcd of 120 and the result (16, 9). A gcd of 0 happens only
                // when both inputs are 0, and then (0, 0) is returned unchanged.
                int gcd = EuclideanGcd(numerator, denominator);

                if (gcd != 0)
                {
                    return (numerator / gcd, denominator / gcd);
                }
            }
            catch (Exception e)
            {
                throw new InvalidOperationException("Cannot reduce Fraction: " + e.Message);
            }

            return (numerator, denominator);
        }

        /// <summary>
        /// Replaces the larger value with its remainder modulo the smaller until one is zero.
        /// 1920,1080 goes to 840,1080, then 840,240, then 120,240, then 120,0, which returns 120.
        /// Since one value ends at 0, a | b yields the other.
        /// </summary>
        private static int EuclideanGcd(int a, int b)
        {
            while (a != 0 && b != 0)
            {
                if (a > b)
                {
                    a %= b;
                    continue;
                }

                b %= a;
            }

            return a | b;
        }

        private static string FormatAspectRatio(int width, int height)
        {
            return $"({width}:{height})";
        }

#endregion Methods

        #region Component Designer generated code

        private IContainer components;
        private PanelEx panelExSize;
        private MetroCheckBox checkBoxLock;
        private MetroLabel labelHeight;
        private MetroLabel labelWidth;
        private MetroNumericUpDown spinButtonHeight;
        private MetroNumericUpDown spinButtonWidth;
        private MetroComboBox comboBoxExSizePresets;
        private MetroLabel labelStorySize;
        private MetroCheckBox checkboxScale;
        private ErrorProvider errorProviderWidth;
        private ErrorProvider errorProviderHeight;
        private MetroButton buttonDefault;

        /// <summary>
        /// The spinners start at 1 and the lock starts unchecked until Story or StorySize checks
        /// it; checkboxScale starts checked.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(SimpleProjectSizeControl));
            panelExSize = new PanelEx();
            buttonDefault = new MetroButton();
            checkboxScale = new MetroCheckBox();
            labelStorySize = new MetroLabel();
            comboBoxExSizePresets = new MetroComboBox();
            spinButtonHeight = new MetroNumericUpDown();
            spinButtonWidth = new MetroNumericUpDown();
            checkBoxLock = new MetroCheckBox();
            labelHeight = new MetroLabel();
            labelWidth = new MetroLabel();
            errorProviderWidth = new ErrorProvider(components);
            errorProviderHeight = new ErrorProvider(components);
            panelExSize.SuspendLayout();
            ((ISupportInitialize)spinButtonHeight).BeginInit();
            ((ISupportInitialize)spinButtonWidth).BeginInit();
            ((ISupportInitialize)errorProviderWidth).BeginInit();
            ((ISupportInitialize)errorProviderHeight).BeginInit();
            SuspendLayout();
            // 
            // panelExSize
            // 
            panelExSize.BackColor = Color.Transparent;
            panelExSize.Controls.Add(buttonDefault);
            panelExSize.Controls.Add(checkboxScale);
            panelExSize.Controls.Add(labelStorySize);
            panelExSize.Controls.Add(comboBoxExSizePresets);
            panelExSize.Controls.Add(spinButtonHeight);
            panelExSize.Controls.Add(spinButtonWidth);
            panelExSize.Controls.Add(checkBoxLock);
            panelExSize.Controls.Add(labelHeight);
            panelExSize.Controls.Add(labelWidth);
            resources.ApplyResources(panelExSize, "panelExSize");
            panelExSize.Name = "panelExSize";
            panelExSize.Paint += PanelExSize_Paint;
            // 
            // buttonDefault
            // 
            resources.ApplyResources(buttonDefault, "buttonDefault");
            buttonDefault.Name = "buttonDefault";
            buttonDefault.Click += buttonDefault_Click;
            // 
            // checkboxScale
            // 
            resources.ApplyResources(checkboxScale, "checkboxScale");
            checkboxScale.Checked = true;
            checkboxScale.CheckState = CheckState.Checked;
            checkboxScale.Name = "checkboxScale";
            checkboxScale.WordWrap = false;
            // 
            // labelStorySize
            // 
            resources.ApplyResources(labelStorySize, "labelStorySize");
            labelStorySize.Name = "labelStorySize";
            // 
            // comboBoxExSizePresets
            // 
            comboBoxExSizePresets.DisplayMember = "Description";
            comboBoxExSizePresets.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxExSizePresets.FormattingEnabled = true;
            resources.ApplyResources(comboBoxExSizePresets, "comboBoxExSizePresets");
            comboBoxExSizePresets.Name = "comboBoxExSizePresets";
            comboBoxExSizePresets.ValueMember = "Description";
            comboBoxExSizePresets.SelectedIndexChanged += ComboBoxExSizePresets_SelectedIndexChanged;
            // 
            // spinButtonHeight
            // 
            spinButtonHeight.BackColor = Color.FromArgb(232, 234, 236);
            spinButtonHeight.DecimalPlaces = 0;
            spinButtonHeight.Increment = 1d;
            spinButtonHeight.Indeterminate = false;
            resources.ApplyResources(spinButtonHeight, "spinButtonHeight");
            spinButtonHeight.Maximum = 9999d;
            spinButtonHeight.Minimum = 1d;
            spinButtonHeight.Name = "spinButtonHeight";
            spinButtonHeight.PostFix = " px";
            spinButtonHeight.Value = 1d;
            spinButtonHeight.ValueAsFloat = 1f;
            // 
            // spinButtonWidth
            // 
            spinButtonWidth.BackColor = Color.FromArgb(232, 234, 236);
            spinButtonWidth.DecimalPlaces = 0;
            spinButtonWidth.Increment = 1d;
            spinButtonWidth.Indeterminate = false;
            resources.ApplyResources(spinButtonWidth, "spinButtonWidth");
            spinButtonWidth.Maximum = 9999d;
            spinButtonWidth.Minimum = 1d;
            spinButtonWidth.Name = "spinButtonWidth";
            spinButtonWidth.PostFix = " px";
            spinButtonWidth.Value = 1d;
            spinButtonWidth.ValueAsFloat = 1f;
            // 
            // checkBoxLock
            // 
            resources.ApplyResources(checkBoxLock, "checkBoxLock");
            checkBoxLock.Name = "checkBoxLock";
            checkBoxLock.WordWrap = false;
            checkBoxLock.CheckedChanged += CheckBoxLock_CheckedChanged;
            // 
            // labelHeight
            // 
            resources.ApplyResources(labelHeight, "labelHeight");
            labelHeight.Name = "labelHeight";
            // 
            // labelWidth
            // 
            resources.ApplyResources(labelWidth, "labelWidth");
            labelWidth.Name = "labelWidth";
            // 
            // errorProviderWidth
            // 
            errorProviderWidth.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            errorProviderWidth.ContainerControl = this;
            // 
            // errorProviderHeight
            // 
            errorProviderHeight.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            errorProviderHeight.ContainerControl = this;
            // 
            // SimpleProjectSizeControl
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.Transparent;
            Controls.Add(panelExSize);
            Name = "SimpleProjectSizeControl";
            panelExSize.ResumeLayout(false);
            panelExSize.PerformLayout();
            ((ISupportInitialize)spinButtonHeight).EndInit();
            ((ISupportInitialize)spinButtonWidth).EndInit();
            ((ISupportInitialize)errorProviderWidth).EndInit();
            ((ISupportInitialize)errorProviderHeight).EndInit();
            ResumeLayout(false);
        }

        #endregion Component Designer generated code
    }
}
