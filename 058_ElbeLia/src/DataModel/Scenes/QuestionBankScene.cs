/*
 * Represents a question bank as a scene of slides. It keeps its randomize and include-count
 * settings in a nested undoable wrapper and links to a draw slide elsewhere in the project by
 * Guid. The wrapper is created lazily over Model.Properties; the outer properties forward to it,
 * and model changes reach it once it exists. Inserting, removing or moving slides runs
 * ValidateLinks, which keeps the result-link flags of neighbouring slides in step. Changing Index
 * also moves the draw slide, static helpers scan clipboard data for result or draw slides, and
 * legacy loading rebuilds the properties model from an old serialized wrapper.
 */
using System;
using System.Runtime.Serialization;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Design;
using Zaldaren.Player;
using Zaldaren.Undo;
using Zaldaren.Collections.Generic;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Triggers;
using Zaldaren.Model;
using Zaldaren.Model.Player;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.History;
using Zaldaren.DataModel.Storyline.Quiz;
using Zaldaren.DataModel.Storyline.Slides;
using Zaldaren.Globalization;
using Zaldaren.Runtime.Serialization;
using ElbeLia.DataModel.Storyline;
using ElbeLia.Properties;
using ElbeLia.Quiz;
using ElbeLia.Slides;
using Autofac;

namespace ElbeLia.DataModel.Scenes
{
    [Serializable]
    public sealed class QuestionBankScene : SimulationScene<QuestionBankSceneModel>, Storyline.Quiz.IQuestionBankScene, IPlayerScene
    {

        #region Properties

        #region Inner Classes
        
        /// <summary>
        /// Undoable view over QuestionBankScenePropertiesModel; its undo actions restore the old
        /// model value and mark both the item and the current project dirty.
        /// </summary>
        [Serializable]
        private sealed class QuestionBankSceneProperties : HistoryCollectionItem<QuestionBankScenePropertiesModel>
        {
            public QuestionBankSceneProperties(QuestionBankScenePropertiesModel model) : base(model)
            {
            }

            public int IncludeCount
            {
                get { return Model.IncludeCount; }
                set
                {
                    // Equal values register nothing, so assigning the current count leaves the
                    // undo history unchanged.
                    if (Model.IncludeCount != value)
                    {
                        // RegisterUndo receives the restore action, a getter for the current model
                        // value, the new value and the undo label resource.
                        this.RegisterUndo(
                        oldValue =>
                        {
                            Model.IncludeCount = oldValue;
                            MakeDirty();
                        },
                        () => Model.IncludeCount.Value,
                        value, CaptureResources.Resources.IncludeCount);
                    }

                }
            }

            public bool Randomize
            {
                get { return Model.Randomize; }
                set
                {
                    // As with IncludeCount, an undo entry is added only when the flag actually
                    // changes.
                    if (Model.Randomize != value)
                    {
                        this.RegisterUndo(
                            oldValue =>
                            {
                                Model.Randomize = oldValue;
                                MakeDirty();
                            },
                            () => Model.Randomize.Value,
                            value, CaptureResources.Resources.Randomize);
                    } 
                }
            }

           /// <summary>
           /// Extends dirty marking to the current project when one is open, so an undone setting
           /// also flags the project as changed; with no current project only this item is marked.
           /// </summary>
           public override void MakeDirty()
            {
                base.MakeDirty();
                if (ProjectProvider.Current != null)
                    ProjectProvider.Current.MakeDirty(false);
            }

            #region Serialization

            private QuestionBankSceneProperties(SerializationInfo info, StreamingContext context)
                : base(info, context)
            {
            }

            private static class SerializationConstants
            {
                public const string Randomize = "randomize";
                public const string IncludeCount = "includecount";
            }

            /// <summary>
            /// Reads old-format entries: the base class gets the first chance, then the randomize
            /// and includecount keys are tried in turn; returning false tells the caller the entry
            /// was not consumed.
            /// </summary>
            protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
            {
                // Let the base class try to resolve the serialized value first
                if (base.LegacySetObjectData(entry, c, context))
                    return true;

                // If the base class doesn't set the value, we will try to resolve the serialized value
                if (entry.GetSimpleValue(c, SerializationConstants.Randomize, Model.Randomize))
                    return true;

                if (entry.GetSimpleValue(c, SerializationConstants.IncludeCount, Model.IncludeCount))
                    return true;

                return false;
            }

            #endregion
        }
        #endregion
        
        [SerializationTestIgnore]
        bool expanded = true;
        /// <summary>
        /// Cached wrapper, null until Properties is first read and reset to null after a legacy
        /// properties entry is loaded.
        /// </summary>
        QuestionBankSceneProperties properties;

        /// <summary>
        /// Forwards model changes to the wrapper only if it has been created; a wrapper created
        /// later reads the model's current values through its getters anyway.
        /// </summary>
        public override void OnModelChanged()
        {
            base.OnModelChanged();
            properties?.OnModelChanged();
        }

        /// <summary>
        /// Goes through the wrapper, so each real change is recorded for undo.
        /// </summary>
        public bool Randomize
        {
            get { return Properties.Randomize; }
            set
            {
                Properties.Randomize = value;
            }
        }

        public bool Expanded
        {
            get { return expanded; }
            set { expanded = value; }
        }

        public int IncludeCount
        {
            get { return Properties.IncludeCount; }
            set
            {
                Properties.IncludeCount = value;
            }
        }        

        /// <summary>
        /// Setting this writes the model directly, without an undo entry.
        /// </summary>
        public Guid DrawSlideGuid
        {
            get
            {
                return Model.DrawSlideGuid;
            }
            set
            {
                Model.DrawSlideGuid = value;
            }
        }

        /// <summary>
        /// Resolves DrawSlideGuid through the project; returns null when there is no project or the
        /// slide found is not an IQuestionBankSlide.
        /// </summary>
        public IQuestionBankSlide GetDrawSlide()
        {
            IQuestionBankSlide groupDrawSlide = null;
            if (Project != null)
            {
                groupDrawSlide = Project.GetSlide(DrawSlideGuid) as IQuestionBankSlide; 
            }
            return groupDrawSlide;
        }

        public override int Index
        {
            get { return base.Index; }
            // Keeps the draw slide's index equal to this scene's: setting Index to 2 also sets the
            // draw slide's Index to 2, if the slide resolves.
            set
            {
                base.Index = value;
                IQuestionBankSlide groupDrawSlide = GetDrawSlide();
                if (groupDrawSlide != null)
                {
                    groupDrawSlide.Index = base.Index;
                }
            }
        }

        public override IndexPath IndexPath
        {
            get
            {
                // Offset by the project's scene count, so with 3 scenes an Index of 1 gives the
                // one-element path [4]; without a project or scene list the offset is 0.
                return (new IndexPath(new int[1] { (Project?.Scenes?.Count ?? 0) + this.Index }));
            }
        }

        protected override string DefaultName
        {
            // Formats the QuestionGroupX resource with a one-based number, so Index 0 passes 1.
            get { return string.Format(Resources.StockResources.GetString("QuestionGroupX"), Index + 1); }
        }

        /// <summary>
        /// Wraps Model.Properties on first access; once the model's properties object is replaced,
        /// clearing the field makes the next access wrap the new one.
        /// </summary>
        private QuestionBankSceneProperties Properties => properties ?? (properties = new QuestionBankSceneProperties(Model.Properties));

        /// <summary>
        /// Case-insensitive check against every other scene in Scenes; this scene is skipped, so
        /// keeping its own name is not a clash. Both names are lowered, then compared ordinally.
        /// </summary>
        public bool NameExists(string name)
        {
            foreach (QuestionBankScene scene in Scenes)
            {
                if (scene == this)
                {
                    continue;
                }
                if (string.CompareOrdinal(scene.Name.ToLower(), name.ToLower()) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region Constructor

        /// <summary>
        /// A new scene subscribes to slide events at once; deserialized scenes subscribe in
        /// OnDeserialization.
        /// </summary>
        public QuestionBankScene() : base(new QuestionBankSceneModel())
        {
            Hook();
        }

        public QuestionBankScene(QuestionBankSceneModel model) : base(model)
        {
        }

        #endregion

        #region Hook events

        /// <summary>
        /// Routes all three slide-collection changes to ValidateLinks so link flags are rechecked
        /// after any edit or reorder.
        /// </summary>
        void Hook()
        {
            Slides.Inserted += Slides_Inserted;
            Slides.Removed += Slides_Removed;
            Slides.Moved += Slides_Moved;
        }

        void Slides_Moved(object sender, ItemEventArgs<ISlide> e)
        {
            ValidateLinks();
        }

        void Slides_Removed(object sender, ItemEventArgs<ISlide> e)
        {
            ValidateLinks();
        }

        void Slides_Inserted(object sender, ItemEventArgs<ISlide> e)
        {
            ValidateLinks();
        }

        #endregion

       
        #region Link Validation

        /// <summary>
        /// Walks the slides in order, pairing each with its predecessor: ResultLinkSlide on the
        /// earlier slide is a forward link and ResultLink on the later one a back link, and a
        /// one-sided pair loses its flag. E.g. if A has ResultLinkSlide but B lacks ResultLink, A's
        /// flag is cleared; if B has ResultLink but A lacks ResultLinkSlide, B's is cleared. The
        /// first slide keeps a ResultLink and the last keeps a ResultLinkSlide, as neither has a
        /// partner to compare.
        /// </summary>
        public void ValidateLinks()
        {
            IStorylineSlideBase prevSlide = null;

            foreach (IStorylineSlideBase thisSlide in Slides)
            {
                // is this slide not linked back, while the previous slide links forward?
                // if so, remove the forward link of the previous slide.
                if ((thisSlide.LinkType & GridListItemLinkType.ResultLink) == 0)
                {
                    if (prevSlide != null && (prevSlide.LinkType & GridListItemLinkType.ResultLinkSlide) != 0)                   
                    {
                        // remove the link info
                        prevSlide.LinkType = prevSlide.LinkType & ~GridListItemLinkType.ResultLinkSlide;
                    }
                    
                }
                // Is this slide linked back, but the previous slide doesn't link forward?
                // if so, remove the back link of this slide.
                else if (prevSlide != null && (prevSlide.LinkType & GridListItemLinkType.ResultLinkSlide) == 0)
                {
                    // remove the link info
                    thisSlide.LinkType = thisSlide.LinkType & ~GridListItemLinkType.ResultLink;
                }
                // Cache the thisSlide so we can check it against the next slide.
                prevSlide = thisSlide;

            }
        }

        #endregion

        /// <summary>
        /// True when any slide in any project scene is a question bank slide whose QuestionBankID
        /// equals this scene's Guid; stops at the first match.
        /// </summary>
        public bool GetIsUsed()
        {
            foreach (IScene scene in Project.Scenes)
            {
                foreach (ISlide slide in scene.Slides)
                {
                    // is the slide a groupDrawSlide and the guids equal
                    if (slide is IQuestionBankSlide groupDrawSlide && (groupDrawSlide.QuestionBankID == Guid))
                    {
                        return true;
                    }
                }
            }
            return false;
        }


        /// <summary>
        /// Treats this scene as a slide bank only when the service's content provider is neither a
        /// question bank scene nor a single slide.
        /// </summary>
        public override bool IsSlideBank(IPlayerService service)
        {
            return !(service.ContentProvider is Storyline.Quiz.IQuestionBankScene) && !(service.ContentProvider is ISlide);
        }

        /// <summary>
        /// Reads slide clipboard data, disposing it after the scan; true at the first slide whose
        /// interaction is a results interaction, false when there is no slide data or no match.
        /// Each slide is taken as IStorylineSlideBase to reach its interaction.
        /// </summary>
        public static bool DataContainsResultSlide(System.Windows.Forms.IDataObject data)
        {
            using (var clipboardData = data.GetSlideClipboardData())
            {
                if (clipboardData != null)
                {
                    foreach (ISlide slide in clipboardData.Slides)
                    {
                        if (((IStorylineSlideBase)slide).GetInteraction() is ElbeLia.Shapes.Interactions.IResultsInteraction)
                        {
                            return true;
                        }
                    }

                }
            }

            return false;
        }

       
        /// <summary>
        /// Same scan as DataContainsResultSlide, but matches slides that are IQuestionBankSlide.
        /// </summary>
        public static bool DataContainsDrawSlide(System.Windows.Forms.IDataObject data)
        {
            using (var clipboardData = data.GetSlideClipboardData())
            {
                if (clipboardData != null)
                {
                    foreach (ISlide slide in clipboardData.Slides)
                    {
                        if ((slide as IStorylineSlideBase) is IQuestionBankSlide)
                        {
                            return true;
                        }
                    }

                }
            }

            return false;
        }

        #region Serialization

        QuestionBankScene(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        #endregion
        
        /// <summary>
        /// Re-subscribes slide events after the base class has restored its state.
        /// </summary>
        public override void OnDeserialization(object sender)
        {
            base.OnDeserialization(sender);
            Hook();

        }

        /// <summary>
        /// Handles old-format entries: a properties entry holding a serialized wrapper becomes XML
        /// under a Properties element inside a new properties model, and the draw slide Guid is
        /// read from the drawslidequid key.
        /// </summary>
        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            // Let the base class try to resolve the serialized value first
            if (base.LegacySetObjectData(entry, c, context))
                return true;

            object value;
            if ((value = entry.GetValue("properties")) != null)
            {
                // Set the property value
                Model.Properties = new QuestionBankScenePropertiesModel()
                {
                    // build the legacy format, then just put it back that way for legacy support.
                    InnerElement = ((QuestionBankSceneProperties)value).CreateXElement(Design.Document.EmptyWriter.Empty, "Properties")
                };

                // Drops the cached wrapper so the next Properties access wraps the newly assigned
                // model, not the old one.
                properties = null;
                return true;
            }

            // If the base class doesn't set the value, we will try to resolve the serialized value
            if (entry.GetSimpleValue<Guid>(c, "drawslidequid", Model.DrawSlideGuid))
                return true;

            // Not found
            return false;
        }
    }
}
