/*
 * Base for quiz answer options that assigns an Id from CommonUtils.GetUniqueKey at construction
 * and replaces any null or whitespace assignment with a fresh key.
 */
using System.ComponentModel;
using Zaldaren;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Options;

internal abstract class Option
{
    private string _id = CommonUtils.GetUniqueKey();

    [Description("ID of the option, if not set a new ID will be generated")]
    public string Id
    {
        get => _id;
        set => _id = string.IsNullOrWhiteSpace(value) ? CommonUtils.GetUniqueKey() : value;
    }

    protected Option()
    {
    }

    protected Option(Option other, CopyOptions copyOptions)
    {
        // A copy keeps the source Id, so original and copy share one Id.
        Id = other.Id;
    }
}
