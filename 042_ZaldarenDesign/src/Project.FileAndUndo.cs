using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Autofac;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Translation;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using DataObject = System.Windows.Forms.DataObject;
using IClipboard = Zaldaren.Model.IClipboard;

namespace Zaldaren.Design
{
    /// <summary>
    /// The project's file, undo and redo through the file's undo manager, its title and the walks
    /// over its scenes, slides, shapes and triggers.
    /// </summary>
    public abstract partial class Project
    {
        private IProjectFile projectFile;

        public Guid Guid => guid;

        public IProjectFile ProjectFile
        {
            get => projectFile;
            set => projectFile = value;
        }

        public IUndoManager UndoManager => projectFile?.UndoManager;

        public string Directory => string.IsNullOrEmpty(projectFile?.FileName) ? string.Empty : Path.GetDirectoryName(projectFile.FileName);

        /// <summary>
        /// Marks the project file changed; force marks it even while dirtying is suspended.
        /// </summary>
        public void MakeDirty(bool force = false)
        {
            projectFile?.MakeDirty(force);
        }

        public bool IsMultiLanguageProject => Languages.Count > 1;

        public RadioButtonStyle DefaultRadioStyle { get; set; }

        public CheckBoxStyle DefaultCheckStyle { get; set; }

        public bool AutofitSettingsUpgraded { get; set; }

        public bool IsLocalizationDemoFile { get; set; }

        #region Undo and redo

        public bool CanUndo => UndoManager?.CanUndo == true;

        public bool CanRedo => UndoManager?.CanRedo == true;

        public string UndoActionName => UndoManager?.UndoActionName;

        public string RedoActionName => UndoManager?.RedoActionName;

        public void Undo()
        {
            if (!CanUndo) return;
            UndoManager.Undo();
            NotifyUndoRedoChanged();
        }

        public void Redo()
        {
            if (!CanRedo) return;
            UndoManager.Redo();
            NotifyUndoRedoChanged();
        }

        public event EventHandler UndoRedoChanged
        {
            add { Events.AddHandler(EventUndoRedoChanged, value); }
            remove { Events.RemoveHandler(EventUndoRedoChanged, value); }
        }

        public void NotifyUndoRedoChanged()
        {
            (Events[EventUndoRedoChanged] as EventHandler)?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region Title

        /// <summary>
        /// The project title; an untitled project is named after its file when includeFileName is
        /// set.
        /// </summary>
        public string GetTitle(bool includeFileName = true)
        {
            string title = Title;
            if (string.IsNullOrEmpty(title) && includeFileName && !string.IsNullOrEmpty(projectFile?.FileName))
            {
                title = Path.GetFileNameWithoutExtension(projectFile.FileName);
            }

            return title;
        }

        /// <summary>
        /// The title in a language: the primary language's title is the project title, another
        /// language's the player's translated title.
        /// </summary>
        public string GetTitleForLanguage(ILanguage language, bool includeFileName = true)
        {
            if (language == null || Languages.PrimaryLanguage == null || Languages.PrimaryLanguage.Equals(language))
            {
                return GetTitle(includeFileName);
            }

            return playerLanguages.TryGetValue(language.Name, out var localizedTitle) && localizedTitle[language, null] is { Length: > 0 } text
                ? text
                : GetTitle(includeFileName);
        }

        public string TitleForLanguage(ILanguage language) => GetTitleForLanguage(language, false);

        /// <summary>
        /// The title made fit for a file name: characters a file name cannot hold become '_'.
        /// </summary>
        public string GetFileNameFromTitle()
        {
            var invalid = Path.GetInvalidFileNameChars();
            var name = new string(GetTitle(false).Select(c => invalid.Contains(c) ? '_' : c).ToArray()).Trim();
            return name.Length == 0 ? GetTitle(true) : name;
        }

        #endregion

        #region Walks

        public IReadOnlyList<IScene> GetAllScenes() => Scenes.ToList();

        public int SlideCount => GetAllScenes().Sum(scene => scene.Slides.Count);

        /// <summary>
        /// The slides with their layers.
        /// </summary>
        public int TotalSlideCount => GetAllScenes().SelectMany(scene => scene.Slides).Sum(slide => 1 + (slide.SubSlides?.Count ?? 0));

        public IEnumerable<IShape> GetAllShapes()
        {
            foreach (var slide in GetAllScenes().SelectMany(scene => scene.Slides))
            {
                foreach (var shape in slide.GetAllShapesAcrossStatesAndLayers())
                {
                    yield return shape;
                }
            }
        }

        public IEnumerable<ITriggerBase> GetAllTriggers()
        {
            foreach (var slide in GetAllScenes().SelectMany(scene => scene.Slides))
            {
                foreach (var trigger in slide.Triggers)
                {
                    yield return trigger;
                }

                foreach (var shape in slide.GetAllShapesAcrossStatesAndLayers())
                {
                    foreach (var trigger in shape.Triggers)
                    {
                        yield return trigger;
                    }
                }
            }
        }

        #endregion

        #region Issues

        public IssueData IssueData => issueData ?? (issueData = new IssueData());

        public virtual IEnumerable<IPotentialIssue> GetIssues(CancellationToken cancellationToken)
        {
            return [];
        }

        /// <summary>
        /// The project first, then every scene's providers; cancellation is checked before each.
        /// </summary>
        public IEnumerable<IIssueProvider> GetIssueProviders(CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            yield return this;

            foreach (var provider in GetAllScenes().OfType<IIssueProviders>().SelectMany(scene => scene.GetIssueProviders(cancellationToken)))
            {
                cancellationToken.ThrowIfCancellationRequested();
                yield return provider;
            }
        }

        #endregion
    
        #region Clipboard

        bool IClipboard.CanCut => ShapeContainer?.ActiveShapeManager is ISlideBase slide && ProjectProvider.CanCopySelectedShapes(slide);

        /// <summary>
        /// As Copy, but the shapes leave the slide; guides are not cut.
        /// </summary>
        void IClipboard.Cut()
        {
            var dataObject = new DataObject();
            if (CanCopyTimeLayerContext())
                CopyTimeLayerContext(dataObject, true);

            if (ShapeContainer?.ActiveShapeManager is not ISlideBase slide || !ProjectProvider.CanCopySelectedShapes(slide))
                return;

            slide.Shapes.Cut(dataObject);
        }

        /// <summary>
        /// Pasting needs a slide to paste onto: the embedded slide or the active one.
        /// </summary>
        bool IClipboard.CanPaste => (EmbeddedSlide ?? ShapeContainer?.ActiveShapeManager as ISlideBase) != null;

        public event EventHandler ClipboardChanged
        {
            add { Events.AddHandler(EventClipboardChanged, value); }
            remove { Events.RemoveHandler(EventClipboardChanged, value); }
        }

        public void NotifyClipboardChanged()
        {
            (Events[EventClipboardChanged] as EventHandler)?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// A guide on the clipboard goes into the guides; data that a registered paste handler takes
        /// (triggers, table cells, an HTML table, an SVG picture) goes to the first that takes it;
        /// otherwise the clipboard's shapes are pasted onto the slide.
        /// </summary>
        public void PasteTo(ISlideBase slide, PasteFormatting pasteFormatting = PasteFormatting.KeepSourceFormatting, ShapePasteSpecialOptions pasteSpecialOptions = null)
        {
            if (slide == null)
                return;

            var dataObject = ClipboardEx.GetDataObject();
            if (dataObject?.GetData(GuideClipboardData.XmlDataFormat.Name) is string guideXml)
            {
                Guides.Paste(new GuideClipboardData(guideXml).Guide);
                return;
            }

            if (dataObject != null && Zaldaren.Configuration.ContainerFactoryBase.Container.Resolve<IEnumerable<IPasteHandler>>()
                    .FirstOrDefault(handler => handler.CanPaste(dataObject, slide)) is { } pasteHandler && pasteHandler.Paste(dataObject, slide, false))
                return;

            slide.Shapes.Paste(pasteFormatting, pasteSpecialOptions);
        }

        #endregion
    
        #region Features and nodes

        /// <summary>
        /// A story supports every feature; other kinds of project (quizzes) switch some off.
        /// </summary>
        public virtual bool Supports(ProjectFeature feature) => true;

        IEnumerator System.Collections.IEnumerable.GetEnumerator() => new ProjectEnumerator(this);

        System.Collections.IList IBranchList.List => Scenes.ToList();

        public Guid TranslationNodeGuid => Guid;

        public IEnumerable<Zaldaren.ProjectVisitor.IProjectNode> GetNodes()
        {
            yield return Scenes;
        }

        /// <summary>
        /// The slides of every scene, and the masters with their layouts, take part in a resize of
        /// the project.
        /// </summary>
        public void AddResizeableObjects(IResizeableService service)
        {
            foreach (var slide in GetAllScenes().SelectMany(scene => scene.Slides).OfType<IResizeableProvider>())
            {
                slide.AddResizeableObjects(service);
            }

            foreach (var master in DefaultTheme.MasterSlides)
            {
                (master as IResizeableProvider)?.AddResizeableObjects(service);
                foreach (var layout in master.Layouts.OfType<IResizeableProvider>())
                {
                    layout.AddResizeableObjects(service);
                }
            }
        }

        /// <summary>
        /// Changes the project size: each slide (and, when asked, each master and layout) records the
        /// resize in its calculator, as do the calculators given, and its shapes are resized by it.
        /// </summary>
        public void ResizeSlides(System.Drawing.Size newSize, System.Drawing.Size newSlideSize, bool resizeMasters,
            IEnumerable<IResizeCalculator> resizeCalculators, System.Drawing.Rectangle cropRectangle, ResizeMode mode,
            ResizeFillAnchor fillAnchor)
        {
            var oldSize = Size;
            var slides = GetAllScenes().SelectMany(scene => scene.Slides).Cast<ISlideBase>();
            if (resizeMasters)
            {
                slides = slides.Concat(DefaultTheme.MasterSlides.SelectMany(master => new ISlideBase[] { master }.Concat(master.Layouts)));
            }

            foreach (var calculator in slides.Select(slide => slide.ResizeCalculator).Concat(resizeCalculators))
            {
                calculator.Update(mode, fillAnchor, cropRectangle, newSlideSize, oldSize);
            }

            foreach (var slide in slides.OfType<SlideBase>())
            {
                slide.Resize(oldSize, newSlideSize);
            }

            Size = newSize;
        }

        #endregion
    
        #region Interface views

        /// <summary>
        /// The review project id as the metadata carries it: the Guid's text, null when not set.
        /// </summary>
        string IProjectMetadata.LocalizationProjectId
        {
            get => LocalizationProjectId == Guid.Empty ? null : LocalizationProjectId.ToString();
            set => LocalizationProjectId = Guid.TryParse(value, out var id) ? id : Guid.Empty;
        }

        Zaldaren.Player.IPlayerCache Zaldaren.Player.IPlayerContentProvider.Cache => PlayerCache;

        #endregion
    }
}
