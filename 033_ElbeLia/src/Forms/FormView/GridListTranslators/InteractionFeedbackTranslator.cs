/*
 * Holds the feedback rows for one interaction in the grid list. Load builds a single Thank You row
 * for surveys. Otherwise it builds four rows in the fixed order Correct, Incorrect, Try Again,
 * Review, and GridListItems picks among them by index. The visible rows depend on
 * DefaultFeedbackMode, the translator's attempt count and the feedback type. Most IGridListGroup
 * setters throw, and the getters return fixed values.
 */
using System.Collections.Generic;
using Zaldaren;
using Zaldaren.Enums;
using Zaldaren.Windows.Forms;
using ElbeLia.Shapes;
using Zaldaren.Collections;
using ElbeLia.Shapes.Interactions;

namespace ElbeLia.Forms.FormView.GridListTranslators;

public sealed class InteractionFeedbackTranslator : IGridListGroup
{
    private readonly IInteractionBaseShape interaction;
    private readonly GridListInteractionTranslator interactiontranslator;
    private InteractionFeedbackItemTranslator correct;
    /// <summary>
    /// Index order matters: 0 Correct, 1 Incorrect, 2 Try Again, 3 Review, or only the survey row.
    /// </summary>
    private readonly List<InteractionFeedbackItemTranslator> items = [];

    /// <summary>
    /// Set by Load to true for a free-form hotspot using by-choice feedback; callers may also set
    /// it.
    /// </summary>
    public bool DefaultFeedbackMode { get; set; }

    private InteractionFeedbackItemTranslator incorrect;
    private InteractionFeedbackItemTranslator review;
    private InteractionFeedbackItemTranslator thankyou;
    private InteractionFeedbackItemTranslator tryagain;

    public InteractionFeedbackTranslator(IInteractionBaseShape interaction, GridListInteractionTranslator interactionTranslator)
    {
        this.interaction = interaction;
        this.interactiontranslator = interactionTranslator;
        this.Load();
    }

    #region IGridListGroup Members

    /// <summary>
    /// In default-feedback mode, Correct is never shown. Example: two attempts with feedback not by
    /// choice gives Incorrect, Try Again and Review; by choice or a single attempt drops Try Again.
    /// These branches index items 1 to 3, which exist only in the four-row layout.
    /// </summary>
    public IGridListItem[] GridListItems
    {
        get
        {
            if (this.DefaultFeedbackMode)
            {
                if (this.interactiontranslator.Attempts != InteractionAttempts.One)
                {
                    if (this.interactiontranslator.FeedbackType == InteractionFeedbackType.ByChoice)
                    {
                        return
                        [
                            this.items[1],
                            this.items[3],
                        ];
                    }

                    return
                    [
                        this.items[1],
                        this.items[2],
                        this.items[3],
                    ];
                }

                return
                [
                    this.items[1],
                    this.items[3],
                ];
            }

            // A single attempt or by-choice feedback hides Try Again. The count check keeps the
            // one-row survey list from being indexed.
            if (this.interactiontranslator.Attempts == InteractionAttempts.One || this.interactiontranslator.FeedbackType == InteractionFeedbackType.ByChoice)
            {
                if (this.items.Count == 4)
                {
                    return
                    [
                        this.items[0],
                        this.items[1],
                        this.items[3],
                    ];
                }
            }

            return this.items.ToArray();
        }
    }

    /// <summary>
    /// Keyed by the interaction so each interaction has its own group.
    /// </summary>
    public string ID => this.interaction.UniqueKey;

    public string Title
    {
        get => "Feedback";
        set => throw new System.NotImplementedException();
    }

    public int IncludeCount
    {
        get => 0;
        set => throw new System.NotImplementedException();
    }

    public void RemoveItem(IGridListItem item)
    {
        throw new System.NotImplementedException();
    }

    /// <summary>
    /// Default text font is the slide theme's body style.
    /// </summary>
    public Zaldaren.Drawing.Text.GdiFont DefaultRTFFont => this.interaction.Slide.ThemeFonts.BodyStyle;

    public System.Drawing.Color DefaultRTFColor => System.Drawing.Color.Black;

    public Zaldaren.Drawing.Text.GdiFont AlternateRTFFont => null;

    public System.Drawing.Color AlternateRTFColor => System.Drawing.Color.Black;

    public Zaldaren.Windows.Forms.IGridListItem AddItem()
    {
        return null;
    }
    public bool Randomize
    {
        get => false;
        set => throw new System.NotImplementedException();
    }

    #endregion IGridListGroup Members

    public bool Expanded
    {
        get => true;
        set => throw new System.NotImplementedException();
    }

    /// <summary>
    /// Each ??= reuses an already built row, so ReLoad re-adds the same item objects instead of
    /// creating new ones.
    /// </summary>
    private void Load()
    {
        if (this.interactiontranslator.IsSurvey)
        {
            this.items.Add(this.thankyou ??= new InteractionFeedbackItemTranslator(this.interaction, this.interactiontranslator, InteractionFeedbackTextType.Survey));
        }
        else
        {
            this.items.Add(this.correct ??= new InteractionFeedbackItemTranslator(this.interaction, this.interactiontranslator, InteractionFeedbackTextType.Correct));
            this.items.Add(this.incorrect ??= new InteractionFeedbackItemTranslator(this.interaction, this.interactiontranslator, InteractionFeedbackTextType.Incorrect));
            this.items.Add(this.tryagain ??= new InteractionFeedbackItemTranslator(this.interaction, this.interactiontranslator, InteractionFeedbackTextType.TryAgain));
            this.items.Add(this.review ??= new InteractionFeedbackItemTranslator(this.interaction, this.interactiontranslator, InteractionFeedbackTextType.Review));

            if (this.interaction is IFreeFormHotspotInteractionShape)
            {
                // Only hotspots change DefaultFeedbackMode here; for other interactions it keeps
                // its current value.
                this.DefaultFeedbackMode = this.interaction.FeedbackType == InteractionFeedbackType.ByChoice;
            }
        }
    }

    /// <summary>
    /// Clears before loading because Load appends. The rows are taken again from the cached fields.
    /// </summary>
    public void ReLoad()
    {
        this.items.Clear();
        this.Load();
    }
}
