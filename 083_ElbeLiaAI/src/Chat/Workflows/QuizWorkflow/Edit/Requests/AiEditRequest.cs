/*
 * Empty base for the request kinds whose content a model must generate; here those are the replace
 * edit and the generic edit.
 */
namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Edit.Requests;

public abstract class AiEditRequest : EditRequest
{

}
