/*
 * Implements the collection of ordinary slides inside a scene, adding clipboard commands, paste
 * positioning and resize handling on top of the shared SlideCollection paste logic. Copy, Cut and
 * Duplicate put slide XML on the system clipboard. The Paste overloads read the clipboard or a
 * given data object, pick an insertion index after the current slide, and call the shared Paste
 * with the slide XML format. During a paste, the OnPasting and ScalePastedSlide overrides resize
 * each slide from the size it was authored at to the project size. Insert, remove and move
 * completions notify or dirty the owning project and, when the project opts in, dispatch the
 * nested Messages types.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml.Linq;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Collections;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Model;
using Zaldaren.ProjectVisitor;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms;
using Zaldaren.Design.Internal;

namespace Zaldaren.Design
{
    /// <summary>
    /// The owning scene is held in a field that only the scene constructor and the Scene setter
    /// assign; Project is always read through it.
    /// </summary>
    [Serializable]
    public class Slides : SlideCollection<ISlide>, ISlides, Zaldaren.Globalization.ITranslationItemsProvider, Zaldaren.Design.Triggers.ITriggerBranching
    {
        /// <summary>
        /// Message payloads dispatched through ApplicationDispatcher.Messages for adds, removals
        /// and moves, each carrying the affected slide.
        /// </summary>
        public static class Messages
        {
            public sealed class Removed
            {
                public ISlide Slide { get; }

                public Removed(ISlide slide)
                {
                    Slide = slide;
                }
            }

            public sealed class Added
            {
                public ISlide Slide { get; }

                public Added(ISlide slide)
                {
                    Slide = slide;
                }
            }

            public sealed class Moved
            {
                public ISlide Slide { get; }

                public Moved(ISlide slide)
                {
                    Slide = slide;
                }
            }
        }

        private IScene scene;

        /// <summary>
        /// Project is read once into a local, so the notify call and the dispatch check use the
        /// same instance; with no project, neither happens.
        /// </summary>
        protected override void OnInsertComplete(ISlide value)
        {
            base.OnInsertComplete(value);

            var project = Project;
            project?.NotifySlideAdded(value);

            if (project != null && project.ShouldDispatchProjectMessagesForAiContentStagingIsolation())
            {
                ApplicationDispatcher.Messages.Dispatch(new Messages.Added(value));
            }
        }

        /// <summary>
        /// Follows the same pattern as insertion: the project is notified of the removal, and
        /// Removed is dispatched only if the project opts in.
        /// </summary>
        protected override void OnRemoveComplete(ISlide value)
        {
            base.OnRemoveComplete(value);

            IProject project = Project;

            project?.NotifySlideRemoved(value);

            if (project != null && project.ShouldDispatchProjectMessagesForAiContentStagingIsolation())
            {
                ApplicationDispatcher.Messages.Dispatch(new Messages.Removed(value));
            }
        }


        /// <summary>
        /// Empty slides are created with this collection as their owner, while XML-loaded slides
        /// take no owner argument.
        /// </summary>
        protected override ISlide CreateSlideInstance()
        {
            return new Slide(this);
        }

        protected override ISlide CreateSlideInstance(XElement xelement, IXContext context)
        {
            return new Slide(xelement, context);
        }

        public Slides(IScene scene)
        {
            this.scene = scene;
        }

        /// <summary>
        /// Neither this copy constructor nor the XML constructor assigns scene, so Scene and
        /// Project stay null until the setter is used.
        /// </summary>
        public Slides(Slides other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {

        }

        public Slides(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        [Obsolete("This relies on binary serialization, which is obsoleted in .NET 5+ and removed entirely in .NET 8+", true)]
        protected Slides([NotNull] SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override IScene Scene
        {
            get { return scene; }
            set
            {
                scene = value;
            }
        }

        public override IProject Project => Scene?.Project;

        /// <summary>
        /// Copies first, so the clipboard holds the slides before they are removed. Each slide is
        /// removed from the collection its own Slides property returns.
        /// </summary>
        public virtual void Cut(params ISlide[] slides)
        {
            Copy(slides);

            foreach (ISlide slide in slides)
            {
                slide.Slides.Remove(slide);
            }
        }

        /// <summary>
        /// Builds a fresh read-only list of the selected slides, in collection order, on each read;
        /// later selection changes are not reflected in a list already returned.
        /// </summary>
        public IList<ISlide> Selected
        {
            get
            {
                IReadOnlyList<ISlide> subSlides = AsReadOnly();

                var list = new List<ISlide>();

                foreach (var slide in subSlides)
                {
                    if (slide.Selected)
                        list.Add(slide);
                }

                return list.AsReadOnly();
            }
        }

        /// <summary>
        /// Copies only the current slide from ProjectProvider.
        /// </summary>
        public void Copy()
        {
            Copy(ProjectProvider.CurrentSlide);
        }

        /// <summary>
        /// The SlideClipboardData is disposed once its XML has been placed on the clipboard; the
        /// data object holds the generated XML string.
        /// </summary>
        public void Copy(params ISlide[] slides)
        {
            using (this.GetTemporaryDataObject(slides, false, out var dataObject))
            {
                ClipboardEx.SetDataObject(dataObject);
            }
        }

        /// <summary>
        /// Goes through the system clipboard, replacing its previous content, then pastes with no
        /// formatting change right after the current slide.
        /// </summary>
        public void Duplicate(params ISlide[] slides)
        {
            using (this.GetTemporaryDataObject(slides, true, out var dataObject))
            {
                ClipboardEx.SetDataObject(dataObject);
            }
            Paste(PasteFormatting.None);
        }

        /// <summary>
        /// Returns the clipboard data as the disposable the caller must dispose. A null slides
        /// array gives a null return and a null dataObject, which the using statements in Copy and
        /// Duplicate accept. The XML is stored under the slide XML format name with autoConvert
        /// false.
        /// </summary>
        public IDisposable GetTemporaryDataObject(ISlide[] slides, bool isDuplicateOperation, out IDataObject dataObject)
        {
            dataObject = null;

            if (slides == null)
            {
                return null;
            }

            dataObject = new DataObject();

            var data = new SlideClipboardData(Project, slides, false);
            dataObject.SetData(SlideClipboardData.XmlDataFormat.Name, false, data.GenerateXmlData());

            return data;
        }

        /// <summary>
        /// Uses the same index rule as Paste(PasteFormatting), but pastes the given data object
        /// instead of the clipboard.
        /// </summary>
        public bool Paste(IDataObject data, PasteFormatting pasteFormatting)
        {
            int index = -1;

            ISlide slide = ProjectProvider.CurrentSlide;
            if (slide != null)
            {
                // Example: with the current slide at index 2 of 5, the index is 3, so the paste
                // lands right after it. At index 4 the result is 5, which is not below 5, so it
                // becomes -1, meaning append. The count comes from the current scene's slides, not
                // from this collection.
                index = ProjectProvider.CurrentSlide.Index + 1;

                if (index >= ProjectProvider.CurrentScene.Slides.Count)
                    index = -1;
            }

            return this.Paste(data, index, pasteFormatting, false);
        }

        /// <summary>
        /// Puts the clone back at its source size and sets up a middle-centred scale from the old
        /// to the new project size, before the shared Paste inserts it.
        /// </summary>
        protected override void OnPasting(PasteSlideEventArgs<ISlide> e)
        {
            base.OnPasting(e);

            e.Slide.Size = e.OldProjectSize;
            e.Slide.ResizeCalculator.Update(ResizeMode.Scale, ResizeFillAnchor.MiddleCenter, Rectangle.Empty, e.NewProjectSize, e.OldProjectSize);
        }

        /// <summary>
        /// Acts only when the sizes differ: equal aspect ratios need one Resize, and different
        /// ratios take two passes.
        /// </summary>
        protected override void ScalePastedSlide(PasteSlideEventArgs<ISlide> e)
        {
            base.ScalePastedSlide(e);

            if (e.OldProjectSize != e.NewProjectSize)
            {
                // Ratios are compared as floats, so 800x600 and 1024x768, both 1.333..., take the
                // single Resize branch.
                if ((float)e.OldProjectSize.Width / (float)e.OldProjectSize.Height !=
                    (float)e.NewProjectSize.Width / (float)e.NewProjectSize.Height)
                {
                    // Ratios are different, first resize to the right ratio.
                    var factor = Math.Max(
                        (float)e.NewProjectSize.Width / (float)e.OldProjectSize.Width,
                        (float)e.NewProjectSize.Height / (float)e.OldProjectSize.Height);
                    // Example: going from 720x540 to 1280x720 gives a factor of max(1.777...,
                    // 1.333...) = 1.777..., so the slide scales up to 1280x960 before being fitted
                    // to the new bounds.
                    var scaledUpSlideSize = Size.Ceiling(new SizeF(e.OldProjectSize.Width * factor, e.OldProjectSize.Height * factor));

                    // ShrinkRectangleToFit receives the new project bounds and the scaled-up size,
                    // and only the Size of its result is used.
                    var resizedSize = DrawingHelper.ShrinkRectangleToFit(
                        new Rectangle(0, 0, e.NewProjectSize.Width, e.NewProjectSize.Height),
                        new Rectangle(0, 0, scaledUpSlideSize.Width, scaledUpSlideSize.Height)).Size;

                    e.Slide.ResizeCalculator.Update(ResizeMode.Scale, ResizeFillAnchor.TopLeft, Rectangle.Empty, resizedSize, e.OldProjectSize); // Do simply resize instead of accounting for positions.
                    e.Slide.Resize(e.OldProjectSize, resizedSize);
                    e.Slide.ResizeCalculator.Update(ResizeMode.Fill, ResizeFillAnchor.MiddleCenter, Rectangle.Empty, e.NewProjectSize, resizedSize); // Do a stretch scaling to represeant reading window size scaling.
                    e.Slide.Resize(resizedSize, e.NewProjectSize);
                }
                else
                {
                    e.Slide.Resize(e.OldProjectSize, e.NewProjectSize);
                }
            }
        }

        /// <summary>
        /// Fixes the format to slide XML, so sub-slide XML data is not pasted through this
        /// overload.
        /// </summary>
        public bool Paste(IDataObject data, int index, PasteFormatting pasteFormatting, bool isImport = false)
        {
            return this.Paste(data, index, pasteFormatting, SlideClipboardData.XmlDataFormat, isImport);
        }

        public bool Paste(PasteFormatting pasteFormatting)
        {
            int index = -1;
            ISlide slide = ProjectProvider.CurrentSlide;
            if (slide != null)
            {
                index = ProjectProvider.CurrentSlide.Index + 1;

                if (index >= ProjectProvider.CurrentScene.Slides.Count)
                    index = -1;
            }

            return this.Paste(index, pasteFormatting);
        }

        /// <summary>
        /// Returns false when the clipboard has no data object.
        /// </summary>
        public bool Paste(int index, PasteFormatting pasteFormatting)
        {
            IDataObject dataObject = ClipboardEx.GetDataObject();

            return dataObject != null && this.Paste(dataObject, index, pasteFormatting, false);
        }

        /// <summary>
        /// Moves mark the project dirty instead of sending a project notification, and dispatch
        /// Moved under the same opt-in as adds and removals.
        /// </summary>
        protected override void OnMoveComplete(ISlide value)
        {
            base.OnMoveComplete(value);

            IProject project = Project;
            project?.MakeDirty();

            if (project != null && project.ShouldDispatchProjectMessagesForAiContentStagingIsolation())
                ApplicationDispatcher.Messages.Dispatch(new Messages.Moved(value));
        }

        /// <summary>
        /// Disposes children first, then the base, then clears the scene reference, so Project
        /// reads null afterwards.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            DisposeChildResources();

            base.DisposeManagedResources();

            scene = null;
        }


        IEnumerable<ITranslationTextUnit> ITranslationItemsProvider.GetTranslationTextItemsForTarget(TranslationTarget target, ILanguage language)
        {
            return this.GetNestedTranslationUnits(target, language);
        }

        /// <summary>
        /// Returns true as soon as any slide reports branching of the given type; an empty
        /// collection gives false.
        /// </summary>
        bool ITriggerBranching.HasBranching(TriggerBranchingType triggerBranchingType)
        {
            foreach (var child in this)
            {
                if (child.HasBranching(triggerBranchingType))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Writes the slides in collection order, with each slide writing its own XML.
        /// </summary>
        internal void WriteXDocument(IXWriter writer)
        {
            var slides = AsReadOnly();
            foreach (var slide in slides)
            {
                slide.WriteXDocument(writer);
            }
        }


    }
}
