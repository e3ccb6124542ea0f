/*
 * Chooses the message shown in place of stock media results, based on the items' current search
 * state.
 */
#region

using System;
using Zaldaren.Configuration;
using Zaldaren.ContentLibrary.Resources.Properties;
using Zaldaren.ContentLibrary.ViewModel;
using Zaldaren.ContentLibrary.ViewModel.StockMedia;

#endregion

namespace Zaldaren.ContentLibrary.View.Internal;

internal sealed class StockMediaNoResultsLayer : NoResultsLayer
{
    private readonly IStockMediaItems stockMediaItems;

    public StockMediaNoResultsLayer(Table table, IStockMediaItems stockMediaItems)
        : base(table)
    {
        this.stockMediaItems = stockMediaItems;
    }

    /// <summary>
    /// With no query, one of two resource strings is picked by whether the culture setting is
    /// English. A queued query and a running one both show the searching text. No results falls
    /// back to the base text, and any other state value throws.
    /// </summary>
    protected override string Text => stockMediaItems.SearchState switch
    {
        StockMediaSearchState.NoQuerySpecified => Instances.CultureSetting.IsEnglish
            ? Zaldaren.ContentLibrary.Resources.Properties.Resources.EnterYourSearchTermsAndPressEnterToGetStarted
            : Zaldaren.ContentLibrary.Resources.Properties.Resources.EnterYourSearchTermsAndPressEnterToGetStartedUseEnglish,
        StockMediaSearchState.Query or StockMediaSearchState.ExecutingQuery => Zaldaren.ContentLibrary.Resources.Properties.Resources.SearchingDotDotDot,
        StockMediaSearchState.NoResults => base.Text,
        StockMediaSearchState.Error => Zaldaren.ContentLibrary.Resources.Properties.Resources.AnErrorOccurredWhileSearching,
        _ => throw new ArgumentOutOfRangeException()
    };

    /// <summary>
    /// Only the error state replaces the subtext, using the model's error message. Every other
    /// state keeps the base subtext.
    /// </summary>
    protected override string Subtext => stockMediaItems.SearchState switch
    {
        StockMediaSearchState.Error => stockMediaItems.ErrorMessage,
        _ => base.Subtext
    };
}
