using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;
using ElbeLia.Quiz;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;
using CaptureResources = ElbeLia.Properties.CaptureResources;
using Action = Zaldaren.Design.Triggers.Action;

namespace ElbeLia.Slides
{
    /// <summary>
    /// The story slide of the XML/binary generation ("exSld"): a slide that may hold a question,
    /// with its advance mode, link type, review and slide-count settings.
    /// </summary>
    [Serializable]
    public class exSlideBase : Slide, IStorylineSlideBase
    {
        public const string LocalName = "exSld";

        private AdvanceMode advanceMode = AdvanceMode.Automatically;
        private GridListItemLinkType linkType;
        private bool showInReview = true;
        private bool includeInSlideCounts = true;

        protected override XName XName => LocalName;

        #region Constructors

        public exSlideBase()
        {
        }

        public exSlideBase(ISlides slides)
            : base(slides)
        {
        }

        public exSlideBase(exSlideBase other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
            advanceMode = other.advanceMode;
            linkType = other.linkType;
            showInReview = other.showInReview;
            includeInSlideCounts = other.includeInSlideCounts;
            ContentLibraryTemplateId = other.ContentLibraryTemplateId;
        }

        public exSlideBase(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        protected exSlideBase(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion

        public IStory Story => Project as IStory;

        public override string Name
        {
            get { return base.Name; }
            set
            {
                // The event fires only on a real change, never when the same name is set again.
                bool notify = base.Name != value;
                base.Name = value;
                if (notify)
                    OnSlideNameChange?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler OnSlideNameChange;

        /// <summary>
        /// Whether the slide holds a question shape.
        /// </summary>
        public bool HasInteraction => GetInteraction() != null;

        public override bool HasQuestionShapes => HasInteraction;

        /// <summary>
        /// The first question shape, or null when there are no shapes or none is a question.
        /// </summary>
        public IInteractionBaseShape GetInteraction()
        {
            return Shapes?.OfType<IInteractionBaseShape>().FirstOrDefault();
        }

        public bool TimerEnabled
        {
            get
            {
                var quiz = (GetInteraction() as IResultsInteraction)?.GetQuiz();
                return quiz != null && quiz.Timed;
            }
        }

        public bool ShowInReview
        {
            get { return showInReview; }
            set
            {
                if (showInReview != value)
                {
                    AddHistory(CaptureResources.Resources.ShowInReview);
                    showInReview = value;
                    MakeDirty();
                }
            }
        }

        public bool IncludeInSlideCounts
        {
            get { return includeInSlideCounts; }
            set
            {
                if (includeInSlideCounts != value)
                {
                    AddHistory(CaptureResources.Resources.Include);
                    includeInSlideCounts = value;
                    MakeDirty();
                }
            }
        }

        public GridListItemLinkType LinkType
        {
            get { return linkType; }
            set
            {
                if (linkType != value)
                {
                    AddHistory(CaptureResources.Resources.LinkType);
                    linkType = value;
                    MakeDirty();
                }
            }
        }

        public AdvanceMode AdvanceMode
        {
            get { return advanceMode; }
            set
            {
                if (advanceMode != value)
                {
                    AddHistory(CaptureResources.Resources.SlideAdvance);
                    advanceMode = value;
                    // During undo or redo the trigger list is restored by its own history.
                    if (!UndoManager.IsUndoingOrRedoing)
                    {
                        AddAdvanceModeTrigger(value);
                    }
                    MakeDirty(false);
                }
            }
        }

        public string ContentLibraryTemplateId { get; set; }

        /// <summary>
        /// Advancing by the user drops the end-of-timeline advance trigger; advancing
        /// automatically adds one when there is none.
        /// </summary>
        private void AddAdvanceModeTrigger(AdvanceMode newmode)
        {
            List<ITriggerBase> triggers = Triggers.FindTriggersByEventTypeAndName("OnEnd", "OnTimeLineEnd");
            if (newmode != AdvanceMode.Automatically)
            {
                if (triggers.Count > 0)
                {
                    Triggers.Remove(triggers[0]);
                    ProjectFile.Current.NotifyTriggerRemoved(triggers[0]);
                }
                return;
            }

            if (triggers.Count == 0)
            {
                ITriggerBase trigger = TriggerBaseCreator.Create("OnTimeLineEnd", TriggerType.System,
                    delegate (ITriggerData data)
                    {
                        data.OnStringEvent = "OnEnd";
                        data.Action = Action.jumpToSlide;
                        data.ActionSubType = ActionSubType.JumpToNext;
                    });
                Triggers.Add(trigger);
                ProjectFile.Current.NotifyTriggerAdded(trigger);
            }
        }

        /// <summary>
        /// Every question bank draw slide, in any scene, that holds a question from this slide.
        /// </summary>
        public IList<IQuestionBankSlide> GetAssociatedQuestionBankSlides()
        {
            return Project.Scenes
                .SelectMany(scene => scene.FindSlideDrawSlides().OfType<IQuestionBankSlide>())
                .Where(slide => slide.GetQuestions().Any(question => question.SlideGuid == Guid))
                .ToList();
        }

        /// <summary>The slide's place in the player's navigation: none (-1), which the published slide takes as it is.</summary>
        public int GetNavIndex()
        {
            return -1;
        }

        #region XML

        private static class SerializationConstants
        {
            public const string AdvanceMode = "advancemode";
            public const string LinkType = "linktype";
            public const string ShowInReview = "showInReview";
            public const string IncludeInSlideCounts = "includeInSlideCounts";
            public const string ContentLibraryTemplateId = "contentLibraryTemplateId";
        }

        public override XElement CreateXElement(IXWriter writer)
        {
            var xelement = base.CreateXElement(writer);
            xelement.Add(EnumValue.ToXAttribute<AdvanceMode>(SerializationConstants.AdvanceMode, advanceMode),
                EnumValue.ToXAttribute<GridListItemLinkType>(SerializationConstants.LinkType, linkType),
                new XAttribute(SerializationConstants.ShowInReview, showInReview),
                new XAttribute(SerializationConstants.IncludeInSlideCounts, includeInSlideCounts));
            if (!string.IsNullOrEmpty(ContentLibraryTemplateId))
                xelement.Add(new XAttribute(SerializationConstants.ContentLibraryTemplateId, ContentLibraryTemplateId));
            return xelement;
        }

        public override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);
            advanceMode = xelement.Attribute<AdvanceMode>(SerializationConstants.AdvanceMode);
            linkType = xelement.Attribute<GridListItemLinkType>(SerializationConstants.LinkType);
            showInReview = (bool?)xelement.Attribute(SerializationConstants.ShowInReview) ?? true;
            includeInSlideCounts = (bool?)xelement.Attribute(SerializationConstants.IncludeInSlideCounts) ?? true;
            ContentLibraryTemplateId = (string)xelement.Attribute(SerializationConstants.ContentLibraryTemplateId);
        }

        #endregion

        #region ISerializable

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(SerializationConstants.AdvanceMode, advanceMode);
            info.AddValue(SerializationConstants.LinkType, linkType);
            info.AddValue(SerializationConstants.ShowInReview, showInReview);
            info.AddValue(SerializationConstants.IncludeInSlideCounts, includeInSlideCounts);
            info.AddValue(SerializationConstants.ContentLibraryTemplateId, ContentLibraryTemplateId);
        }

        protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.SetObjectData(entry, c, context))
                return true;

            switch (entry.Name)
            {
                case SerializationConstants.AdvanceMode:
                    advanceMode = (AdvanceMode)entry.Value;
                    return true;
                case SerializationConstants.LinkType:
                    linkType = (GridListItemLinkType)entry.Value;
                    return true;
                case SerializationConstants.ShowInReview:
                    showInReview = (bool)entry.Value;
                    return true;
                case SerializationConstants.IncludeInSlideCounts:
                    includeInSlideCounts = (bool)entry.Value;
                    return true;
                case SerializationConstants.ContentLibraryTemplateId:
                    ContentLibraryTemplateId = (string)entry.Value;
                    return true;
            }
            return false;
        }

        #endregion
    }
}
