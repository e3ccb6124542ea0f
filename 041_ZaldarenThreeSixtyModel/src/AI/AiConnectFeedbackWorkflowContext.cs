/*
 * Describes where generic feedback came from: the interaction set's id, task type, workflow key
 * and resource type and id, plus the agency, agent and product version.
 */
using MessagePack;

namespace Zaldaren.ThreeSixty.Model.AI;

[MessagePackObject(true)]
public sealed class AiConnectFeedbackWorkflowContext
{
    public string InteractionSetId { get; set; }
    public string InteractionSetTaskType { get; set; }
    public string InteractionSetWorkflowKey { get; set; }
    public string InteractionSetResourceType { get; set; }
    public string InteractionSetResourceId { get; set; }
    public string AgencyName { get; set; }
    public string AgentName { get; set; }
    public string ProductVersion { get; set; }
}
