/*
 * Sends question bank navigation requests to the main form, which is resolved lazily on first use.
 * After the slide edit dialog, it opens either the chosen bank's page or the chosen slide's page.
 */
using System;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.Forms;
using ElbeLia.Quiz;
using ElbeLia.UI.Quiz;
using Autofac;

namespace ElbeLia.Ai
{
    internal sealed class QuestionBankNavigator(Lazy<exMainForm> mainForm) : IQuestionBankNavigator
    {
        public void ShowQuestionBank(IQuestionBankScene questionBank) => mainForm.Value.ShowQuestionBanksPage(questionBank);

        public bool ShowDrawSlide(IQuestionBankSlide drawSlide)
        {
            // Returns false if the dialog is not confirmed. A returned bank scene takes priority
            // over a returned question slide, and true means a page was shown.
            if (!QuestionBankSlideDialog.ShowForEdit(drawSlide, out var retArgs)) return false;
            if (retArgs.EditBankScene is not null)
            {
                mainForm.Value.ShowQuestionBanksPage(retArgs.EditBankScene);
                return true;
            }
            if (retArgs.EditQuestionSlide is not null)
            {
                mainForm.Value.ShowSlidePage(retArgs.EditQuestionSlide as Zaldaren.Design.ISlidePage);
                return true;
            }
            return false;
        }
    }
}
