/*
 * Builds the feedback group that a form view grid list shows for one interaction. It creates one
 * feedback item per message kind: a thank-you item for surveys, or correct, incorrect, try-again
 * and review items otherwise. It then decides which of them to expose as rows. The constructor and
 * ReLoad both fill the list through Load in a fixed order, and GridListItems picks rows from it by
 * index using the translator's attempts, score type and feedback type plus the default feedback
 * mode flag.
 */
using CaptureResources = ElbeLia.Properties.CaptureResources;
using System.Collections.Generic;
using Zaldaren.Collections;
using Zaldaren.Drawing.Text;
using Zaldaren.Enums;
using ElbeLia.Properties;
using ElbeLia.Shapes;
using Zaldaren.Windows.Forms;
using ElbeLia.Forms.FormView.GridListTranslators;

namespace ElbeLia.UI.Interaction.FormView;

public sealed class InteractionFeedbackTranslator : IGridListGroup
{
    /// <summary>
    /// Holds items in load order, which GridListItems indexes into: for non-survey interactions 0
    /// is correct, 1 incorrect, 2 try again and 3 review; for surveys the thank-you item sits alone
    /// at index 0.
    /// </summary>
    private readonly List<InteractionFeedbackItemTranslator> items = new List<InteractionFeedbackItemTranslator>();
    private readonly IInteractionBaseShape interaction;
    private readonly GridListInteractionTranslator interactiontranslator;

    public InteractionFeedbackTranslator(IInteractionBaseShape interaction, GridListInteractionTranslator interactionTranslator, bool isNew)
    {
        this.interaction = interaction;
        this.interactiontranslator = interactionTranslator;
        Load(isNew);
    }

    /// <summary>
    /// Items are created only while their field is still null, so later calls reuse the same
    /// objects and default text is filled in only when an item is first created. The review item
    /// never gets default text here.
    /// </summary>
    private void Load(bool createdefaulttextifnull)
    {
        if (interactiontranslator.IsSurvey)
        {
            if (thankyou == null)
            {
                thankyou = new InteractionFeedbackItemTranslator(interaction, interactiontranslator, InteractionFeedbackTextType.survey);
                if (createdefaulttextifnull) thankyou.LoadDefaultTextIfEmpty();
            }
            items.Add(thankyou);
        }
        else
        {
            if (correct == null)
            {
                correct = new InteractionFeedbackItemTranslator(interaction, interactiontranslator, InteractionFeedbackTextType.correct);
                incorrect = new InteractionFeedbackItemTranslator(interaction, interactiontranslator, InteractionFeedbackTextType.incorrect);
                tryagain = new InteractionFeedbackItemTranslator(interaction, interactiontranslator, InteractionFeedbackTextType.tryagain);
                review = new InteractionFeedbackItemTranslator(interaction, interactiontranslator, InteractionFeedbackTextType.review);
                if (createdefaulttextifnull)
                {
                    correct.LoadDefaultTextIfEmpty();
                    incorrect.LoadDefaultTextIfEmpty();
                    tryagain.LoadDefaultTextIfEmpty();
                }
            }
            items.Add(correct);
            items.Add(incorrect);
            items.Add(tryagain);
            items.Add(review);
        }
    }

    /// <summary>
    /// The list is cleared first because Load appends; without it every row would appear twice.
    /// </summary>
    public void ReLoad()
    {
        items.Clear();
        Load(true);
    }

    /// <summary>
    /// When set, GridListItems leaves out the correct item and offers only the rows that default
    /// feedback may carry.
    /// </summary>
    private bool defaultfeedbackmode;

    public bool DefaultFeedbackMode
    {
        get { return defaultfeedbackmode; }
        set
        {
            defaultfeedbackmode = value;
        }
    }

    /// <summary>
    /// Only the rows currently exposed by GridListItems get default text, so items hidden by the
    /// current mode stay as they are.
    /// </summary>
    public void LoadAllDefaultTextIfEmpty()
    {
        foreach (IGridListItem feedbackTranslator in this.GridListItems)
        {
            InteractionFeedbackItemTranslator item = feedbackTranslator as InteractionFeedbackItemTranslator;
            if (item != null) item.LoadDefaultTextIfEmpty();
        }
    }

    public IGridListItem[] GridListItems
    {
        get
        {
            // A survey score type counts as unlimited attempts, so surveys skip the limited-attempts
            // branches below and reach the guarded path that returns their single item.
            InteractionAttempts scoretype = interactiontranslator.ScoreType == InteractionScoreType.Survey ? InteractionAttempts.Unlimited : interactiontranslator.Attempts;
            // Example: default mode, limited attempts and a feedback type other than
            // ShowAssessmentFeedback give incorrect, try again and review. These branches read
            // indexes up to 3, so they need the four-item non-survey list.
            if (this.defaultfeedbackmode)
            {
                if (scoretype != InteractionAttempts.Unlimited)
                {
                    if (interactiontranslator.FeedbackType == InteractionFeedbackType.ShowAssessmentFeedback)
                    {
                        // default can only have incorrect and review
                        return new IGridListItem[] { items[1], items[3] };
                    }
                    return new IGridListItem[] { items[1], items[2], items[3] };
                }
                else
                {
                    // A one-item survey list skips this and falls through to the checks below.
                    if (items.Count > 1)
                    {
                        // default unlimited can only have incorrect and review
                        return new IGridListItem[] { items[1], items[3] };
                    }
                }
            }
            // This test reads the translator's Attempts directly rather than scoretype, and the
            // count check keeps a one-item survey list from being indexed past its end.
            if (interactiontranslator.Attempts == InteractionAttempts.Unlimited && items.Count == 4)
            {
                // Custom Unlimited attempts doesn't have try again
                return new IGridListItem[] { items[0], items[1], items[3] };
            }
            else if (scoretype != InteractionAttempts.Unlimited && interactiontranslator.FeedbackType == InteractionFeedbackType.ShowAssessmentFeedback)
            {
                return new IGridListItem[] { items[0], items[1], items[3] };
            }
            // Reached with limited attempts and any other feedback type, giving all four rows, or
            // for a survey, giving its single item.
            return items.ToArray();
        }
    }

    public string ID
    {
        // The group is identified by its interaction's unique key.
        get { return interaction.UniqueKey; }
    }

    public string Title
    {
        get { return CaptureResources.Resources.Feedback; }
        set { }
    }

    /// <summary>
    /// Always reports zero and ignores assignment.
    /// </summary>
    public int IncludeCount
    {
        get
        {
            return 0;
        }
        set { }
    }

    /// <summary>
    /// The rows are fixed by Load, so removing does nothing and AddItem below returns null.
    /// </summary>
    public void RemoveItem(IGridListItem item)
    {

    }

    private InteractionFeedbackItemTranslator thankyou;
    private InteractionFeedbackItemTranslator correct;
    private InteractionFeedbackItemTranslator incorrect;
    private InteractionFeedbackItemTranslator tryagain;
    private InteractionFeedbackItemTranslator review;

    public Zaldaren.Drawing.Text.GdiFont DefaultRTFFont
    {
        // Rich text defaults to the body font of the slide's theme drawn in black, and no
        // alternate font is given.
        get { return interaction.Slide.ThemeFonts.BodyStyle; }        
    }
    
    public System.Drawing.Color DefaultRTFColor
    {
        get { return System.Drawing.Color.Black; }
    }

    public GdiFont AlternateRTFFont
    {
        get { return null; }
    }

    public System.Drawing.Color AlternateRTFColor
    {
        get { return System.Drawing.Color.Black; }
    }

    public IGridListItem AddItem()
    {
        return null;
    }

    /// <summary>
    /// The group never shuffles its rows and always shows expanded; both setters ignore their
    /// values.
    /// </summary>
    public bool Randomize
    {
        get { return false; }
        set { }
    }

    public bool Expanded
    {
        get { return true; }
        set { }
    }
}
