/*
 * Connects a scene's slide list to clipboard copy, cut, duplicate and paste, and to project
 * notifications. Copy and Duplicate put a SlideClipboardData on the clipboard, and the Paste
 * overloads then reach SlideCollection.Paste. During each paste, that method calls three hooks on
 * every pasted slide in this order: OnPasting before the slide is added, ScalePastedSlide after it
 * is added, and OnPasted last. Inserts, removals and moves report back to the project found
 * through Project. That project comes from the scene, or from ProjectProvider.Current when no
 * scene is set.
 */
namespace Zaldaren.Design.DataModel.Slides
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using Zaldaren.Collections;
    using Zaldaren.DataModel.Design.Slides;
    using Zaldaren.Design.DataModel.Clipboard;
    using Zaldaren.Design.TabOrder;
    using Zaldaren.Design.Triggers;
    using Zaldaren.Drawing;
    using Zaldaren.Globalization;
    using Zaldaren.History;
    using Zaldaren.Model;
    using Zaldaren.Runtime.Serialization;
    using Zaldaren.SwfGen;
    using Zaldaren.ThreeSixty.Model;
    using Zaldaren.DataModel.Enums;
    using IDataObject = System.Windows.Forms.IDataObject;
    using EventArgs = System.EventArgs;
    using Zaldaren.Licensing;
    using static Zaldaren.Design.Slides.Messages;
    using System.Security.AccessControl;
using ClipboardEx = Zaldaren.Windows.Forms.ClipboardEx;
    using System.Runtime.Serialization;
    using System.Windows.Forms;

    /// <summary>
    /// The Slides class represents a collection of Slide objects.
    /// </summary>
    [Serializable]
    public sealed class Slides : Slides<SlidesModel, SlideModel>
    {
        public Slides(IScene scene, SlideIdListModel model)
            : base(scene, new SlidesModel())
        {
        }

        /// <summary>
        /// Keeps the scene so that Project can reach its project through
        /// IClipboardProjectDataProvider.
        /// </summary>
        public Slides(IScene scene, SlidesModel model)
            : base(scene, model)
        {
        }

        #region Serialization Constructors

    
        private Slides(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion

        /// <summary>
        /// SlideCollection.New uses this to build a slide that is bound to this collection.
        /// </summary>
        protected override ISlide CreateSlideInstance(SlideModel childModel)
        {
            return new Slide(this, childModel);
        }
    }

    /// <summary>
    /// The Slides class represents a collection of Slide objects.
    /// </summary>
    [Serializable]
    public abstract class Slides<TModel, TChildModel> : SlideCollection<TModel, TChildModel, ISlide>, ISlides
        where TModel : SlidesModel, new()
        where TChildModel : SlideModel, new()

    {
        #region Fields

        /// <summary>
        /// May be null. Project then falls back to the current project, and SlideCollection.Paste
        /// skips BeginSlidePaste and EndSlidePaste. DisposeManagedResources clears it.
        /// </summary>
        private IScene scene;

        #endregion

        /// <summary>
        /// Called when a slide has been inserted into the collection.
        /// </summary>
        protected override void OnInsertComplete(int index, ISlide value)
        {
            // The project is told about the slide only when Project resolves. With no scene, that
            // is still the case whenever ProjectProvider.Current is set.
            base.OnInsertComplete(index, value);

            if (this.Project != null)
            {
                this.Project.NotifySlideAdded(value);
            }
        }

        /// <summary>
        /// Called when a slide has been removed from the slide collection.
        /// </summary>
        protected override void OnRemoveComplete(int index, ISlide value)
        {
            base.OnRemoveComplete(index, value);

            if (this.Project != null)
            {
                this.Project.NotifySlideRemoved(value);
            }

            // Sent for every removal, whether or not a project was found.
            ApplicationDispatcher.Messages.Dispatch(new Removed(value));
        }

        /// <summary>
        /// Override this method so that slides are committed to the project after being added to the collection
        /// </summary>
        protected override bool AutoCommitOnChange
        {
            // Slides added to the collection are committed to the project after they are added.
            get { return true; }
        }

        /// <summary>
        /// Initializes a new instance of the Slides class.
        /// </summary>
        protected Slides(IScene scene, TModel model)
            : base(model)
        {
            this.scene = scene;
        }
      

        /// <summary>
        /// Initializes a new instance of the Slides class.
        /// </summary>
        protected  Slides(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        /// <summary>
        /// Takes the factory path, unlike CreateSlideInstance, which constructs a Slide tied to
        /// this collection.
        /// </summary>
        protected override ISlide CreateChildItem(TChildModel childModel)
        {
            ISlide slide = Instances.ClassFactory.CreateSlide(childModel, null);

            return slide;
        }


        public override IScene Scene
        {
            get { return this.scene; }
            set { this.scene = value; }
        }

        /// <summary>
        /// Gets the Project associated with this Slides instance.
        /// </summary>
        public override IProject Project
        {
            // The cast below throws InvalidCastException if the scene does not implement
            // IClipboardProjectDataProvider.
            get
            {
                // Legacy support !!!!
                if (this.Scene == null)
                {
                    return ProjectProvider.Current;
                }

                return ((IClipboardProjectDataProvider)this.Scene).Project;
            }
        }

        /// <summary>
        /// Copies before removing, so the clipboard holds the slides while they still exist. Each
        /// slide is removed from its own owning collection, which need not be this one. An empty
        /// array copies nothing and removes nothing.
        /// </summary>
        public virtual void Cut( params ISlide[] slides)
        {
            this.Copy(slides);

            foreach (ISlide slide in slides)
            {
                slide.Slides.Remove(slide);
            }
        }

        /// <summary>
        /// Builds a new read-only snapshot on each call, in collection order. Later selection
        /// changes do not update it.
        /// </summary>
        public System.Collections.Generic.IList<ISlide> Selected
        {
            get
            {
                var readOnlyList = this.AsReadOnly();

                var selectedSlides = new System.Collections.Generic.List<ISlide>();
                foreach (ISlide slide in readOnlyList)
                {
                    if (slide.Selected)
                    {
                        selectedSlides.Add(slide);
                    }
                }

                return selectedSlides.AsReadOnly();
            }
        }

        /// <summary>
        /// Duplicates the current slide
        /// </summary>
        public void Copy()
        {
            // When there is no current slide, an array holding one null element is passed on.
            this.Copy(new[] { ProjectProvider.CurrentSlide });
        }

        public void Copy(params ISlide[] slides)
        {
            // The temporary clipboard data is disposed once the clipboard has taken the data
            // object.
            using (var d = this.GetTemporaryDataObject(slides, false, out var data))
            {
                ClipboardEx.SetDataObject(data, true);
            }
        }

        /// <summary>
        /// Copies with the duplicate flag set, then pastes right away from the clipboard. The
        /// copies go after the current slide, or at the end when that slide is last.
        /// </summary>
        public void Duplicate(params ISlide[] slides)
        {
            using (var d = this.GetTemporaryDataObject(slides, true, out var data))
            {
                ClipboardEx.SetDataObject(data, true);
            }

            this.Paste(PasteFormatting.Default);
        }

        /// <summary>
        /// The returned SlideClipboardData owns the data object, and the caller must dispose it
        /// after use. A null array gives null for both the return value and dataObject.
        /// </summary>
        public IDisposable GetTemporaryDataObject( ISlide[] slides, bool isDuplicateOperation, out IDataObject dataObject)
        {
            dataObject = null;
            if (slides == null)
            {
                return null;
            }

            var data = new SlideClipboardData(
                this.Project,
                slides,
                false, isDuplicateOperation);

            dataObject = data.GetDataObject();
            return data;
        }

        public bool Paste(IDataObject data, PasteFormatting pasteFormatting)
        {
            // Pastes after the current slide. For example, with the current slide at index 2 of 5,
            // index becomes 3. With the current slide at index 4, index becomes 5, which is not
            // below 5, so it becomes -1 and the slides are appended. The count comes from the
            // current scene, not from this collection. SlideCollection.Paste also turns any
            // out-of-range index into -1.
            int index = -1;
            var currentSlide = ProjectProvider.CurrentSlide;

            if (currentSlide != null)
            {
                index = ((ICollectionItem)currentSlide).Index + 1;

                if (index >= ProjectProvider.CurrentScene.Slides.Count)
                {
                    index = -1;
                }
            }

            return this.Paste(data, index, pasteFormatting);
        }

        protected override void OnPasting(PasteSlideEventArgs<ISlide> e)
        { 
            // Runs before the slide is added. It restores the slide's old size and sets the resize
            // calculator to stretch from the old project size to the new one.
            base.OnPasting(e);

            // Scale the pasted slide size properly
            // Fill / Stretch to canvas
            e.Slide.Size = e.OldProjectSize;

            e.Slide.ResizeCalculator.Update(ResizeMode.OriginalSize, ResizeFillAnchor.StretchAll, Rectangle.Empty, e.NewProjectSize, e.OldProjectSize);
        }

        protected override void OnPasted(PasteSlideEventArgs<ISlide> e)
        {
            // Runs last for each slide, after layout, theme and text styles are settled. It
            // forwards the import flag to the slide's own post-paste step.
            base.OnPasted(e);

            // Post Processing to ensure assets are properly created and rebound
            e.Slide.OnPasted(ThreeSixty.Model.EventArgs.Create(e.IsImport));
        }

        /// <summary>
        /// Runs after the slide has been added. Equal sizes leave the slide unchanged.
        /// </summary>
        protected override void ScalePastedSlide(PasteSlideEventArgs<ISlide> e)
        {
            base.ScalePastedSlide(e);

            if (e.OldProjectSize != e.NewProjectSize)
            {
                // Compares aspect ratios as exact floats. For example, 800x600 to 1024x768 has an
                // equal ratio and takes the direct resize below.
                if ((float)e.OldProjectSize.Width / e.OldProjectSize.Height != (float)e.NewProjectSize.Width / e.NewProjectSize.Height)
                {
                    // Fit to the longest size 
                    var scaleFactor = Math.Max((float)e.NewProjectSize.Width / e.OldProjectSize.Width, (float)e.NewProjectSize.Height / e.OldProjectSize.Height);
                    // For example, going from 720x540 to 1280x720, the factors are 1.778 and
                    // 1.333. The larger one, 1.778, gives a layout of 1280x960.
                    Size layoutSize = (Size.Ceiling(new SizeF(e.OldProjectSize.Width * scaleFactor, e.OldProjectSize.Height * scaleFactor)));

                    // Stretch slide coordinates to fit into the new layout
                    var newProjectBounds = new Rectangle(0, 0, e.NewProjectSize.Width, e.NewProjectSize.Height);

                    var fitSlideSize = newProjectBounds.ShrinkRectangleToFit(
                        new Rectangle(0, 0, layoutSize.Width, layoutSize.Height)).Size;

                    // First resizes the slide to the fitted size, keeping its original
                    // proportions.
                    e.Slide.ResizeCalculator.Update(ResizeMode.OriginalSize, ResizeFillAnchor.None, Rectangle.Empty, fitSlideSize, e.OldProjectSize);
                    e.Slide.Resize(e.OldProjectSize, fitSlideSize);

                    // Trim by filling the entire area
                    e.Slide.ResizeCalculator.Update(ResizeMode.AspectRatio, ResizeFillAnchor.StretchAll, Rectangle.Empty, e.NewProjectSize, fitSlideSize);
                    // Then stretches the fitted layout over the whole new project area, filling
                    // it.
                    e.Slide.Resize(fitSlideSize, e.NewProjectSize);
                }
                else
                {
                    e.Slide.Resize(e.OldProjectSize, e.NewProjectSize);
                }
            }
        }

        public bool Paste(IDataObject data, int index, PasteFormatting pasteFormatting, bool isImport = false)
        {
            // Uses the slide clipboard format, so only data stored as SlideClipboardData is
            // pasted.
            return this.Paste(data, index, pasteFormatting, SlideClipboardData.DataFormat, isImport);
        }

        public bool Paste(PasteFormatting pasteFormatting)
        {
            int index = -1;
            var currentSlide = ProjectProvider.CurrentSlide;

            if (currentSlide != null)
            {
                index = ((ICollectionItem)currentSlide).Index + 1;

                if (index >= ProjectProvider.CurrentScene.Slides.Count)
                {
                    index = -1;
                }
            }

            return this.Paste(index, pasteFormatting);
        }

        public bool Paste(int index, PasteFormatting pasteFormatting)
        {
            // Returns false without pasting when the clipboard holds nothing.
            var dataObject = ClipboardEx.GetDataObject();
            return dataObject != null && this.Paste(dataObject, index, pasteFormatting);
        }

        protected override void OnMoveComplete(int oldIndex, int newIndex, ISlide value)
        {
            base.OnMoveComplete(oldIndex, newIndex, value);

            // Reordering counts as a change to the project, so the project is marked dirty.
            this.Project.MakeDirty(false);
        }

       

        #region IDisposable Members

        /// <summary>
        /// Child slides are disposed before the base collection, and the scene reference is dropped
        /// last.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            // Perform cleanup
            base.DisposeChildResources();

            base.DisposeManagedResources();

            this.scene = null;
        }



        #endregion

        #region ITriggerBranching Members

        bool ITriggerBranching.HasBranching(TriggerBranchingType triggerBranchingType)
        {
            // Returns true at the first slide that has branching of the given type. An empty
            // collection returns false.
            foreach (var slide in this)
            {
                if (slide.HasBranching(triggerBranchingType))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion
    }
}
