/*
 * Ribbon button that shows the current quiz's submission type and opens a tracking options popup.
 * Its label and large icon follow the quiz's submission type. With no quiz it falls back to an
 * empty label and a stock checkbox icon. The popup is made on first request and disposed with the
 * command.
 */
using System;
using Zaldaren.Resources;
using ElbeLia.Properties;
using ElbeLia.Commands.TabCommands;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Publish;

namespace ElbeLia.Commands.Slides.ResultSlides
{
    internal sealed class RibbonResultSlidesTrackingCommand : BaseCommand, IRibbonPopupCommand
    {
        private TrackingOptionsRibbonPopup popup;

        public override string Text
        {
            get
            {
                IQuiz trackingOptions = RibbonTabResultCommand.GetQuiz();

                if ( trackingOptions == null )
                {
                    return string.Empty;
                }

                string text = trackingOptions.QuizSubmissionType.ToButtonDisplayString();

                //Add space after text if on button. Leave it out if it is button dropdown.
                string suffix = text.EndsWith( System.Environment.NewLine, StringComparison.Ordinal ) ? string.Empty : " ";

                return text + suffix;
            }
        }

        public override string ToolTipTitle
        {
            get
            {
                return Resources.QuizTypeSelectionToolTip;
            }
        }


        internal RibbonResultSlidesTrackingCommand()
        {
            // The constructor sets the same icon that OnUpdate computes, so the button has an
            // image before its first update.
            Image = RibbonTabResultCommand.GetQuiz()?.QuizSubmissionType.ToLargeIcon() ?? StockResources.GetSharedImage(StockImages.iWebAudioCheckboxLarge32 );
            Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged;
            QuickAccessKey = "A";
        }

        protected override void OnExecute( params object[] values )
        {
        }


        public Zaldaren.Windows.Forms.Ribbon.IRibbonPopup Popup
        {
            get
            {
                // The popup is built on first access and reused after that. Dispose releases it
                // and clears the field.
                return popup ?? (popup = new TrackingOptionsRibbonPopup());
            }
        }

        protected override void OnUpdate()
        {
            // Only the icon is refreshed here. Text is recomputed from the quiz each time it is
            // read.
            Image = RibbonTabResultCommand.GetQuiz()?.QuizSubmissionType.ToLargeIcon() ?? StockResources.GetSharedImage(StockImages.iWebAudioCheckboxLarge32 );
        }

        protected override void Dispose( bool disposing )
        {
            base.Dispose( disposing );

            if ( disposing )
            {
                if ( popup != null )
                {
                    popup.Dispose();
                    popup = null;
                }
            }
        }
    }
}
