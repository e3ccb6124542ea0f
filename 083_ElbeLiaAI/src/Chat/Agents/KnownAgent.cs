/*
 * Identifies the built-in agents by fixed values 0 to 8, so reordering members keeps each number;
 * every member except None carries an Id string.
 */
using Zaldaren.Enums;

namespace ElbeLia.AI.Chat.Agents;

public enum KnownAgent
{
    [Id("Fallback and Help")]
    FallbackAndHelp = 0,
    [Id("Mode Guide")]
    ModeGuide = 1,
    [Id("Mode Switcher")]
    ModeSwitcher = 2,
    [Id("JS Animator")]
    JsAnimator = 3,
    [Id("JS Interactions")]
    JsInteractions = 4,
    [Id("Quiz Assistant")]
    QuizAssistant = 5,
    [Id("Summary Generator")]
    SummaryGenerator = 6,
    [Id("Writer")]
    Writer = 7,
    None = 8
}
