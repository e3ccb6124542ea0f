/*
 * Ribbon popup command for transition effect options; it has no action of its own. OnUpdate
 * enables it only when a project and current slide exist, no shape or slide drawing is being
 * edited, and TransitionContext reports a transition that TransitionItem says has options. The
 * image follows the current transition.
 */
using Zaldaren.Design.Transitions;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class RibbonTransitionEffectOptionsCommand : BaseCommand, IRibbonPopupCommand
    {
        public override string Text => Properties.Resources.RibbonTransitionEffectOptionsCommandText;
        public override string ToolTipTitle => string.Empty;

        internal RibbonTransitionEffectOptionsCommand()
        {
            this.Image = Zaldaren.Resources.Properties.Resources.TransitionFade;            
            this.Events = ProjectEvent.CurrentProjectChanged | 
                          ProjectEvent.CurrentSlideChanged |
                          ProjectEvent.SlideTransitionChanged |
                          ProjectEvent.TimeManagerChanged;
            this.Enabled = false;            
        }

        protected override void OnExecute(params object[] values)
        {
            
        }

        protected override void OnUpdate()
        {
            var transition = TransitionContext.SlideTransition;
            this.Visible = true;
            // transition.Value is only read after the null check has passed, because &&
            // short-circuits.
            this.Enabled = HasProject && ProjectProvider.CurrentSlideBase != null 
                           && !EditingShapeState && !EditingSlideDraw && transition != null && TransitionItem.HasOptions(transition.Value);      
                      
            // GetValueOrDefault avoids a throw when the transition is null and shows the image for
            // the default enum value instead.
            this.Image = TransitionItem.GetImage(transition.GetValueOrDefault());
        }

        private TransitionOptionsRibbonPopup popup;

        /// <summary>
        /// The popup is created on first read and reused afterwards.
        /// </summary>
        public IRibbonPopup Popup => this.popup ?? (this.popup = new TransitionOptionsRibbonPopup());          
    }
}
