/*
 * Names the groups that the ActionData attributes on Action use to sort trigger actions.
 */
using Zaldaren.Attributes;

namespace Zaldaren.Design.Triggers;

[LocalizableDescription(typeof(ActionGroupInfo))]
public enum ActionGroup
{
    None,
    CommonActions,
    MediaActions,
    InteractionsActions,
    ProjectActions,
    MoreActions,
    QuizActions
}
