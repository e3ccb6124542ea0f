/*
 * Holds the product name shown for the AI assistant feature.
 */
namespace Zaldaren.Design.Ai;

public class AiConstants
{
    public AiConstants()
    { }
    public const string AiAssistantProductName = "AI Assistant";
}
