/*
 * Table of contents built from the Quizmaker story's own flat TOC slide list rather than from
 * scenes. IsTocScene always returns false, and GetTocSlides returns the same story list for any
 * scene. Project is resolved from the current project provider and cast to QuizmakerStory, so the
 * casts throw for any other project type.
 */
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Publish.Player.Toc.Model;
using Zaldaren.Runtime.Serialization;
using System;

namespace ElbeLia.Quizmaker;

[Serializable]
internal sealed class QuizmakerTableOfContents : TableOfContents
{
    internal QuizmakerTableOfContents(IProject project) : base(project)
    {
    }

    internal QuizmakerTableOfContents(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    internal QuizmakerTableOfContents(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    public override void SyncToc(IEnumerable tocOrder)
    {
        // On the first sync there are no entries yet. An old tree is built from the given order
        // purely as a source of overridden names, and the new entries are then rebuilt from the
        // story. Later syncs go through the base logic.
        if (this.Entries is null)
        {
            var oldTree = new TocEntries(tocOrder, this);
            this.Entries = this.SyncTocToProject(tocOrder, oldTree);
        }
        else
        {
            base.SyncToc(tocOrder);
        }
    }

    public override IProject Project => ProjectProvider.Current;

    protected override void ResetTocCore()
    {
        // Resetting clears HiddenInToc on every TOC slide, making each one visible again.
        var quizmakerStory = (QuizmakerStory)this.Project;
        foreach (ISlide slide in quizmakerStory.GetToc())
        {
            slide.HiddenInToc = false;
        }
    }

    protected override void ConvertLegacyFormatToNewFormat(ITocEntries tocEntries, IProject project)
    {
    }

    protected override ITocEntries SyncTocToProject(IEnumerable tocOrder, ITocEntries oldTree, bool force = false)
    {
        var newEntries = new List<ITocEntry>();
        var quizmakerStory = (QuizmakerStory)this.Project;
        foreach (ISlide slide in quizmakerStory.GetToc())
        {
            // Entries are rebuilt one per TOC slide, in the story's order. The first old entry
            // with the same guid and an overridden name donates that name. For example, if slide G
            // has old entries [G not overridden, G overridden "Intro"], the first is skipped and
            // the new entry is named "Intro".
            var tocEntry = new QuizmakerTocSlideEntry(slide);

            // Let's check the old tree to see if the name has been overriden as the new tree does not contain a definition of this yet.
            foreach (var oldTocEntry in oldTree)
            {
                if (oldTocEntry.ReferenceGuid == slide.Guid && oldTocEntry.NameOverridden)
                {
                    tocEntry.Name = oldTocEntry.Name;
                    break;
                }
            }
            newEntries.Add(tocEntry);
        }

        var newTree = new TocEntries(this);
        newTree.AddRange(newEntries);
        return newTree;
    }

    protected override bool IsTocScene(IScene scene)
    {
        return false;
    }

    protected override IEnumerable<ISlide> GetTocSlides(IScene scene)
    {
        return ((QuizmakerStory)this.Project).GetToc().OfType<ISlide>();
    }
}
