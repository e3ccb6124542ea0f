/*
 * Ribbon button that opens the reporting and tracking dialog on its Advanced tab, showing the
 * current project's quiz manager and a copy of its LMS data.
 */
using Zaldaren.Resources;
using ElbeLia.Properties;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Publish;

namespace ElbeLia.Commands.Slides.ResultSlides
{
    internal sealed class RibbonResultSlidesLmsTrackingCommand : BaseCommand
    {
        public override string Text
        {
            get
            {
                return Zaldaren.Design.Properties.Resources.LmsLrsTrackingTwoLines;
            }
        }

        public override string ToolTipTitle
        {
            get
            {
                return Zaldaren.Design.Properties.Resources.LmsLrsTrackingToolTip;
            }
        }

        internal RibbonResultSlidesLmsTrackingCommand()
        {
            Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged;
            Image = StockResources.GetSharedImage( StockImages.iLightningSmall16 );
            QuickAccessKey = "L";
        }

        protected override void OnExecute( params object[] values )
        {
            // The LMS data is injected into the publish settings string only when Show returns
            // true. On any other result the project is not updated here.
            ILmsData lmsData = StoryFile.CurrentProject.CreateLmsDataSnapshot();

            if ( ReportingTrackingDialog.Show( StoryFile.CurrentProject.QuizManager, lmsData, new ReportingOptions( true, ReportingOptions.Tab.Advanced ) ) )
            {
                StoryFile.CurrentProject.InjectLmsDataIntoPublishSettingsString( lmsData );
            }
        }

        protected override void OnUpdate()
        {
        }
    }
}
