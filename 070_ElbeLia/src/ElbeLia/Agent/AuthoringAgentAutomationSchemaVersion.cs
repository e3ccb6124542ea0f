/*
 * Exposes one schema version string; as a const it is copied into every assembly compiled against
 * it.
 */
namespace ElbeLia.Agent;

public static class AuthoringAgentAutomationSchemaVersion
{
    public const string Value = "Zaldaren.StorylineAgent/v1";
}
