using System;
using System.Windows.Forms;
using ElbeLia.Forms.FormView.GridListTranslators;
using ElbeLia.Shapes.Interactions;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Resources = ElbeLia.Properties.Resources;

namespace ElbeLia.Forms.FormView.QuestionControls
{
    /// <summary>
    /// Shown in place of the answers of a survey question that the learner answers in free text;
    /// for an essay it also edits the longest answer allowed.
    /// </summary>
    public sealed class EssayShortAnswerControl : BaseUserControl
    {
        private readonly MetroLabel labelShortAnswer;
        private readonly MetroNumericUpDown numericMaxCharacters;
        private GridListInteractionTranslator interactionData;

        public EssayShortAnswerControl()
        {
            labelShortAnswer = new MetroLabel
            {
                AutoSize = true,
                Location = new System.Drawing.Point(14, 14),
                Name = "labelShortAnswer",
                Text = Resources.EssayShortAnswerControlLabelShortAnswer
            };
            numericMaxCharacters = new MetroNumericUpDown
            {
                Location = new System.Drawing.Point(14, 40),
                Maximum = int.MaxValue,
                Name = "numericMaxCharacters",
                Visible = false
            };
            numericMaxCharacters.ValueChanged += NumericMaxCharactersValueChanged;
            Controls.Add(numericMaxCharacters);
            Controls.Add(labelShortAnswer);
            Name = "EssayShortAnswerControl";
        }

        /// <summary>
        /// Binds the control to the question; the length box shows only for essay interactions.
        /// </summary>
        public void SetInteractionData(GridListInteractionTranslator data, Type interactionType)
        {
            interactionData = null;
            var isEssay = typeof(IEssayInteractionShape).IsAssignableFrom(interactionType);
            numericMaxCharacters.Visible = isEssay;
            if (isEssay)
            {
                numericMaxCharacters.Value = data.MaxEssayChars;
            }

            interactionData = data;
        }

        private void NumericMaxCharactersValueChanged(object sender, EventArgs e)
        {
            if (interactionData != null && numericMaxCharacters.Visible)
            {
                interactionData.MaxEssayChars = (int)numericMaxCharacters.Value;
            }
        }
    }
}
