using System.ComponentModel;
using System.Windows.Forms;
using Zaldaren.Collections;
using Zaldaren.Design;
using ElbeLia.Forms.FormView.GridListTranslators;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Collections.Generic;
using System;
using Zaldaren.Utility;

namespace ElbeLia.Forms.FormView.QuestionControls
{
    public sealed partial class LikertQuestionControl : QuestionControlBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LikertQuestionControl"/> class.
        /// </summary>
        /// <param name="interaction">The interaction.</param>
        public LikertQuestionControl(IInteractionBaseShape interaction)
			: base(interaction)
        {
            InitializeComponent();
            this.labelChoices.Text = Resources.LikertQuestionControlEnterChoicesLabel;
            this.labelQuestion.Text = Resources.LikertQuestionControlEnterInstructionsLabel;
            this.ColumnChoice.Title = Resources.LikertQuestionControlChoicesColumnTitle;

            this.panelBelowMain.Show();

            buttonScale.Click += ButtonScaleClick;
        }

        /// <summary>
        /// Buttons the scale click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void ButtonScaleClick(object sender, EventArgs e)
        {
            using (var f = new LikertScaleForm())
            {
                // If the interaction is not an ILikertInteractionShape, null is passed and loading
                // will throw.
                f.LoadInteractionData(Interaction as ILikertInteractionShape);

                if (f.ShowDialog(FindForm()) == DialogResult.OK)
                {
                    // Edits are saved only on OK. This outer undo group wraps the form's own
                    // grouping, so the whole scale update is undone as one step.
                    using (Interaction.UndoManager.BeginUndoGrouping(Resources.UpdateScale))
                    {
                        f.SaveInteractionData();
                    }

                    // Refreshes the side panel to show the new scale.
                    UpdateQuestionSidePanel();
                }
            }
        }

        /// <summary>
        /// Gets the display name.
        /// </summary>
        /// <value>
        /// The display name.
        /// </value>
        public override string DisplayName
        {
            get { return Resources.LikertScaleQuestion; }
        }
    }
}
