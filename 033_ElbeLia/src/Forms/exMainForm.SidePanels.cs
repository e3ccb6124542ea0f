/*
 * Part of the main form that builds the side panels and keeps the slide side panel in step with
 * the current view and slide selection. PopulateSidePanel creates every panel once and stores the
 * triggers, slide, slide-layers and comments panels in properties that the update methods read. A
 * slide selection change may clear the triggers panel and then re-run the slide-panel update.
 * Small helpers save a dirty project on deactivation and send analytics when the accessibility
 * checker is focused in a collapsed bottom panel.
 */
using System;
using Zaldaren;
using System.Collections.Generic;
using System.Windows.Forms;
using Zaldaren.Capture;
using Zaldaren.Capture.Recording;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Controls;
using static Zaldaren.Design.Rules;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.UI;
using Zaldaren.Design.UI.SlideLayers;
using ElbeLia.Ai.SidePanel;
using ElbeLia.Commands;
using ElbeLia.Commands.Accessibility;
using ElbeLia.Forms.SidePanels;
using ElbeLia.ReviewComments;
using ElbeLia.Slides;
using ElbeLia.Triggers.Internal.View;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Forms
{
    public sealed partial class exMainForm : MainForm, IRecordingMainForm, ISubscriptionApplication
    {
        private void sb_SlideSelectionChanged(object sender, EventArgs e)
        {
            // Only reacts specially when the triggers panel exists and the sender provides
            // triggers; other senders fall straight through to UpdateSidePanels.
            if (IsTriggerSidePanelPresent && sender is ITriggerProvider)
            {
                if (sender is ISlide)
                {
                    var slide = sender as ISlide;
                    // In view 2 the slide is handed to ExSlideView and the triggers panel is left
                    // untouched.
                    if (View == 2)
                    {
                        ExSlideView.Slide = slide;
                        UpdateSidePanels();
                        return;
                    }
                    // When the first selected shape provides triggers, the method returns without
                    // clearing the triggers panel or updating the slide panel.
                    if (slide.SelectedShapes.Count > 0 && slide.SelectedShapes[0] is ITriggerProvider)
                    {
                        return;
                    }
                }
                // Any other trigger-providing sender clears the triggers panel's command target.
                TriggersSidePanelV2?.Command.Update(null);
            }
            UpdateSidePanels();
        }

        private void UpdateSidePanels()
        {
            UpdateSlideSidePanel();
        }

        private void UpdateSlideSidePanel()
        {
            if (SlideSidePanel != null)
            {
                // Enabled only when the current slide is an IStorylineSlideBase; visible only in
                // views 2, 21 and 11.
                SlideSidePanel.Enabled = ProjectProvider.CurrentSlide is IStorylineSlideBase;
                SlideSidePanel.Visible = View == 2
                                         || View == 21
                                         || View == 11;

                // View 2 takes the count from the project view, and a zero count clears the slide.
                // Views 21 and 11 derive a count of 1 or 0 from whether the current slide is a
                // storyline slide.
                if (View == 2)
                {
                    SlideSidePanel.SelectedCount = GetProjectViewSelectionCount();

                    if (SlideSidePanel.SelectedCount == 0)
                        SlideSidePanel.exSlide = null;
                    else
                        SlideSidePanel.exSlide = ProjectProvider.CurrentSlide as IStorylineSlideBase;
                }
                else if (View == 21 || View == 11)
                {
                    SlideSidePanel.exSlide = ProjectProvider.CurrentSlide as IStorylineSlideBase;
                    SlideSidePanel.SelectedCount = SlideSidePanel.exSlide != null ? 1 : 0;
                }
                // A null current slide overrides whatever the view branches set.
                if (ProjectProvider.CurrentSlide == null)
                {
                    SlideSidePanel.SelectedCount = 0;
                    SlideSidePanel.exSlide = null;
                }
            }
        }

        private int GetProjectViewSelectionCount()
        {
            // Project views that do not report a selection count count as zero.
            if (ProjectView is ISelectedSlideCountProvider selectedSlideCountProvider)
                return selectedSlideCountProvider.SelectedSlideCount;
            return 0;
        }

        private delegate void DoUpdateTriggerSidePanelDelegate(IReadOnlyList<IShape> shapes, Zaldaren.Timeline.Interfaces.Model.TimeManagerChangeReason reason);

        private void PopulateSidePanel()
        {
            if (SidePanel != null)
            {
                // Layout is suspended while the panels are added and resumed in finally even if a
                // constructor throws.
                SidePanel.SuspendLayout();
                try
                {
                    AddSidePanel(CreateQuestionSidePanel(), DockStyle.Top, 108, true);
                    AddSidePanel(CreateTriggersSidePanel(), DockStyle.Fill, 0, true);
                    // The comments and AI panels are skipped in integration test runs, so
                    // CommentsSidePanel and sidePanelAiHost stay unassigned there.
                    if (!Environment.IsIntegrationTestRun)
                    {
                        AddSidePanel(sidePanelComments, CreateCommentsSidePanel());
                        // The returned host is cast to AiSidePanelHost and kept for later use.
                        sidePanelAiHost = (AiSidePanelHost)AddSidePanel(sidePanelAi, new AiChatSidePanel());
                    }
                    AddSidePanel(CreateSlideSidePanel(), DockStyle.Bottom, 330, true);
                    AddSidePanel(CreateSlideLayersPanel(), DockStyle.Bottom, 258, true);
                }
                finally
                {
                    SidePanel.ResumeLayout();
                }
            }
        }

        private SidePanelBase CreateCommentsSidePanel()
        {
            CommentsSidePanel = new CommentsFloatableSidePanel();
            return CommentsSidePanel;
        }
        
        private static SidePanelBase CreateQuestionSidePanel()
        {
            var questionSidePanel = ApplicationRules.QuestionSidePanel;
            questionSidePanel.Command = Command.GetCommand<SidePanelInteractionCommand>();
            return (SidePanelBase)questionSidePanel;
        }

        private SidePanelBase CreateTriggersSidePanel()
        {
            TriggersSidePanelV2 = new TriggersSidePanel { Command = Command.GetCommand<SidePanelTriggersCommand>() };
            return TriggersSidePanelV2;
        }

        private SidePanelBase CreateSlideSidePanel()
        {
            SlideSidePanel = new SlideSidePanel
            {
                Command = Command.GetCommand<SidePanelSlideCommand>()
            };
            // Subscribed once, when the panel is created.
            SlideSidePanel.Command.Updated += SlideSidePanel_Updated;

            return SlideSidePanel;
        }

        private SidePanelBase CreateSlideLayersPanel()
        {
            SlideLayersPanel = new SlideLayers();
            // The presenter factory receives the panel before its command is assigned.
            slideLayersPanelPresenterFactory(SlideLayersPanel);
            SlideLayersPanel.Command = Command.GetCommand<SidePanelSlideLayersCommand>();
            return (SidePanelBase)SlideLayersPanel;
        }

        private void OnShapeButtonClicked(object sender, ShapeButtonClickEventArgs e)
        {
            if (e.Button == ShapeButton.Animation)
                ShowAnimationsTab();
        }

        private bool SaveForDeactivate()
        {
            // Short-circuit: Save is attempted only for a current, dirty project, and deactivation
            // proceeds when there is no project, nothing to save, or the save succeeds.
            return ProjectFile.Current == null
                || !ProjectFile.Current.IsDirty
                || Command.Save(false);
        }

        public delegate void ShowNotifyIconHandler(bool show);

        private void TrackAccessibilityCheckerOpenedAnalytics(Zaldaren.Windows.Forms.ICommand bottomPanelCommand, string sourceForAnalytics)
        {
            
            // FocusTab's result becomes null if the bottom panel or its tab control is missing,
            // and only true passes the check below.
            var panelTabWasFound = closablePinnableBottomPanel?.TabControl?.FocusTab(bottomPanelCommand);
            
            if (bottomPanelCommand is AccessibilityCheckerCommand && panelTabWasFound == true)
            {
                // The event is tracked only when the checker tab was found and the bottom panel is
                // collapsed.
                if (closablePinnableBottomPanel?.Collapsed ?? false)
                {
                    var args = new Dictionary<string, object>
                    {
                        { "project-id", ProjectFile.Current.Guid.ToString()},
                        { "accessibility-issue-count", Command.GetCommand<AccessibilityCheckerCommand>().IssueCount},
                        { "acc-checker-opened-source", sourceForAnalytics}
                    };
                    Zaldaren.Instances.Analytics.Track("acc-checker-opened", args);
                }
            }
        }

        static internal string CopyTemplateIfNewer(string templateFileName)
        {
            // Delegates directly to StoryFile and returns its result.
            return StoryFile.CopyTemplateIfNewer(templateFileName);
        }

        ICaptureProject IRecordingMainForm.Project => StoryFile.CurrentProject;
        string ISubscriptionApplication.ProductName => Licensee.Name;
    }
}
