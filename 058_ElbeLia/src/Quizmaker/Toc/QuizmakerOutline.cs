/*
 * Builds the player's outline from the story's first scene. Each slide in that scene becomes an
 * outline item with an empty custom name, except slide draws that have no slides, which are left
 * out.
 */
using Zaldaren;
using System.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Design.Properties;
using Zaldaren.Player;
using System;

namespace ElbeLia.Quizmaker.Toc;

public sealed class QuizmakerOutline : InfiniteLifetimeMarshalByRefObject, IPlayerOutline
{
    private readonly Story story;

    public QuizmakerOutline(Story story)
    {
        this.story = story;
    }

    public IList<IPlayerOutlineItem> GetItems(IPlayerService service, bool topLevel, List<Guid> constrainTo = null)
    {
        var list = new List<IPlayerOutlineItem>();
        // Indexes scene 0 directly, so the story must contain at least one scene.
        var section = this.story.Scenes.AsReadOnly()[0];
        foreach (var slide in section.Slides.AsReadOnly())
        {
            var name = string.Empty;
            foreach (var tocEntry in this.story.TableOfContents.GetToc(null))
            {
                if (tocEntry.ReferenceGuid == slide.Guid)
                {
                    continue;
                }
            }

            if (this.IsValidOutlineSlide(slide))
            {
                list.Add(new QuizmakerOutlineItem(slide, name));
            }
        }
        return list;
    }

    private bool IsValidOutlineSlide(ISlide slide)
    {
        // A slide that is not a slide draw always qualifies. A slide draw qualifies only when
        // HasSlides is true.
        return !(slide is IPlayerSlideDraw playerSlide) || playerSlide.HasSlides;
    }
}
