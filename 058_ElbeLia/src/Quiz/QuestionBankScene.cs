/*
 * Groups slides into a bank scene whose randomize and include-count settings live in a nested
 * history-tracked item, so edits to them add undo history and mark the item and the current
 * project dirty. Every insert, remove or move in the slide collection re-runs ValidateLinks, which
 * reconciles the above/below link flags of neighbouring slides. The scene saves its draw-slide
 * guid and the nested settings both to XML (a "drawG" attribute plus a "bankProps" child) and
 * through binary serialization entries. After binary deserialization it re-attaches its slide
 * event handlers.
 */
using MessagePack;
using System;
using System.Collections.Concurrent;
using System.Linq;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Model.Player;
using Zaldaren.Player;
using Zaldaren.ProjectVisitor;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Properties;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Slides;
using Zaldaren.Windows.Forms.Spelling;
using System.Xml.Linq;

namespace ElbeLia.Quiz
{
    [Serializable]
    public sealed class QuestionBankScene : SimulationScene, IQuestionBankScene
    {

        /// <summary>
        /// Each setter acts only when the value changes: it adds a history entry before changing
        /// the field, then marks the item and the current project dirty.
        /// </summary>
        [Serializable]
        private sealed class QuestionBankSceneProperties : HistoryCollectionItem
        {
            private bool randomize;

            protected override XName XName
            {
                get
                {
                    return "bankSceneProps";
                }
            }

            /// <summary>
            /// New instances start at -1; ReadXElement and SetObjectData overwrite it with the
            /// stored value.
            /// </summary>
            private int includecount = -1;

            internal QuestionBankSceneProperties()
            {

            }

            public QuestionBankSceneProperties(XElement xelement, IXContext context)
                : base(xelement, context)
            {
            }


            public int IncludeCount
            {
                get
                {
                    return includecount;
                }
                set
                {
                    // Assigning the current value again adds no history entry and marks nothing
                    // dirty.
                    if (includecount != value)
                    {
                        AddHistory(ElbeLia.Properties.CaptureResources.Resources.IncludeCount);
                        includecount = value;
                        MakeDirty();

                    }

                }
            }





            public bool Randomize
            {
                get
                {
                    return randomize;
                }
                set
                {
                    if (randomize != value)
                    {
                        AddHistory(ElbeLia.Properties.CaptureResources.Resources.Randomize);
                        randomize = value;
                        MakeDirty();

                    }

                }
            }

            /// <summary>
            /// When no project is current, only this item is marked dirty.
            /// </summary>
            public override void MakeDirty()
            {
                base.MakeDirty();

                if (ProjectProvider.Current != null)
                {
                    ProjectProvider.Current.MakeDirty(false);
                }

            }


            /// <summary>
            /// The attribute names "rand" and "include" must match what ReadXElement reads back.
            /// </summary>
            public override XElement CreateXElement(IXWriter writer)
            {
                var xelement = base.CreateXElement(writer);

                xelement.Add(new XAttribute("rand", randomize),
                             new XAttribute("include", includecount));

                return xelement;
            }

            /// <summary>
            /// The explicit XAttribute casts throw if either attribute is missing or cannot be
            /// parsed, so every saved element must carry both.
            /// </summary>
            public override void ReadXElement(XElement xelement, IXContext context)
            {
                base.ReadXElement(xelement, context);
                randomize = (bool)xelement.Attribute("rand");
                includecount = (int)xelement.Attribute("include");
            }

            private QuestionBankSceneProperties(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
                : base(info, context)
            {
            }

            public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            {
                base.GetObjectData(info, context);
                info.AddValue("randomize", randomize);
                info.AddValue("includecount", includecount);
            }

            /// <summary>
            /// Each entry is offered to the base first, then matched by the names "randomize" and
            /// "includecount". Returning false tells the caller that no member here took the entry.
            /// </summary>
            protected override bool SetObjectData(System.Runtime.Serialization.SerializationEntry entry, System.Runtime.Serialization.IFormatterConverter c, System.Runtime.Serialization.StreamingContext context)
            {
                if (base.SetObjectData(entry, c, context))
                {
                    return true;
                }

                if (entry.GetBoolean(c, "randomize", ref randomize))
                {
                    return true;
                }

                if (entry.GetInt32(c, "includecount", ref includecount))
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Created eagerly so a new scene has default settings; ReadXElement and SetObjectData
        /// replace the whole object rather than copying into it.
        /// </summary>
        private QuestionBankSceneProperties properties = new QuestionBankSceneProperties();
        /// <summary>
        /// Neither persistence path writes this flag, and every constructor runs the initializer,
        /// so it is true after any load.
        /// </summary>
        [Zaldaren.Runtime.Serialization.SerializationTestIgnore]
        private bool expanded = true;
        /// <summary>
        /// Stays Guid.Empty until set; GetDrawSlide resolves it through the project.
        /// </summary>
        private Guid drawslidequid = Guid.Empty;


        public QuestionBankScene()
        {
            Hook();
        }

        public QuestionBankScene(XElement xelement, IXContext context) : base(xelement, context)
        {
            Hook();
        }



        /// <summary>
        /// Each call adds another subscription to the slide events. The serialization constructor
        /// does not call it, so OnDeserialization must.
        /// </summary>
        private void Hook()
        {
            Slides.Inserted += Slides_Inserted;
            Slides.Removed += Slides_Removed;
            Slides.Moved += Slides_Moved;
        }



        private void Slides_Moved(object sender, Zaldaren.Collections.Generic.ItemEventArgs<ISlide> e)
        {
            ValidateLinks();
        }

        private void Slides_Removed(object sender, Zaldaren.Collections.Generic.ItemEventArgs<ISlide> e)
        {
            ValidateLinks();
        }

        private void Slides_Inserted(object sender, Zaldaren.Collections.Generic.ItemEventArgs<ISlide> e)
        {
            ValidateLinks();
        }


        /// <summary>
        /// Walks the slides in order and compares each one with the one before it. If a slide lacks
        /// the above flag, the previous slide loses its below flag. If a slide has the above flag
        /// but the previous slide lacks below, the slide loses above. For example, if A has below
        /// and B lacks above, A's below is cleared. The first slide's above flag and the last
        /// slide's below flag are never checked. Every item in Slides must implement
        /// IStorylineSlideBase, because otherwise the foreach cast throws.
        /// </summary>
        public void ValidateLinks()
        {
            IStorylineSlideBase previous = null;

            foreach (IStorylineSlideBase slide in Slides)
            {
                if ((slide.LinkType & GridListItemLinkType.above) == 0)
                {
                    if (previous != null && (previous.LinkType & GridListItemLinkType.below) > 0)
                    {
                        previous.LinkType &= ~GridListItemLinkType.below;

                    }
                }
                else
                {
                    if (previous != null && (previous.LinkType & GridListItemLinkType.below) == 0)
                    {
                        slide.LinkType &= ~GridListItemLinkType.above;
                    }
                }

                previous = slide;

            }
        }


        /// <summary>
        /// Scans every slide of every project scene and returns true at the first bank slide whose
        /// QuestionBankID equals this scene's Guid.
        /// </summary>
        public bool GetIsUsed()
        {
            foreach (IScene scene in Project.Scenes)
            {
                foreach (var slide in scene.Slides)
                {
                    IQuestionBankSlide qbs = slide as IQuestionBankSlide;

                    if (qbs != null)
                    {
                        if (qbs.QuestionBankID == Guid)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;


        }


        /// <summary>
        /// Banks are numbered after the regular scenes. With 3 scenes and Index 1, the path is [4].
        /// With no project or scene list, the offset is 0.
        /// </summary>
        public override IndexPath IndexPath
        {
            get
            {
                return new IndexPath(new[] { (Project?.Scenes?.Count ?? 0) + Index });
            }
        }


        /// <summary>
        /// The number shown is one-based, so Index 0 gives 1.
        /// </summary>
        protected override string DefaultName
        {
            get
            {
                return string.Format(Zaldaren.Resources.StockResources.GetString("QuestionGroupX"), Index + 1);
            }
        }


        /// <summary>
        /// Compares case-insensitively by lowercasing both sides, and skips this scene by reference
        /// so its own name never counts as a clash. Each bank is cast to QuestionBankScene, and a
        /// null name throws.
        /// </summary>
        public bool NameExists(string name)
        {
            foreach (QuestionBankScene scene in ((IStory)Project).QuizManager.QuestionBanks)
            {
                if (scene != this)
                {
                    if (string.CompareOrdinal(scene.Name.ToLower(), name.ToLower()) == 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }


        /// <summary>
        /// True unless the service's content provider is itself a question bank scene or a slide.
        /// </summary>
        public override bool IsSlideBank(IPlayerService service)
        {
            return !(service.ContentProvider is IQuestionBankScene) &&
                   !(service.ContentProvider is ISlide);
        }


        /// <summary>
        /// The using block disposes the clipboard data; a null result from GetSlideClipboardData is
        /// allowed and yields false.
        /// </summary>
        public static bool DataContainsResultSlide(System.Windows.Forms.IDataObject data)
        {
            using (var cb = GetSlideClipboardData(data))
            {
                return cb != null &&
                    cb.Slides.OfType<IStorylineSlideBase>().Any(slide => slide.GetInteraction() is IResultsInteraction);
            }
        }

        public static bool DataContainsDrawSlide(System.Windows.Forms.IDataObject data)
        {
            using (var cb = GetSlideClipboardData(data))
            {
                return cb != null &&
                    cb.Slides.OfType<IQuestionBankSlide>().Any();
            }
        }

        /// <summary>
        /// Returns null when the data object holds no slides, which both callers treat as false.
        /// </summary>
        static ISlideClipboardData GetSlideClipboardData(System.Windows.Forms.IDataObject dataObject)
        {
            if (!dataObject.ContainsSlides())
            {
                return null;
            }
            return dataObject.GetSlideClipboardData();
        }


        /// <summary>
        /// Delegates to properties, so changes go through history and dirty marking. Expanded and
        /// DrawSlideGuid below are plain fields with neither.
        /// </summary>
        public bool Randomize
        {
            get
            {
                return properties.Randomize;
            }
            set
            {
                properties.Randomize = value;
            }
        }

        public bool Expanded
        {
            get
            {
                return expanded;
            }
            set
            {
                expanded = value;
            }
        }

        public int IncludeCount
        {
            get
            {
                return properties.IncludeCount;
            }
            set
            {
                properties.IncludeCount = value;
            }

        }


        public Guid DrawSlideGuid
        {
            get
            {
                return drawslidequid;
            }
            set
            {
                drawslidequid = value;
            }
        }


        /// <summary>
        /// Returns null when there is no project, or when the guid resolves to something that is
        /// not a bank slide.
        /// </summary>
        public IQuestionBankSlide GetDrawSlide()
        {
            IQuestionBankSlide drawSlide = null;

            if (Project != null)
            {
                drawSlide = Project.GetSlide(DrawSlideGuid) as IQuestionBankSlide;
            }

            return drawSlide;
        }


        /// <summary>
        /// After storing the index, the setter copies base.Index (read back, not value) to the draw
        /// slide so that both stay aligned.
        /// </summary>
        public override int Index
        {
            get
            {
                return base.Index;
            }
            set
            {
                base.Index = value;
                var slide = GetDrawSlide();

                if (slide != null)
                {
                    slide.Index = base.Index;
                }

            }
        }

        /// <summary>
        /// The settings go into a child element named "bankProps", which ReadXElement looks up by
        /// that name.
        /// </summary>
        public override XElement CreateXElement(IXWriter writer)
        {
            var xelement = base.CreateXElement(writer);

            xelement.Add(
                new XAttribute("drawG", drawslidequid),
                properties.CreateXElement(writer, "bankProps"));

            return xelement;
        }

        /// <summary>
        /// The Guid cast throws if "drawG" is missing. The settings object is rebuilt from the
        /// child element, not updated in place.
        /// </summary>
        public override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);
            drawslidequid = (Guid)xelement.Attribute("drawG");
            properties = new QuestionBankSceneProperties(xelement.Element("bankProps"), context);
  
        }

        /// <summary>
        /// A bank's name is offered for translation only when the bank holds at least one slide.
        /// </summary>
        public override bool ExportNameForTranslation
        {
            get
            {
                return Slides.Any();
            }
        }



        /// <summary>
        /// A non-null "properties" entry replaces the settings object outright; "drawslidequid" is
        /// read into the field.
        /// </summary>
        protected override bool SetObjectData(System.Runtime.Serialization.SerializationEntry entry, System.Runtime.Serialization.IFormatterConverter c, System.Runtime.Serialization.StreamingContext context)
        {
            if (base.SetObjectData(entry, c, context))
            {
                return true;
            }

            object oval;

            if ((oval = entry.GetValue("properties")) != null)
            {
                properties = (QuestionBankSceneProperties)oval;
                return true;
            }

            if (entry.GetGuid(c, "drawslidequid", ref drawslidequid))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Does not call Hook; handlers are attached in OnDeserialization instead.
        /// </summary>
        private QuestionBankScene(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("drawslidequid", drawslidequid);
            info.AddValue("properties", properties);
        }

        public override void OnDeserialization(object sender)
        {
            base.OnDeserialization(sender);
            Hook();
        }
    }

}
