/*
 * Holds the state behind a feedback prompt: the question, a context string, a shuffled list of
 * answer options and the free-text feedback. Each option reports a change in its selection through
 * ItemSelected, which sets HasSelection and raises its change notification. SelectedOption finds
 * the chosen answer by scanning the list each time it is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.UI.ProductFeedback;

using Resources = Zaldaren.Design.Properties.Resources;

internal sealed class ProductFeedbackViewModel : NotifyPropertyChangedSource
{
    internal const string NoResponseAnalyticsValue = "(No Response)";
    private const  string OtherAnalyticsValue      = "Other";
    /// <summary>
    /// Shared by all instances and created lazily the first time GetFeedbackOptions runs.
    /// </summary>
    private static Random rnd;

    public string Question { get; }
    public string Context { get; }
    public IEnumerable<ProductFeedbackOption> Options { get; }
    public ProductFeedbackOption? SelectedOption => Options.FirstOrDefault(option => option.Selected);

    public string Feedback { get; set; }

    public bool HasSelection
    {
        get => hasSelection;
        set
        {
            if (hasSelection == value)
            {
                return;
            }
            hasSelection = value;
            NotifyPropertyChanged(nameof(HasSelection));
        }
    }

    public ProductFeedbackViewModel(string question, IList<(string Text, string AnalyticsValue)> options, string context, bool includeOtherOption)
    {
        Question = question;
        Options  = GetFeedbackOptions(options, includeOtherOption);
        Context = context;
    }

    private IList<ProductFeedbackOption> GetFeedbackOptions(IList<(string Text, string AnalyticsValue)> options, bool includeOtherOption)
    {
        if (rnd == null)
        {
            rnd = new Random();
        }
        // Ordering by a random key shuffles the given options into a new order for each view
        // model. The Other option is added afterwards, so it is always last.
        var list = options.OrderBy(_ => rnd.Next()).ToList().Select(option => new ProductFeedbackOption(option.Text, option.AnalyticsValue, ItemSelected)).ToList();
        if (includeOtherOption)
        {
            list.Add(new ProductFeedbackOption(Resources.ProductFeedbackOtherOptionText, OtherAnalyticsValue, ItemSelected));
        }
        return list;
    }

    /// <summary>
    /// HasSelection only ever becomes true here, so once any option changes it stays true for the
    /// life of the view model.
    /// </summary>
    private void ItemSelected() => HasSelection = true;

    private bool hasSelection;
}
