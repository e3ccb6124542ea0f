/*
 * Holds a message-box button's caption and the bwAction list it runs. The caption is read per
 * language through TextForLanguage, which returns the fixed Text or calls the supplied function.
 */
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Translation;
using System;
using System.Collections.Generic;

namespace Zaldaren.Design.Publish.Player;

public sealed class MessageBoxButton
{
    private Func<ILanguage, string> getTextFunc;
    public string Text { get; }
    public string TextForLanguage(ILanguage language) => getTextFunc(language);

    public List<bwAction> Actions { get; }

    public MessageBoxButton(string text, params bwAction[] actions)
    {
        Text = text;
        getTextFunc = _ => Text;
        Actions = new List<bwAction>();
        // Passing null explicitly as the params array leaves Actions empty instead of throwing.
        if (actions is not null)
        {
            Actions.AddRange(actions);
        }
    }
    /// <summary>
    /// Text stays null with this constructor, so only TextForLanguage yields a caption.
    /// </summary>
    public MessageBoxButton(Func<ILanguage, string> getTextFunc, params bwAction[] actions)
    {
        this.getTextFunc = getTextFunc;
        Actions = new List<bwAction>();
        if (actions is not null)
        {
            Actions.AddRange(actions);
        }
    }
}
