/*
 * Copies the current slide's transition and duration to related slides inside one undo group. For
 * a slide with sub-slides, each sub-slide other than the slide itself receives a clone. Otherwise
 * the default theme's master slides with the same role receive it, their layouts reset their
 * transitions, and every slide in every scene with that master role resets its own.
 */
using Zaldaren.Collections.Generic;
using Zaldaren.Design.Transitions;
using Zaldaren.Enums;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class RibbonTransitionApplyToAll : BaseCommand
    {
        public override string Text => Properties.Resources.RibbonTransitionApplyToAllText;
        public override string ToolTipTitle => Zaldaren.Resources.Properties.Resources.TransitionApplyToAllToolTip;

        internal RibbonTransitionApplyToAll()
        {
            this.Image = StockResources.GetSharedImage(StockImages.TransitionApplyToAll);
            this.Events = ProjectEvent.CurrentProjectChanged | 
                          ProjectEvent.CurrentSlideChanged |
                          ProjectEvent.SlideTransitionChanged;
            this.Visible = true;
            this.Enabled = false;            
            this.QuickAccessKey = "L";
        }

        protected override void OnExecute(params object[] values)
        {
            // Both checks guard the dereferences below; with no project or no current slide,
            // nothing happens.
            if(Project != null && ProjectProvider.CurrentSlideBase != null)
            {                
                var slide = ProjectProvider.CurrentSlideBase;             
                // Transition, master role and duration are captured before any writes. The source
                // slide matches its own master role and is reset in the scene loop, so reading
                // these values afterwards would lose them.
                var transition = slide.Transition;
                var slideMasterRole = slide.MasterSlide.MasterRole;
                var duration = slide.TransitionDuration;
                // The wait cursor covers the loops below, which can visit every slide of every
                // scene.
                using (new WaitCursor())
                {                    
                    using (CommandBase.UndoManager.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.SlideTransitionTransactionName))
                    {                       
                        var subSlideParent = slide as ISubSlide;
                        if (subSlideParent != null)
                        {
                            foreach (var subSlide in subSlideParent.SubSlides)
                            {
                                // Skips the parent if it appears in its own SubSlides list.
                                if (!ReferenceEquals(subSlide, subSlideParent))
                                {
                                    // Clone gives each target its own transition object instead of
                                    // sharing the source instance.
                                    subSlide.Transition = transition.Clone();
                                    subSlide.TransitionDuration = duration;
                                }
                            }
                        }
                        else
                        {
                            // Only masters of Project.DefaultTheme are considered; masters in
                            // other themes keep their transitions.
                            foreach (var masterSlide in Project.DefaultTheme.MasterSlides)
                            {
                                if (masterSlide.Role == slideMasterRole)
                                {
                                    masterSlide.Transition = transition.Clone();
                                    masterSlide.TransitionDuration = duration;
                                    foreach (var layout in masterSlide.Layouts)
                                    {
                                        layout.ResetTransition();
                                    }
                                }
                            }

                            // This runs after the masters have received their clones, so resetting
                            // the source slide here no longer affects the copied values.
                            foreach (var scene in Project.GetAllScenes())
                            {
                                foreach (var otherSlide in scene.Slides)
                                {
                                    if (otherSlide.MasterRole == slideMasterRole)
                                    {
                                        otherSlide.ResetTransition();
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        protected override void OnUpdate()
        {
            this.Visible = true;
            // Enabled only with a project and a current slide, and only while neither a shape
            // state nor slide drawing is being edited.
            this.Enabled = HasProject && ProjectProvider.CurrentSlide != null 
                           && !EditingShapeState  && !EditingSlideDraw;
        }
    }
}
