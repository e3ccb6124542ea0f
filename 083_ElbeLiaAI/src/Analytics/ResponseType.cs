/*
 * Names four response kinds that analytics code can tag: conversation, generation, launch, update.
 */
namespace ElbeLia.AI.Analytics;

public enum ResponseType
{
    Conversation,
    Generation,
    Launch,
    Update,
}
