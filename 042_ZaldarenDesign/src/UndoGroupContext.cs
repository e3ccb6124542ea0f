/*
 * Captures where the user is in the designer and restores that position after an undo or redo
 * step. The constructor records the view, display language, scene, slide, selected time manager,
 * shape container, selected slides and selected shapes. It stores identities as GUIDs, so objects
 * that were replaced or removed can be looked up again. Restore runs in a fixed order: scene,
 * slide, view, language, time manager, shape container, selected slides, then shape selection on
 * the stage. The main form gets the context last.
 */
#region Imports

using System;
using System.Linq;
using Zaldaren.Collections;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.UI;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Globalization;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Translation;
using Zaldaren.Undo;

#endregion

namespace Zaldaren.Design
{
    /// <summary>
    /// This UndoGroupContext implementation stores the current Project, Scene, Slide, Selected Slides, TimeManager and ShapeContainer GUIDs of those
    /// collection items, and provides a method to restore those collection items using the stored GUIDs.
    /// </summary>
    internal sealed class UndoGroupContext : IUndoGroupContext
    {
        /// <summary>
        /// These view codes are compared with Commands.Command.View in both the constructor and
        /// Restore.
        /// </summary>
        private const int PreviewView = 3;
        private const int SlideView = 11;
        private const int MasterView = 12;

        private readonly int view;
        private readonly ILanguage language;
        public ILanguage Language => language;
        private readonly Guid sceneGuid;
        private readonly Guid slideGuid;
        /// <summary>
        /// Both GUID collections are filled once in the constructor and only read by Restore.
        /// </summary>
        private readonly GuidCollection selectedSlideGuids = new GuidCollection(true);
        private readonly GuidCollection selectedShapeGuids = new GuidCollection(true);
        private readonly Guid shapeContainerGuid;
        private readonly Guid timeManagerGuid;

        internal UndoGroupContext()
        {
            view = Commands.Command.View;

            // When the context is captured during preview, the view in effect before preview is
            // stored. Restore then never returns the user to preview.
            if (view == PreviewView)
            {
                view = Commands.PreviewCommand.lastView;
            }

            // The language is captured only for multi-language projects. In any other project it
            // stays null, and Restore skips the language step.
            if (ProjectProvider.Current?.IsMultiLanguageProject == true)
            {
                language = ProjectProvider.Current.Languages.DisplayLanguage;
            }
            sceneGuid = ProjectProvider.CurrentScene?.Guid ?? Guid.Empty;
            var slide = ProjectProvider.CurrentSlide;
            slideGuid = slide?.Guid ?? Guid.Empty;
            // Both GUIDs stay Empty unless the current slide has a selected time manager. Restore
            // treats Empty as "nothing to restore".
            timeManagerGuid = Guid.Empty;
            shapeContainerGuid = Guid.Empty;
            var timeManager = slide?.RootSlide.TimeManagerController.SelectedTimeManager;
            if (timeManager is not null)
            {
                timeManagerGuid = timeManager.Guid;
                // A shape container that is the time manager itself is not recorded separately.
                // Restore already reselects it through timeManagerGuid.
                if (ProjectProvider.CurrentShapeContainer is not null && !ReferenceEquals(ProjectProvider.CurrentShapeContainer, timeManager))
                {
                    shapeContainerGuid = ProjectProvider.CurrentShapeContainer.Guid;
                }
            }

            selectedShapeGuids.Clear();
            foreach (var shape in FormatterContext.Shapes)
            {
                selectedShapeGuids.Add(shape.Guid);
            }

            selectedSlideGuids.Clear();
            foreach (var slideBase in FormatterContext.Slides)
            {
                selectedSlideGuids.Add(slideBase.Guid);
            }
        }

        public void Restore()
        {
            // The scene is looked up by GUID because undo may have replaced the scene object. If
            // the scene no longer exists and is still current, the current scene is cleared.
            // Otherwise the current scene is left alone.
            var scene = ProjectProvider.Current.GetScene(sceneGuid);
            if (scene is null)
            {
                if (ProjectProvider.CurrentScene?.Guid == sceneGuid)
                {
                    ProjectProvider.CurrentScene = null;
                }
            }
            else
            {
                ProjectProvider.CurrentScene = scene;
            }

            // The slide is resolved inside the scene restored above, so the scene must be set
            // first.
            var slide = ProjectProvider.CurrentScene?.GetSlide(slideGuid);

            if (slide is null)
            {
                // Master slides and their layouts live in the default theme, not in any scene. A
                // current master or layout with the stored GUID is therefore kept rather than
                // cleared when the scene lookup fails.
                var masterLayouts = ProjectProvider.Current.DefaultTheme.MasterSlides.SelectMany(masterSlide =>
                    masterSlide.Layouts.Cast<IBaseLayout>().Append<IBaseLayout>(masterSlide));
                if (ProjectProvider.CurrentSlide?.Guid == slideGuid && masterLayouts.All(layout => layout.Guid != slideGuid))
                {
                    ProjectProvider.CurrentSlide = null;
                }
            }
            else
            {
                ProjectProvider.CurrentSlide = slide;
            }

            // The view is set after the scene and slide so that the view switch sees the restored
            // slide.
            Commands.Command.View = view;

            // The language is reapplied only if the project still contains it.
            if (language is not null && ProjectProvider.Current.Languages.Contains(language))
            {
                ProjectProvider.Current.Languages.SetDisplayLanguage(language, DisplayLanguageChangeReason.UndoRedo);
            }

            if (ProjectProvider.CurrentSlide is { } currentSlide)
            {
                // The slide itself is the default time manager. If a stored GUID no longer
                // resolves, selection falls back to the slide as well.
                ITimeManager? timeManager = currentSlide as ITimeManager;
                if (timeManagerGuid != Guid.Empty)
                {
                    timeManager = currentSlide.GetTimeManager(timeManagerGuid) ?? currentSlide as ITimeManager;
                }
                currentSlide.TimeManagerController.SetSelectedTimeManager(timeManager, Zaldaren.Timeline.Interfaces.Model.TimeManagerChangeReason.Selected);

                if (shapeContainerGuid != Guid.Empty)
                {
                    IShapeCollection? shapeCollection = null;
                    // When a layer (sub-slide) is the selected time manager, its own shapes are
                    // searched for the state. Otherwise the slide's shapes are searched. If no
                    // state matches the GUID, the current shape container stays unchanged.
                    if (!ReferenceEquals(timeManager, currentSlide) && timeManager is ISubSlide subSlide)
                    {
                        shapeCollection = subSlide.Shapes;
                    }
                    shapeCollection ??= currentSlide.Shapes;
                    var state = shapeCollection.SelectMany(shape => shape.States).FirstOrDefault(state => state.Guid == shapeContainerGuid);
                    if (state is not null)
                    {
                        ProjectProvider.CurrentShapeContainer = state;
                    }
                }
            }

            if (Commands.Command.View == MasterView)
            {
                // Slide selection is rebuilt from GUIDs. In master view it is resolved against the
                // theme's master slides, and otherwise against the current scene. GUIDs that no
                // longer resolve are dropped, and with no current scene the selection is empty.
                FormatterContext.Slides = selectedSlideGuids.Cast<Guid>().Select(selectedSlideGuid => ProjectProvider.Current.DefaultTheme.MasterSlides.GetSlide(selectedSlideGuid)).Where(selectedSlide => selectedSlide is not null).ToList();
            }
            else
            {
                FormatterContext.Slides = ProjectProvider.CurrentScene is null ? [] : selectedSlideGuids.Cast<Guid>().Select(selectedSlideGuid => ProjectProvider.CurrentScene.GetSlide(selectedSlideGuid)).Where(selectedSlide => selectedSlide is not null).ToList();
            }

            if (Windows.Forms.Forms.MainFormBase.Current is MainForm mainForm)
            {
                // Shape selection is restored only in slide or master view, and only when a stage
                // exists.
                if (Commands.Command.View == SlideView || Commands.Command.View == MasterView)
                {
                    var stage = Commands.BaseCommand.SlideView?.Stage;
                    if (stage is not null)
                    {
                        // The Begin/End pair wraps all the selection changes below. The finally
                        // block makes sure EndSelection runs even if a select call throws.
                        stage.Layers.BeginSelection(ShapeSelectionReason.Restore);
                        try
                        {
                            stage.Layers.ClearSelection(ShapeSelectionReason.Restore);
                            // Shapes in the current selection that were not selected when the
                            // context was captured are deselected. The rest are selected again.
                            foreach (IShape shape in FormatterContext.Shapes)
                            {
                                if (!selectedShapeGuids.Contains(shape.Guid))
                                {
                                    shape.Deselect(ShapeSelectionReason.Restore);
                                    continue;
                                }
                                shape.Select(ShapeSelectionReason.Restore);
                            }

                            var activeSlideBase = stage.ActiveSlideBase;
                            // Each stored GUID is also resolved on the active slide, which catches
                            // shapes missing from the current selection. For example, if a stored
                            // group is selected, all of its children are deselected so that only
                            // the group remains selected.
                            foreach (Guid guid in selectedShapeGuids)
                            {
                                var shape = activeSlideBase?.Shapes.GetShape(guid);
                                shape?.Select(ShapeSelectionReason.Restore);
                                if (shape?.Selected == true)
                                {
                                    if (shape is IGroup group)
                                    {
                                        foreach (var child in group.GetAllChildren(false))
                                        {
                                            child.Deselect(ShapeSelectionReason.Restore);
                                        }
                                    }
                                }
                            }
                        }
                        finally
                        {
                            stage.Layers.EndSelection();
                        }

                        // The text editor is told about the new selection so its formatting state
                        // matches.
                        stage.RtfEditor.NotifyFormattingChanged();
                    }
                }
                // The main form is handed the context last, after the model and stage are fully
                // restored. This step runs only when the current main form is a MainForm.
                mainForm.RestoreUndoGroupContext(this);
            }
        }
    }
}
