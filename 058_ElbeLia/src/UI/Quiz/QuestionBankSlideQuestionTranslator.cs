/*
 * Wraps a slide as a grid list row that adds one combo-box column for the question's inclusion
 * mode, which is kept in a private field. The constructor copies the link type from storyline
 * slides. Values appends the mode column after the base columns, and OnItemEvent writes edits made
 * in that column back into the mode.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Enums;
using ElbeLia.Slides;
using ElbeLia.UI.Interaction.FormView;
using Zaldaren.Windows.Forms;
using IGridListItem = Zaldaren.Windows.Forms.IGridListItem;

namespace ElbeLia.UI.Quiz;

public sealed class QuestionBankSlideQuestionTranslator : GridListSlideTranslator, IGridListItem
{
    public static string dataIDIncludeInShuffle = "dataIDIncludeInShuffle";

    private IncludeQuestionMode questionmode;
    private GridListItemLinkType link;

    public QuestionBankSlideQuestionTranslator(ISlide slide): base(slide)
    {
        // Slides that are not storyline slides keep the default link value.
        if (slide is IStorylineSlideBase baseSlide)
        {
            link = baseSlide.LinkType;
        }
    }

    public bool ExcludeFromDraw => questionmode == IncludeQuestionMode.no;

    public bool IncludeInShuffle => questionmode == IncludeQuestionMode.always;
    public IncludeQuestionMode IncludeQuestionMode
    {
        get => questionmode;
        set => questionmode = value;
    }

    public override GridListItemValues Values
    {
        get
        {
            var transvals = base.Values;
            var l = new List<GridListItemValue>();
            l.AddRange(transvals.ToArray());


            var val = new GridListItemValue(dataIDIncludeInShuffle)
            {
                Value = IncludeQuestionMode
            };

            // The combo choices are every member of the enum, boxed as objects.
            val.ComboValues = System.Enum.GetValues<IncludeQuestionMode>().Cast<object>().ToArray();
            l.Add(val);
            return new GridListItemValues(l.ToArray());
        }
        
    }

    public override GridListItemLinkType Link
    {
        get => link;
        set => link = value;
    }

    string IGridListItem.ID => Slide.UniqueKey;

    public override bool Visible
    {
        get => base.Visible;
        set => base.Visible = value;
    }

    public override void OnItemEvent(GridListItemValue val, GridListItemEvent eventType, params object[] values)
    {
        // Only value changes in the mode column are handled. Other columns and event types are
        // ignored.
        if (val.DataID == dataIDIncludeInShuffle && eventType == GridListItemEvent.ValueChanged)
        {
            IncludeQuestionMode = (IncludeQuestionMode)val.Value;
        }
    }
}
