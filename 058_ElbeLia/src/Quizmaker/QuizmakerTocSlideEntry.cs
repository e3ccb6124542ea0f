/*
 * TOC entry that serializes under its own element name. It finds its slide by reference guid
 * instead of holding a reference to it. Slide returns null when the current project is not a Story
 * or when no question bank slide matches.
 */
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Localization.Properties;
using Zaldaren.Design.Publish.Player.Toc.Model;
using Zaldaren.Runtime.Serialization;
using System;

namespace ElbeLia.Quizmaker;

[Serializable]
public sealed class QuizmakerTocSlideEntry : TocSlideEntry
{
    public new const string LocalName = "qm-toc-slide-entry";

    protected override XName XName => LocalName;

    /// <summary>
    /// A new entry passes null for both the base's second argument and its localized name.
    /// </summary>
    public QuizmakerTocSlideEntry(ISlide slide)
        : base(slide, null, (LocalizedString)null)
    {
    }
    public QuizmakerTocSlideEntry(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    // Required by clone functions.
    private QuizmakerTocSlideEntry(SerializationInfo info, StreamingContext context) : base(info, context) { }

    public override ISlide Slide
    {
        get
        {
            // The lookup runs again on every access. It scans every slide of every question bank
            // and returns the first guid match, so its cost grows with the total number of bank
            // slides.
            var quizmakerStory = ProjectProvider.Current as Story;
            if (quizmakerStory is not null)
            {
                var quizBanks = quizmakerStory.QuizManager.QuestionBanks;
                foreach (var quizBank in quizBanks)
                {
                    foreach (var currentSlide in quizBank.Slides)
                    {
                        if (currentSlide.Guid == ReferenceGuid)
                        {
                            return currentSlide;
                        }
                    }
                }
            }

            return null;
        }
    }
}
