/*
 * Shows the base no-results layer with text from a delegate that is invoked on every read of Text,
 * so the message can change between paints.
 */
using System;

namespace Zaldaren.ContentLibrary.View.Internal;

internal sealed class TeamSlidesNoResultsLayer : NoResultsLayer
{
    private readonly Func<string> noResultsTextFunc;

    public TeamSlidesNoResultsLayer(Table table, Func<string> noResultsTextFunc) : base(table)
    {
        this.noResultsTextFunc = noResultsTextFunc;
    }

    protected override string Text => this.noResultsTextFunc.Invoke();
}
