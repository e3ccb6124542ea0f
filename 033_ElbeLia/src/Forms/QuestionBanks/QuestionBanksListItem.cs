/*
 * Wraps one question bank scene for the list box, which shows the scene's current name through
 * ToString.
 */
using ElbeLia.Quiz;
using Zaldaren.Design;

namespace ElbeLia.Forms.QuestionBanks;

public sealed class QuestionBanksListItem
{
    private readonly IQuestionBankScene scene;

    public QuestionBanksListItem(IQuestionBankScene scene)
    {
        this.scene = scene;
    }

    public IQuestionBankScene Scene => scene;

    public override string ToString()
    {
        return scene.Name;
    }
}
