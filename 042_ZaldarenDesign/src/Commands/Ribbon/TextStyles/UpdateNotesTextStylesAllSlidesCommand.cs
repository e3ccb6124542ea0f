/*
 * Extends the single-slide notes reset to every slide, in every scene, whose master is the current
 * slide's master. The result is the same reset repeated per slide under one outer undo group.
 */
using System.Linq;
using Zaldaren.Collections.Generic;
using Zaldaren.Design.Properties;
using Zaldaren.Globalization;

namespace Zaldaren.Design.Commands.Ribbon.TextStyles;

using Resources = Zaldaren.Design.Properties.Resources;

public class UpdateNotesTextStylesAllSlidesCommand : UpdateNotesTextStylesCommand
{
    public override string ToolTipTitle => Resources.ApplyNormalAllSlidesToolTip;

    /// <summary>
    /// The menu text names the current master and receives null when there is no current slide or
    /// master.
    /// </summary>
    public override string Text => string.Format(Resources.ApplyNormalAllSlides, ProjectProvider.CurrentSlideBase?.RootSlide.MasterSlide?.Name);

    protected override void OnExecute(params object[] values)
    {
        var theme = ProjectProvider.CurrentSlideBase?.RootSlide.MasterSlide;

        // Without a current master there is no set of slides to target, so nothing happens.
        if (theme == null) return;

        // Each slide's own undo group from ApplyNormal nests inside this group, so one undo
        // reverts all the slides.
        using (UndoManager.BeginUndoGrouping(Resources.ApplyTextStyleCommandTransactionName))
        {
            foreach (var scene in Project.GetAllScenes())
            {
                foreach (var slide in scene.Slides.Where(slide => slide.MasterSlide == theme))
                {
                    ApplyNormal(slide);
                }
            }
        }
    }
}
