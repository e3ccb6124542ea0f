/*
 * Represents a draw from a question bank scene. It keeps its own ordered question list, randomize
 * and include-count settings that can follow the bank, and a set of quiz IDs this slide is
 * excluded from. GetQuestions reconciles the stored list against the bank's current slides on
 * every call, adding new bank slides and dropping vanished ones. At publish time GetSlideRefs
 * turns either the bank's slides (when synced) or the stored list into linked slide references.
 * GetSlideDrawObject wraps those references in a player slide-draw object with a clamped shuffle
 * count and a flattened exit action. All settings are persisted both as XML and as
 * SerializationInfo entries.
 */
using MessagePack;
using Zaldaren;
using Zaldaren.History;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Xml.Linq;
using Zaldaren.Bridgewater;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Events.Object.Slide;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.Ai;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player.Toc.Model;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Slides;
using Zaldaren.Timeline;
using Zaldaren.Windows.Forms.Spelling;

namespace ElbeLia.Quiz
{
    /// <summary>
    /// Slide that draws questions from the bank scene named by QuestionBankID; it also supplies
    /// player outline items and the slide-draw object, and refuses triggers.
    /// </summary>
    [Serializable]
    public sealed class QuestionBankSlide : exZoomPanSlideBase, IQuestionBankSlide, IPlayerOutline, IPlayerSlideDraw, ITriggerProvider
    {
        public const string LocalName = "bankSld";
        protected override XName XName => LocalName;
        public override bool IsQuestionBankSlide => true;

        public override AiSlideInputType AiSlideInputType
        {
            get
            {
                return AiSlideInputType.QuestionBankSlide;
            }
        }

        /// <summary>
        /// Collects the display name of each question slide that is not excluded from the draw and
        /// still resolves in the bank, plus its table-of-contents entry name when that differs. For
        /// example, a slide shown as "Q1" whose TOC entry reads "Intro" contributes both strings.
        /// </summary>
        public override IList<string> GetAdditionalEmbedChars()
        {
            var res = new List<string>();
            var toc = Project.TableOfContents.GetToc(Story.QuizManager.QuestionBanks.GetScene(QuestionBankID));
            foreach (var question in GetQuestions())
            {
                if (question.ExcludeFromDraw == false)
                {
                    var slide = Story.QuizManager.QuestionBanks.GetScene(QuestionBankID)?.GetSlide(question.SlideGuid) as IStorylineSlideBase;
                    if (slide != null)
                    {
                        res.Add(slide.DisplayName);
                        var entry = toc.FirstOrDefault(entry => entry.ReferenceGuid == question.SlideGuid);
                        if (entry != null && entry.Name != slide.DisplayName)
                        {
                            res.Add(entry.Name);
                        }
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// A quiz is associated when its question ID list contains this slide's own Guid, not the
        /// bank's ID.
        /// </summary>
        public IList<IQuiz> GetAssociatedQuizzes()
        {
            return Story.QuizManager.GetQuizzes().Where(q => q.GetQuestionIDs().Contains(this.Guid)).ToList();
        }

        /// <summary>
        /// Guid.Empty until a bank is assigned; every lookup passes this to QuestionBanks.GetScene.
        /// </summary>
        private Guid questionbankid = Guid.Empty;
        private bool randomize = true;
        /// <summary>
        /// -1 means "include all questions", as both GetQuestionBankInfo and the shuffle-count
        /// clamp in GetSlideDrawObject treat it.
        /// </summary>
        private int includecount = -1;

        /// <summary>
        /// Ordered per-slide question entries carrying link flags and draw and shuffle options;
        /// kept in step with the bank by ValidateQuestions.
        /// </summary>
        private QuestionBankSlideQuestions questions = new QuestionBankSlideQuestions();


        /// <summary>
        /// IDs of quizzes this slide is left out of; as a set, adding an ID twice has no effect.
        /// </summary>
        private HashSet<Guid> excludeFromQuizIDs = new HashSet<Guid>();


        public QuestionBankSlide()
        {
        }
        /// <summary>
        /// Copies every field of this class; the question list and exclusion set go through
        /// ObjectCloner with the caller's copy options, and the scalar settings are copied
        /// directly.
        /// </summary>
        public QuestionBankSlide(QuestionBankSlide other, CopyOptions copyOptions) : base(other, copyOptions)
        {
            questions = ObjectCloner.CloneMember(other.questions, copyOptions, null);

            questionbankid = other.questionbankid;
            randomize = other.randomize;
            includecount = other.includecount;
            excludeFromQuizIDs = ObjectCloner.CloneMember(other.excludeFromQuizIDs, copyOptions, null);
            publishsynchedwithquestionbank = other.publishsynchedwithquestionbank;

        }
        public QuestionBankSlide(ISlides slides) : base(slides)
        {
        }
        public QuestionBankSlide(XElement xelement, IXContext context) : base(xelement, context)
        {
        }

        public Guid QuestionBankID
        {
            get
            {
                return questionbankid;
            }
            set
            {
                questionbankid = value;
            }
        }

        private bool publishsynchedwithquestionbank = false;
        public bool PublishSynchedWithQuestionBank
        {
            get => publishsynchedwithquestionbank;
            set => publishsynchedwithquestionbank = value;
        }

        /// <summary>
        /// Only while publishing is synced and the bank scene resolves, it overwrites the local
        /// randomize and include count with the bank's values. A value written through a setter
        /// while syncing is on is therefore replaced on the next read.
        /// </summary>
        private void SyncWithQuestionBank()
        {
            if (PublishSynchedWithQuestionBank)
            {
                var questionBankScene = Story.QuizManager.QuestionBanks.GetScene(questionbankid) as IQuestionBankScene;
                if (questionBankScene != null)
                {
                    randomize = questionBankScene.Randomize;
                    includecount = questionBankScene.IncludeCount;
                }
            }
        }

        /// <summary>
        /// The getter syncs first, so callers see the bank's setting whenever
        /// PublishSynchedWithQuestionBank is true.
        /// </summary>
        public bool Randomize
        {
            get
            {
                SyncWithQuestionBank();
                return randomize;
            }

            set
            {
                randomize = value;
            }
        }

        /// <summary>
        /// Returns -1 for "all"; read through the getter so a synced bank value wins over the local
        /// one.
        /// </summary>
        public int IncludeCount
        {
            get
            {
                SyncWithQuestionBank();
                return includecount;
            }

            set
            {
                includecount = value;
            }
        }




        /// <summary>
        /// Resolves every question, including ones excluded from the draw, through
        /// Project.GetSlide; entries that do not resolve to an IStorylineSlideBase are dropped.
        /// </summary>
        public IEnumerable<IStorylineSlideBase> GetQuestionSlides()
        {
            return GetQuestions().Select(question => Project.GetSlide(question.SlideGuid)).OfType<IStorylineSlideBase>();
        }

        /// <summary>
        /// Each call first reconciles the list with the bank, so simply reading the questions can
        /// add or remove entries.
        /// </summary>
        public IQuestionBankSlideQuestions GetQuestions()
        {
            ValidateQuestions();
            return questions;
        }

        public IQuestionBankScene GetQuestionBankScene()
        {
            return Story?.QuizManager.QuestionBanks.GetScene(QuestionBankID) as IQuestionBankScene;
        }

        public string GetQuestionBankName()
        {
            IScene s = Story?.QuizManager.QuestionBanks.GetScene(QuestionBankID);
            if (s == null)
                return string.Empty;
            return s.DisplayName;
        }

        public string GetQuestionBankInfo()
        {
            // Both values go through their properties, so they are synced.
            return "Draw questions randomly: " + this.Randomize + "\r\n\r\n"
                        + "Include: \"" + (this.IncludeCount == -1 ? "All" : this.IncludeCount.ToString()) + "\" questions.\r\n";
        }


        /// <summary>
        /// Undo registration is turned off so that this reconciliation never shows up as a user
        /// edit. For example, with bank slides A, B, C and a stored list [A, D], B and C are
        /// appended, D is dropped because the bank no longer resolves it, and the result is [A, B,
        /// C].
        /// </summary>
        private void ValidateQuestions()
        {
            using (UndoManager?.DisableUndoRegistration())
            {
                IScene s = Story?.QuizManager.QuestionBanks.GetScene(QuestionBankID);
                // Without a resolvable bank scene, the else branch empties the list entirely.
                if (s != null)
                {
                    var allslideGuids = new List<Guid>();
                    foreach (var slide in s.Slides.AsReadOnly())
                    {
                        allslideGuids.Add(slide.Guid);
                    }

                    foreach (var question in questions)
                    {
                        if (allslideGuids.Contains(question.SlideGuid))
                        {
                            allslideGuids.Remove(question.SlideGuid);
                        }
                    }

                    // Whatever is left in allslideGuids is a bank slide the list does not mention
                    // yet; it is added at the end in bank order.
                    foreach (var guid in allslideGuids)
                    {
                        var slide = s.GetSlide(guid);
                        if (slide != null)
                        {
                            questions.Add(new QuestionBankSlideQuestion(slide));
                        }
                    }

                    var invalids = new List<IQuestionBankSlideQuestion>();

                    IQuestionBankSlideQuestion previousQuestion = null;

                    // A second pass marks unresolvable entries for removal after the loop, because
                    // removing from questions while enumerating it would break the enumeration.
                    foreach (var question in questions)
                    {
                        var slide = s.GetSlide(question.SlideGuid) as IStorylineSlideBase;
                        if (slide is null)
                        {
                            // remove this slide
                            invalids.Add(question);
                            // Resetting previousQuestion means a question's below flag is not
                            // checked against a question that follows an invalid entry.
                            previousQuestion = null;
                            continue;
                        }

                        // Validate the previous linking
                        if (question.Link.HasFlag(GridListItemLinkType.above) == false && previousQuestion != null &&
                            previousQuestion.Link.HasFlag(GridListItemLinkType.below) == true)
                        {
                            // A below link only holds when the next question has an above link.
                            // The XOR clears just the below bit, and it is reached only after
                            // HasFlag has shown that bit is set.
                            previousQuestion.Link = previousQuestion.Link ^ GridListItemLinkType.below;
                        }

                        previousQuestion = question;
                    }

                    foreach (var invalid in invalids)
                    {
                        questions.Remove(invalid);
                    }
                }
                else
                {
                    questions.Clear();
                }
            }

        }

        /// <summary>
        /// Keyed by UniqueKey, so each bank slide gets its own player variables; GetSlideDrawObject
        /// registers the review and retry variables.
        /// </summary>
        public string ReviewModeVar => "ReviewMode_" + UniqueKey;
        public string RetryModeVar => "RetryMode_" + UniqueKey;
        public string CurrentQuizVar => "CurrentQuiz_" + UniqueKey;

        public bool ExcludeFromQuizId(Guid guid)
        {
            return excludeFromQuizIDs.Contains(guid);
        }

        public void AddExcludeFromQuizID(Guid id)
        {
            excludeFromQuizIDs.Add(id);
        }

        public void RemoveExcludeFromQuizID(Guid id)
        {
            excludeFromQuizIDs.Remove(id);
        }

        /// <summary>
        /// Walks forward along NextSlide, skipping question bank slides that produce no slide
        /// references. It returns the first other slide, or null at the end of the chain.
        /// </summary>
        private static ICollectionItem GetNextValidSlide(ISlide nextSlide)
        {
            if (nextSlide != null)
            {
                if (nextSlide is IQuestionBankSlide qs && qs.GetSlideRefs().Count == 0)
                {
                    return GetNextValidSlide(((ISlide)qs).NextSlide as ISlide);
                }
                return nextSlide;
            }
            return null;
        }

        /// <summary>
        /// Writes the question list, the exclusion set as "quiz" children of "excLst", and the bank
        /// ID, include count, sync and randomize attributes.
        /// </summary>
        public override XElement CreateXElement(IXWriter writer)
        {
            var element = base.CreateXElement(writer);

            element.Add(
                this.questions.CreateXElement(writer, "questionLst"),
                new XAttribute("bankG", this.questionbankid),
                new XAttribute("incCnt", this.includecount),
                this.excludeFromQuizIDs.CreateXElement("excLst", item => new XElement("quiz", item.ToString())),
                new XAttribute("sync", this.publishsynchedwithquestionbank),
                new XAttribute("rnd", this.randomize)
            );

            return element;
        }
        /// <summary>
        /// The explicit attribute casts require bankG, incCnt and sync to be present. "rnd" is
        /// optional; when it is absent, randomize keeps its current value, which is true on a newly
        /// constructed instance.
        /// </summary>
        public override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);

            this.questions = new QuestionBankSlideQuestions(xelement.Element("questionLst"), context);
            this.questionbankid = (Guid)xelement.Attribute("bankG");
            this.includecount = (int)xelement.Attribute("incCnt");
            this.excludeFromQuizIDs = xelement.Element("excLst").ToHashSet(item => new Guid(item.Value));
            this.publishsynchedwithquestionbank = (bool)xelement.Attribute("sync");
            if (xelement.HasAttribute("rnd"))
            {
                this.randomize = (bool)xelement.Attribute("rnd");
            }
        }

        /// <summary>
        /// The base class gets the first chance at each entry. Each entry is then matched by name
        /// against the keys GetObjectData writes, and the method returns true once it consumes one.
        /// Returning false signals an unrecognised entry.
        /// </summary>
        protected override bool SetObjectData(System.Runtime.Serialization.SerializationEntry entry, System.Runtime.Serialization.IFormatterConverter c, System.Runtime.Serialization.StreamingContext context)
        {
            if (base.SetObjectData(entry, c, context))
                return true;

            object value = null;

            if ((value = Serialization.GetValue(entry, "questions")) != null)
            {
                questions = (QuestionBankSlideQuestions)value;
                return true;
            }


            if (Serialization.GetGuid(entry, c, "questionbankid", ref questionbankid))
                return true;

            if (Serialization.GetBoolean(entry, c, "randomize", ref randomize))
                return true;

            if (Serialization.GetInt32(entry, c, "includecount", ref includecount))
                return true;

            // The exclusion set travels as a list of Guid strings, matching what GetObjectData
            // writes, and is parsed back into Guids here.
            if ((value = Serialization.GetValue(entry, "excludefromquizids")) != null)
            {
                excludeFromQuizIDs = new HashSet<Guid>(((List<string>)value).Select(guidString => new Guid(guidString)));
                return true;
            }

            if (Serialization.GetBoolean(entry, c, "publishsynchedwithquestionbank", ref publishsynchedwithquestionbank))
                return true;

            return false;
        }

        private QuestionBankSlide(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
        /// <summary>
        /// The key names here must stay identical to the ones SetObjectData matches, or the values
        /// are lost when the object is read back.
        /// </summary>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("questions", this.questions);

            info.AddValue("questionbankid", this.questionbankid);
            info.AddValue("randomize", randomize);
            info.AddValue("includecount", includecount);
            info.AddValue("excludefromquizids", this.excludeFromQuizIDs.Select(guid => guid.ToString()).ToList());

            info.AddValue("publishsynchedwithquestionbank", this.publishsynchedwithquestionbank);
        }

        /// <summary>
        /// Builds the player draw object: a slide whose timeline lasts TotalDuration, or the
        /// sub-slide's total while scrubbing, receives the published triggers. Its next-slide
        /// actions are gathered into the "SlideDrawExit" group.
        /// </summary>
        bwSlideDraw IPlayerSlideDraw.GetSlideDrawObject(IPlayerService service)
        {
            bwActionGroup onNextSlide = new bwActionGroup("SlideDrawExit");
            bwSlide slide = CreateSlide(service);
            bwTimeline tl = new bwTimeline();
            int total = TotalDuration;

            if (service.Scrubbing)
            {
                if (this.Service.TimeManager is ISubSlide sub)
                {
                    total = sub.TotalDuration;
                }
            }

            tl.Duration = total;
            slide.Timeline = tl;
            this.PublishTriggers(service, slide, false);

            var next = slide.FindEvent(typeof(bwEvtNextSlide), false);
            if (next != null && next.Actions != null && next.Actions.Actions != null)
            {
                onNextSlide.Actions = next.Actions;

                // Iterating backward keeps the indexes of unvisited actions valid while
                // execute-group actions are removed. The group's own actions are appended past the
                // starting index, so they are not revisited.
                for (int i = next.Actions.Actions.Count - 1; i >= 0; i--)
                {
                    var act = next.Actions.Actions[i];
                    if (act is bwActExeActionGroup exeAG)
                    {
                        var exeAgObject = slide.FindActionGroup(exeAG.ActionGroupName);
                        if (exeAgObject != null)
                        {
                            if (exeAgObject.Actions != null && exeAgObject.Actions.Actions != null)
                            {
                                onNextSlide.Actions.Actions.Remove(act);
                                onNextSlide.Actions.Actions.AddRange(exeAgObject.Actions.Actions);
                            }
                        }
                    }
                }
            }

            // By default the exit runs the whole SlideDrawExit group. If exactly one action
            // remains, that action becomes the exit itself and the group is emptied. For example,
            // a lone "jump to next slide" action is used directly rather than wrapped.
            bwAction exit = new bwActExeActionGroup(onNextSlide.Name);

            if (onNextSlide.Actions != null && onNextSlide.Actions.Actions.Count == 1)
            {
                exit = onNextSlide.Actions.Actions[0];
                onNextSlide.Actions.Actions.Clear();
            }

            // Randomize is read through its property, so a bank-synced value is what the player
            // receives.
            bwSlideDraw slideDraw = new bwSlideDraw(this.UniqueKey, this.Randomize, 0, null)
            {
                ElapsedTimeMode = eElapsedTimeMode.normal,
                LMSId = "QuestionDraw" + Index.ToString() + 1.ToString(),
                NavIndex = GetNavIndex()
            };

            // The group and exit action are attached only when there is an action list; otherwise
            // the draw object has no exit action.
            if (onNextSlide.Actions != null)
            {
                if (onNextSlide.Actions.Actions.Count > 0 || exit != null)
                {
                    slideDraw.AddActionGroup(onNextSlide);
                    slideDraw.ExitAction = new bwSingleAction(exit);
                }
            }

            var refs = GetSlideRefs();
            if (refs != null)
            {
                foreach (var r in refs)
                {
                    slideDraw.AddSlideRef(r);
                }
            }

            // The shuffle count comes from IncludeCount and is clamped to the number of
            // references. With 6 references, -1 becomes 6 and 10 becomes 6. With no reference
            // list, -1 stays -1, since it is not greater than a total of 0.
            int total_refs = slideDraw.SlideRefs?.Count ?? 0;
            slideDraw.ShuffleCount = this.IncludeCount;
            if (slideDraw.ShuffleCount == -1 && slideDraw.SlideRefs != null)
            {
                slideDraw.ShuffleCount = total_refs;
            }
            if (slideDraw.ShuffleCount > total_refs)
            {
                slideDraw.ShuffleCount = total_refs;
            }

            // add in the variables to track if a quiz was done in review mode
            service.Content.AddVariable(this.ReviewModeVar, eVarType.boolean, BridgeWaterValueHelper.GetBooleanString(false), true);
            // Both mode variables start out false, and the final true argument is the same for
            // each.
            service.Content.AddVariable(this.RetryModeVar, eVarType.boolean, BridgeWaterValueHelper.GetBooleanString(false), true);

            return slideDraw;
        }

        /// <summary>
        /// Builds the draw order in one of two ways: straight from the bank when synced, otherwise
        /// from the stored question list with its per-entry overrides.
        /// </summary>
        public IList<bwSlideRef> GetSlideRefs()
        {
            var slideRefs = new List<bwSlideRef>();
            IScene s = Story.QuizManager.QuestionBanks.GetScene(QuestionBankID);
            if (s != null)
            {
                // are we synching the questions with the question bank
                // or do we have an override?
                if (PublishSynchedWithQuestionBank)
                {
                    // Synced mode takes every bank slide in bank order, with links from the
                    // slide's own LinkType. It passes false where the other branch passes
                    // IncludeInShuffle. The cast to IStorylineSlideBase throws for any other slide
                    // type.
                    foreach (ISlide slide in s.Slides.AsReadOnly())
                    {
                        IStorylineSlideBase so = (IStorylineSlideBase)slide;
                        bool hasTopLink = (so.LinkType & GridListItemLinkType.above) > 0;
                        bool hasBottomLink = (so.LinkType & GridListItemLinkType.below) > 0;

                        var bs = new bwSlideRef(slide.UniqueKey, false, hasTopLink, hasBottomLink)
                        {
                            ShowInMenu = slide.HiddenInToc == false
                        };

                        // Only slides without an interaction can be skipped in review; that
                        // happens when ShowInReview is false.
                        if (so.GetInteraction() == null)
                        {
                            bs.SkipReview = (so.ShowInReview == false);
                        }

                        slideRefs.Add(bs);
                    }
                }
                else
                {
                    var allslideGuids = new List<Guid>();
                    foreach (var slide in s.Slides.AsReadOnly())
                    {
                        allslideGuids.Add(slide.Guid);
                    }

                    // GetQuestions reconciles the list first, so nearly every bank slide already
                    // has an entry here.
                    var questions = GetQuestions().AsReadOnly();

                    bool linkBottom = false;

                    for (int i = 0; i < questions.Count; i++)
                    {
                        var question = questions[i];

                        IQuestionBankSlideQuestion nextQuestion = i < questions.Count - 1 ? questions[i + 1] : null;

                        if (!question.ExcludeFromDraw)
                        {
                            // A question's top link is whatever bottom link was computed for the
                            // question before it.
                            bool linkTop = linkBottom;

                            // The bottom link needs a next question that is drawn, and either this
                            // question links below or the next links above. For example, with A
                            // (below), B, C (excluded from draw): A gets top false, bottom true; B
                            // gets top true, bottom false, since C is not drawn.
                            linkBottom = nextQuestion != null && nextQuestion.ExcludeFromDraw == false && (question.Link.HasFlag(GridListItemLinkType.below) || nextQuestion.Link.HasFlag(GridListItemLinkType.above));

                            // The first and last questions keep their outward links, because there
                            // is no neighbour to check against.
                            if (i == 0 && question.Link.HasFlag(GridListItemLinkType.above))
                            {
                                linkTop = true;
                            }

                            if (i == questions.Count - 1 && question.Link.HasFlag(GridListItemLinkType.below))
                            {
                                linkBottom = true;
                            }

                            slideRefs.Add(new bwSlideRef(CommonUtils.GetUniqueKey(question.SlideGuid), question.IncludeInShuffle, linkTop, linkBottom));
                        }
                        else
                        {
                            // An excluded question breaks the chain, so the next drawn question
                            // starts without a top link.
                            linkBottom = false;
                        }

                        // Excluded questions are also struck from allslideGuids, so they are not
                        // added back by the loop below.
                        if (allslideGuids.Contains(question.SlideGuid))
                        {
                            allslideGuids.Remove(question.SlideGuid);
                        }
                    }

                    // loop through and add any missing slides

                    foreach (var guid in allslideGuids)
                    {
                        // Only bank slides with no entry at all remain here, and they are added
                        // unlinked; after GetQuestions this is limited to slides that GetSlide did
                        // not resolve.
                        slideRefs.Add(new bwSlideRef(CommonUtils.GetUniqueKey(guid), false, false, false));
                    }
                }
            }

            return slideRefs;
        }

        /// <summary>
        /// Builds the full reference list just to test whether it is non-empty.
        /// </summary>
        bool IPlayerSlideDraw.HasSlides
        {
            get
            {
                var refs = GetSlideRefs();
                return refs != null && refs.Count > 0;
            }
        }

        protected override IPlayerOutline GetOutlineSubItems()
        {
            return null;
        }

        /// <summary>
        /// Lists the drawn questions' bank slides in question order. The service, topLevel and
        /// constrainTo arguments are not consulted.
        /// </summary>
        IList<IPlayerOutlineItem> IPlayerOutline.GetItems(IPlayerService service, bool topLevel, System.Collections.Generic.List<Guid> constrainTo)
        {
            System.Collections.Generic.List<IPlayerOutlineItem> res = new System.Collections.Generic.List<IPlayerOutlineItem>();
            IScene s = Story.QuizManager.QuestionBanks.GetScene(QuestionBankID);
            if (s != null)
            {
                foreach (var question in GetQuestions())
                {
                    if (question.ExcludeFromDraw == false)
                    {
                        ISlide slide = s.GetSlide(question.SlideGuid);
                        if (slide != null)
                        {
                            res.Add(slide as IPlayerOutlineItem);
                        }
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Question bank slides take no triggers of their own; GetSlideDrawObject publishes
        /// triggers onto the generated player slide instead.
        /// </summary>
        bool ITriggerProvider.CanHaveTriggers => false;

        /// <summary>
        /// True as soon as any slide in the bank has any of the next, previous, volume, seekbar,
        /// submit or finish player controls checked. Without a resolvable bank it is false.
        /// </summary>
        public override bool HasPlayerBottomButtons()
        {
            var s = this.Story.QuizManager.QuestionBanks.GetScene(this.QuestionBankID);
            if (s != null)
            {
                foreach (ISlide slide in s.Slides)
                {
                    if (slide.GetPlayerControlCheckedState("next"))
                    {
                        return true;
                    }
                    if (slide.GetPlayerControlCheckedState("previous"))
                    {
                        return true;
                    }
                    if (slide.GetPlayerControlCheckedState("volume"))
                    {
                        return true;
                    }
                    if (slide.GetPlayerControlCheckedState("seekbar"))
                    {
                        return true;
                    }
                    if (slide.GetPlayerControlCheckedState("submit"))
                    {
                        return true;
                    }
                    if (slide.GetPlayerControlCheckedState("finish"))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Fills the resource format string with this slide's DisplayName.
        /// </summary>
        public override string TranslationSectionHeader
        {
            get { return string.Format(ElbeLia.Shared.Properties.Resources.QuestionBankDrawHyphenFormattable, DisplayName); }
        }
    }
}
