/*
 * Wraps one potential issue for the error list, passing most properties straight through to it and
 * adding display text such as slide, shape and language names. Setting LayoutAction applies a fix
 * to a text shape inside one undo group: the previous action is undone from its saved IssueState,
 * then the new action is invoked and its returned state is kept for the next change. The view
 * model joins that undo group itself, and Save, Restore, GetObjectData and SetObjectData let the
 * history snapshot and bring back the action and state. Resolve and Unresolve update both the
 * issue and the owning list.
 */
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Collections;
using Zaldaren.Design.Commands;
using Zaldaren.Design.ErrorList.Actions;
using Zaldaren.Design.ErrorList.Commands;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Drawing;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Model;
using Zaldaren.Translation;
using Zaldaren.Undo;
using Zaldaren.Utility;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Input;

namespace Zaldaren.Design.ErrorList.ViewModel
{
    using Resources = Zaldaren.Design.Properties.Resources;

    public sealed class IssueViewModel : NotifyPropertyChangedSource, IIssueViewModel, IPotentialIssue, IHistoryData
    {
        private readonly IPotentialIssue issue;
        private readonly IErrorListViewModel errorListViewModel;
        private IssueState issueLayoutState;
        private ILayoutAction layoutAction;

        /// <summary>
        /// Calls issue.Unresolve directly rather than this.Unresolve, so the owning list is not
        /// notified while the view model is being constructed.
        /// </summary>
        public IssueViewModel(IPotentialIssue issue, IErrorListViewModel errorListViewModel)
        {
            this.issue = issue;
            this.errorListViewModel = errorListViewModel;

            ApplyIssueActionCommand = new ApplyIssueActionCommand(this);
            ResetIssueActionCommand = new ResetIssueActionCommand(this);

            issue.Unresolve();
        }

        public IssueSeverity Severity
        {
            get { return issue.Severity; }
        }

        public IssueCode Code
        {
            get { return issue.Code; }
        }

        public string Description
        {
            get { return issue.Description; }
        }

        public IScene Scene
        {
            get { return issue.Scene; }
        }

        public ISlideBase Slide
        {
            get { return issue.Slide; }
        }

        public IShape Shape
        {
            get { return issue.Shape; }
        }

        public ILanguage Language
        {
            get { return issue.Language; }
        }

        public IList<ILanguage> Languages { get; set; } = new List<ILanguage>();

        /// <summary>
        /// With two or more Languages, shows their count through a resource format string (for
        /// example, 3 languages fills the format with 3). Otherwise it shows the issue's own
        /// language name, or null when the issue has no language.
        /// </summary>
        public string LanguageName
        {
            get
            {
                if (Languages.Count > 1)
                {
                    return string.Format(Resources.ErrorListLanguagesCount, Languages.Count);
                }

                return Language?.DisplayName;
            }
        }

        public bool Suppress
        {
            get { return issue.Suppress; }
            set
            {
                // Only a real change is written through and announced, so setting the same value
                // again raises no notifications.
                if (issue.Suppress != value)
                {
                    issue.Suppress = value;
                    NotifyPropertiesChanged();
                }
            }
        }

        private static class SerializationConstants
        {
            public const string LayoutAction = "layoutAction";
            public const string LayoutState = "layoutState";
        }

        public bool IsResolved
        {
            get { return issue.IsResolved; }
        }

        /// <summary>
        /// Does nothing while no layout action is chosen. Otherwise it marks the issue resolved
        /// with that action's type.
        /// </summary>
        public void Resolve()
        {
            if (LayoutAction != null)
            {
                Resolve(LayoutAction.Type);
            }
        }

        /// <summary>
        /// The issue is updated first, so the owning list and anyone listening to IsResolved see
        /// the new state.
        /// </summary>
        public void Resolve(LayoutActionType layoutActionType)
        {
            issue.Resolve(layoutActionType);

            errorListViewModel.ResolvedIssue(this);
            NotifyPropertyChanged(nameof(IsResolved));
        }

        public void Unresolve()
        {
            issue.Unresolve();

            errorListViewModel.UnresolveIssue(this);
            NotifyPropertyChanged(nameof(IsResolved));
        }

        /// <summary>
        /// Only text shapes produce analytics. The shape's own properties are extended with the
        /// issue code and the chosen action type (null when there is none). Once an action has run,
        /// the shape bounds saved in issueLayoutState are added too, each rounded to a whole
        /// number; for example, a left of 10.6 becomes 11.
        /// </summary>
        public IDictionary<string, object> CreateAnalyticsProperties()
        {
            var textShape = Shape as ITextBoxBase;
            if (textShape != null)
            {
                var properties = textShape.CreateAnalyticsProperties();
                properties["code"] = Code.ToHumanReadableString();
                properties["layout_action_type"] = LayoutAction?.Type.ToHumanReadableString();

                if (issueLayoutState != null)
                {
                    var shapeBounds = Rectangle.Round(issueLayoutState.Location);
                    properties["layout_action_shape_left"] = shapeBounds.Left;
                    properties["layout_action_shape_top"] = shapeBounds.Top;
                    properties["layout_action_shape_width"] = shapeBounds.Width;
                    properties["layout_action_shape_height"] = shapeBounds.Height;
                }

                return properties;
            }

            return null;
        }

        public void Refresh()
        {
            errorListViewModel.Refresh();
        }

        public void ShareFeedback(System.Windows.UIElement button)
        {
            ShareFeedbackViewModel.ShowFor(this, button);
        }

        public string Details
        {
            get { return issue.Details; }
        }

        public bool Passed
        {
            get { return issue.Passed; }
        }

        public ILayoutAction LayoutAction
        {
            get { return layoutAction; }
            set
            {
                // Setting the same action again is ignored. Because all the work sits inside the
                // text-box check, a set on an issue whose shape is not an ITextBoxBase leaves the
                // field unchanged.
                if (LayoutAction != value)
                {
                    var textBoxBase = issue.Shape as ITextBoxBase;
                    if (textBoxBase != null)
                    {
                        // Brings the issue's slide and language into view before the shape is
                        // changed.
                        ShowIssue();

                        var manager = textBoxBase.UndoManager;
                        // The undo step is named after the new action, or after the reset text
                        // when the action is being cleared. Adding this object alongside the shape
                        // means undo also brings back the chosen action and state through Save and
                        // Restore.
                        using (var step = manager.BeginUndoGrouping(value?.Description ?? Resources.ErrorListLayoutActionReset))
                        {
                            step.Add(this);
                            step.Add(textBoxBase);

                            // Layout and the shape's own undo recording are suspended while the
                            // old action is undone and the new one is applied.
                            using (textBoxBase.BeginUpdating(suspendLayout: true, suspendUndo: true))
                            {
                                // The old action is undone from the state it captured, before the
                                // field is replaced. Without this, the new action would be applied
                                // on top of the old one's changes.
                                if (issueLayoutState != null)
                                {
                                    LayoutAction?.Restore(textBoxBase, issueLayoutState);
                                }

                                layoutAction = value;
                                NotifyPropertyChanged(nameof(LayoutAction));
                                // The state returned by Invoke is what the next change restores
                                // from. It is null when the action is cleared.
                                issueLayoutState = LayoutAction?.Invoke(textBoxBase);
                                // Clearing the action also unresolves the issue. A non-null action
                                // does not resolve it here; that is done through Resolve.
                                if (value == null)
                                {
                                    Unresolve();
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Forgets the action and its saved state without restoring the shape and outside any undo
        /// group, then unresolves the issue and tells the list.
        /// </summary>
        public void Reset()
        {
            layoutAction = null;
            issueLayoutState = null;
            Unresolve();
        }

        /// <summary>
        /// Commits pending edits on the current slide view, if there is one, and switches the
        /// project's display language to the issue's language before the issue shows itself.
        /// </summary>
        public void ShowIssue()
        {
            BaseCommand.SlideView?.Commit(updateCurrentSlide: true, noMasterThumbsUpdate: false);
            ProjectProvider.Current.Languages.SetDisplayLanguage(issue.Language,
                DisplayLanguageChangeReason.IssueShown);
            issue.Show(errorListViewModel);
        }

        /// <summary>
        /// Only the scroll-bars-added code counts as fixable by a layout action, and CanShowActions
        /// and IsBulkSelectable both follow this value.
        /// </summary>
        public bool IsResolvable
        {
            get
            {
                return issue.Code == IssueCode.TextScrollBarsAdded;
            }
        }

        public bool CanShowActions
        {
            get { return IsResolvable; }
        }

        public bool IsBulkSelectable
        {
            get { return IsResolvable; }
        }

        /// <summary>
        /// The checked state lives in the list's shared bulk selection, not in this object;
        /// NotifyBulkSelectionChanged re-raises it when that selection changes.
        /// </summary>
        public bool IsBulkChecked
        {
            get { return errorListViewModel.BulkSelection.IsChecked(this); }
            set { errorListViewModel.BulkSelection.SetChecked(this, value); }
        }

        public string BulkSelectAutomationName
        {
            get { return string.Format(Resources.ErrorListBulkSelectRowAutomationName, ShapeName, SlideName); }
        }

        /// <summary>
        /// Null for eligible rows, so only ineligible rows get the explanatory help text.
        /// </summary>
        public string BulkSelectHelpText
        {
            get
            {
                return IsBulkSelectable
                    ? null
                    : Resources.ErrorListBulkSelectIneligibleHelpText;
            }
        }

        public ICommand ApplyIssueActionCommand { get; }

        public ICommand ResetIssueActionCommand { get; }

        public string SceneName
        {
            get
            {
                return Scene != null ? Scene.DisplayName.RemoveWhitespace() : string.Empty;
            }
        }

        /// <summary>
        /// An issue raised on a shape state resolves to the slide that owns that state's shape. A
        /// slide that is not its own root is shown as the root's name followed by its own name in
        /// brackets; for example, Intro and Layer 2 give "Intro [Layer 2]" before whitespace is
        /// removed.
        /// </summary>
        public string SlideName
        {
            get
            {
                ISlideBase slide = Slide;
                var slideState = slide as IShapeState;
                if (slideState != null)
                {
                    slide = slideState.Shape.Slide;
                }
                if (slide != null)
                {
                    var baseSlide = slide;
                    string slideName = baseSlide.RootSlide.DisplayName;
                    if (baseSlide.RootSlide != baseSlide)
                    {
                        slideName += " [" + baseSlide.DisplayName + "]";
                    }
                    return slideName.RemoveWhitespace();
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Has three forms. If the shape's slide is a shape state and the shape is the state shape,
        /// the result is its type plus the state name. Any other shape on a state gives the owner's
        /// type, the state name and the shape's own type. A shape on an ordinary slide gives its
        /// type alone.
        /// </summary>
        public string ShapeName
        {
            get
            {
                if (Shape != null)
                {
                    var shapeState = Shape.Slide as IShapeState;
                    if (shapeState != null)
                    {
                        if (Shape.IsStateShape)
                        {
                            return (Shape.TypeName + " [" + shapeState.Name + "]").RemoveWhitespace();
                        }
                        return $"{shapeState.Shape.TypeName} [{shapeState.Name}] [{Shape.TypeName}]".RemoveWhitespace();
                    }

                    return Shape.TypeName.RemoveWhitespace();
                }
                return string.Empty;
            }
        }

        public ISlide Group
        {
            get { return Slide?.RootSlide; }
        }

        public bool IsPartOfGroup { get; set; }

        /// <summary>
        /// Shows the issue against the given list rather than the owning one, without the slide
        /// commit and language switch that ShowIssue performs.
        /// </summary>
        public void Show(IErrorListViewModel viewModel)
        {
            issue.Show(viewModel);
        }

        public void NotifySceneNameChanged()
        {
            NotifyPropertyChanged(nameof(SceneName));
        }

        public void NotifySlideNameChanged()
        {
            NotifyPropertyChanged(nameof(SlideName));
            NotifyPropertyChanged(nameof(BulkSelectAutomationName));
        }

        public void NotifyShapeNameChanged()
        {
            NotifyPropertyChanged(nameof(ShapeName));
            NotifyPropertyChanged(nameof(Description));
            NotifyPropertyChanged(nameof(BulkSelectAutomationName));
        }

        public void NotifyBulkSelectionChanged()
        {
            NotifyPropertyChanged(nameof(IsBulkChecked));
        }

        /// <summary>
        /// Writes the action and its state under fixed keys that SetObjectData reads back; either
        /// value may be null.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(SerializationConstants.LayoutAction, layoutAction);
            info.AddValue(SerializationConstants.LayoutState, issueLayoutState);
        }

        /// <summary>
        /// Sets the fields directly, bypassing the LayoutAction setter, so no Restore or Invoke
        /// runs on the shape and no notification is raised here.
        /// </summary>
        public void SetObjectData(SerializationInfo info, StreamingContext context)
        {
            layoutAction = (ILayoutAction)Zaldaren.Runtime.Serialization.Serialization.GetValue(info,
                SerializationConstants.LayoutAction, typeof(ILayoutAction));

            issueLayoutState = (IssueState)Zaldaren.Runtime.Serialization.Serialization.GetValue(info,
                SerializationConstants.LayoutState, typeof(IssueState));
        }

        public IHistoryState Save()
        {
            return HistoryState.FromISerializable(this, true);
        }

        /// <summary>
        /// Raises a LayoutAction notice only when the restored action differs from the current one;
        /// IsResolved is not re-raised.
        /// </summary>
        public void Restore(IHistoryState state)
        {
            ILayoutAction oldLayoutAction = LayoutAction;
            var context = new StreamingContext(StreamingContextStates.Other, state);
            SetObjectData(state.Info, context);
            if (oldLayoutAction != LayoutAction)
            {
                NotifyPropertyChanged(nameof(LayoutAction));
            }
        }
    }
}
