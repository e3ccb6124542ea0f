/*
 * Sound editor command for FormView that prefers the current question interaction's own sound over
 * the one the base audio editor command would pick. Its visibility follows whether the form view
 * has a sound. It is re-evaluated on shape selection changes and when the current slide changes.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.Shapes;
using Zaldaren.Model;
using Zaldaren.Resources;
using ElbeLia.Commands.TabCommands;
using ElbeLia.Properties;
using ElbeLia.Shapes;

namespace ElbeLia.Commands.FormViewCommands
{
    internal sealed class FormViewEditSoundCommand : RibbonAudioEditorCommand
    {
        public override string Text
        {
            get { return Properties.Resources.AndEditSound; }
        }

        public override string ToolTipTitle
        {
            get { return Properties.Resources.EditSoundToolTip; }
        }

        public FormViewEditSoundCommand()
        {
            Image = StockResources.GetSharedImage(Zaldaren.Resources.StockImages.EditSoundFile); 
            // These events make OnUpdate run again when the selection or slide changes, so
            // visibility tracks HasSound.
            Events = ProjectEvent.ShapeSelectionChanged | ProjectEvent.CurrentSlideChanged;
        }

        protected override void OnUpdate()
        {
            Visible = RibbonFormViewSoundCommand.HasSound;
            Enabled = true;
        }

        protected override ISound GetSound()
        {
            IInteractionBaseShape iib = RibbonTabQuestionCommand.GetInteraction();
            
            if(iib != null)
            {
                // The interaction's shape whose guid equals SoundGuid is used only if it is an
                // ISound.
                if ((iib.Shapes.GetShape(iib.SoundGuid) as ISound) is { } sound)
                    return sound;
            }

            // Falls back to the base lookup when there is no interaction or no matching sound
            // shape.
            return base.GetSound();
        }
    }
}
