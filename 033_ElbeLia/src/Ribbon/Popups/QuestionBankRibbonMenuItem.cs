/*
 * A menu item labelled with a question bank's name; activating it opens that bank's page in the
 * main form before the base activation runs.
 */
using Zaldaren.Ribbon;
using ElbeLia.Quiz;
using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia.Ribbon.Popups
{
    public sealed class QuestionBankRibbonMenuItem : RibbonMenuItem
    {
        private IQuestionBankScene questionbank;

        /// <summary>
        /// questionBank must not be null, because its Name is read in the base constructor call.
        /// </summary>
        public QuestionBankRibbonMenuItem(IQuestionBankScene questionBank)
            : base(questionBank.Name)
        {
            questionbank = questionBank;
        }

        protected override bool OnActivate(ActivateEventArgs e)
        {
            ProgramState.MainForm.ShowQuestionBanksPage(questionbank);
            return base.OnActivate(e);
        }
    }
}
