/*
 * Shows a resizable report of every place one variable is used. When the window handle is created,
 * the dialog adds a VariableUseTextBox, refreshes the project's reference list, and appends one
 * paragraph for each entry whose VariableGuid matches the variable. The wording depends on whether
 * the entry is a shape, a trigger, a trigger condition or another list item. The text box forwards
 * Escape and Tab to ReActToKeys. UpdateButtonPositions hides Cancel and turns OK into a Close
 * button, both on handle creation and on every resize.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Windows.Forms;
using System;
using System.ComponentModel;

using System.Windows.Forms;

namespace Zaldaren.Design.Triggers.UI
{
    [ToolboxItem(false)]
    public sealed class VariableUseDialog : BaseDialogForm
    {
        private VariableUseTextBox txtBox;

        private readonly IVariable variable;

        private readonly IVariables variables;

        public VariableUseDialog(IVariable variable, IVariables variables)
        {
            this.variable = variable;
            this.variables = variables;
            // A null variable gives the generic title and, later, an empty report, because the
            // fill loop is skipped.
            Text = variable != null ? string.Format(Properties.Resources.UsageForVariableX, variable.Name) : Properties.Resources.VariableUsage;
            Size = new System.Drawing.Size(640, 480);
            FormBorderStyle = FormBorderStyle.Sizable;
        }

        /// <summary>
        /// The text box is built here, so its size can be taken from the form's client area and
        /// bottomPanel.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            txtBox = new VariableUseTextBox();
            txtBox.Clear();
            txtBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            Controls.Add(txtBox);
            txtBox.Location = new System.Drawing.Point(18, 18);
            // The box has an 18-pixel margin on every side: a client area 624 wide gives a box 588
            // wide, and its height also loses the bottom panel's height.
            txtBox.Size = new System.Drawing.Size(ClientRectangle.Width - 36, ClientRectangle.Height - bottomPanel.Height - 36);
            if (variable != null)
            {
                // The reference list is refreshed before UseList is read, so the report reflects
                // the current references.
                variables?.RefreshRefList();
                var list = variables?.UseList;

                if (list != null)
                {
                    foreach (var thing in list)
                    {


                        // Entries for other variables are skipped, so only this variable's usages
                        // reach the text.
                        if (thing.VariableGuid == variable.Guid)
                        {
                            string name;
                            string place;
                            string text;
                            // For a shape, the paragraph names the shape's type, its slide and the
                            // scene resolved by GetSceneName.
                            var shapeWaa = thing.Object as IShape;
                            if (shapeWaa != null)
                            {
                                name = shapeWaa.TypeName;
                                place = shapeWaa.Slide.DisplayName;
                                var scene = GetSceneName(shapeWaa.Slide);
                                txtBox.Text += string.Format(Properties.Resources.VarReferencedByXOnXInX, name, place, scene);


                            }
                            else
                            {
                                // For a trigger, the wording depends on whether its owner is a
                                // slide, a layer or a shape. If none matches, only the trigger
                                // text follows.
                                var t = thing.Object as ITriggerBase;
                                if (t != null)
                                {
                                    var trigger = t;
                                    text = trigger.Description;


                                    if (trigger.ITrigger is ISlide slide)
                                    {
                                        place = slide.DisplayName;
                                        var scene = GetSceneName(slide);
                                        txtBox.Text += string.Format(Properties.Resources.VarUsedBySlideTriggerOnXinX, place, scene);
                                    }
                                    else if (trigger.ITrigger is ISubSlide _layer)
                                    {
                                        place = _layer.DisplayName;
                                        var scene = GetSceneName(_layer.Slide);
                                        txtBox.Text += string.Format(Properties.Resources.VarReferencedByTriggerConditionXX, place, scene);
                                    }
                                    else if (trigger.ITrigger is IShape shape)
                                    {
                                        var shapeSlide = shape.Slide;
                                        place = shapeSlide.DisplayName;
                                        var scene = GetSceneName(shapeSlide);
                                        txtBox.Text += string.Format(Properties.Resources.VarReferencedByShapeXXX, shape.DisplayName, place, scene);
                                    }

                                    txtBox.Text += "\r\n\r\n";
                                    // Line breaks are removed from the description, so it stays on
                                    // one indented line under the heading.
                                    txtBox.Text += "        " + string.Format(Properties.Resources.TriggerTextX, text.Replace("\r\n", "", StringComparison.Ordinal));

                                }
                                else
                                {
                                    // A condition item is reported through the trigger that owns
                                    // it. If it has no trigger, only the condition's own
                                    // description is written.
                                    var trigger = thing.Object as ITriggerConditionItem;
                                    if (trigger != null)
                                    {
                                        var innerTrigger = trigger.Trigger;
                                        if (innerTrigger != null)
                                        {
                                            text = innerTrigger.Description;


                                            if (innerTrigger.ITrigger is ISlide slide)
                                            {
                                                place = slide.DisplayName;
                                                var scene = GetSceneName(slide);
                                                txtBox.Text += string.Format(Properties.Resources.VarReferencedByTriggerCondXX, place, scene);
                                            }
                                            else if (innerTrigger.ITrigger is ISubSlide _layer)
                                            {
                                                place = _layer.DisplayName;
                                                var scene = GetSceneName(_layer.Slide);
                                                txtBox.Text += string.Format(Properties.Resources.VarReferencedBySlideLayerTriggerCondXX, place, scene);
                                            }
                                            else if (innerTrigger.ITrigger is IShape shape)
                                            {
                                                var shapeSlide = shape.Slide;
                                                place = shapeSlide.DisplayName;
                                                var scene = GetSceneName(shapeSlide);
                                                txtBox.Text += string.Format(Properties.Resources.VarReferencedByShapeTriggerCondXXX, shape.DisplayName, place, scene);
                                            }

                                            txtBox.Text += "\r\n\r\n";
                                            txtBox.Text += "        " + string.Format(Properties.Resources.TriggerTextX, text.Replace("\r\n", "", StringComparison.Ordinal));
                                        }
                                        else
                                        {
                                            txtBox.Text += string.Format(Properties.Resources.VarReferencedByTriggerCondX, trigger.Description);
                                        }
                                    }
                                    else
                                    {
                                        // Any entry not matched above must be an IVListViewItem.
                                        // For any other type, this cast throws and stops the
                                        // report.
                                        txtBox.Text += string.Format(Properties.Resources.VarReferecedByX, ((IVListViewItem)thing).Name);
                                    }

                                }
                            }
                            // A blank line follows every matched entry, whatever its kind, to
                            // separate the paragraphs.
                            txtBox.Text += "\r\n\r\n";
                        }
                    }
                }
            }
            // The buttons are laid out after the text box is added, so OK is relabelled as soon as
            // the form appears.
            UpdateButtonPositions();
        }

        /// <summary>
        /// For a slide whose root is not a layout, returns the display name of the scene that owns
        /// the root container. For a layout, returns the master slide's display name.
        /// </summary>
        private static string GetSceneName(ISlideBase slide)
        {
            var scene = !(slide.RootSlide is IBaseLayout)
                ? ((IShapeContainer)slide.RootSlide).Scene.DisplayName
                : ((ISlideBase)slide.MasterSlide).DisplayName;
            return scene;
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            UpdateButtonPositions();
        }

        private void UpdateButtonPositions()
        {
            // Both buttons come from the base form and may not exist yet, so layout waits until
            // both are set.
            if (cancelButton != null && okButton != null)
            {
                cancelButton.Visible = false;

                // OK takes the place Cancel would occupy: a width of 640 and a Cancel width of 75
                // put OK at x 553.
                okButton.Location = new System.Drawing.Point(Width - 12 - cancelButton.Width, 10);

                okButton.Text = Properties.Resources.AndClose;
                // Making OK the cancel button means Escape closes the dialog through OK, the only
                // visible button.
                CancelButton = okButton;
            }
        }


        /// <summary>
        /// Called by VariableUseTextBox. Escape clicks OK. Tab moves focus from the text box to OK.
        /// Every other key is ignored.
        /// </summary>
        public void ReActToKeys(Keys keys)
        {
            if (keys == Keys.Escape)
            {
                okButton.PerformClick();
            }
            else if (keys == Keys.Tab)
            {
                if (txtBox?.Focused == true)
                {
                    okButton.Focus();
                }
            }
        }
    }
}
