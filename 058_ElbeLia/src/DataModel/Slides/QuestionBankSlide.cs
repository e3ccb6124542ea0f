/*
 * Represents a draw from a question bank scene: it keeps a stored list of question entries that
 * mirrors the bank's slides and turns that list into player slide references when publishing. Each
 * call to GetQuestions first runs ValidateQuestions, which brings the stored list in line with the
 * bank's current slides. When PublishSynchedWithQuestionBank is set, every read of Randomize and
 * IncludeCount first copies those values from the bank scene, and GetSlideRefs walks the bank's
 * slides directly instead of the stored list. GetSlideDrawObject combines the published triggers,
 * the slide refs and the include count into one draw object, and it declares the review and retry
 * variables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;

using Zaldaren.Bridgewater;
using Zaldaren.Bridgewater.Player.Enums;
using ElbeLia.Shared.Properties;
using ElbeLia.Shapes.Interactions;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Events.Object.Slide;
using Zaldaren.Collections;
using Zaldaren.DataModel.Collections;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.DataModel.Storyline.Quiz;
using ElbeLia.Slides;
using ElbeLia.Quiz;
using Zaldaren.Collections.Generic;
using Zaldaren.Timeline.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Design;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Triggers;
using Zaldaren.Player;
using ElbeLia.DataModel.Quiz;
using Zaldaren.DataModel.Storyline.Slides;
using Zaldaren.Globalization;
using Zaldaren.Bridgewater.Player.Objects;

namespace ElbeLia.DataModel.Slides;

[Serializable]
public sealed class QuestionBankSlide : exZoomPanSlideBase<QuestionBankSlideModel>, IQuestionBankSlide, IPlayerOutline, IPlayerSlideDraw, ITriggerProvider
{
    /// <summary>
    /// Lazily built wrapper over Model.Questions. It is set back to null whenever Model.Questions
    /// is replaced, so the next read wraps the new model.
    /// </summary>
    private QuestionBankSlideQuestions _questions;

    public override bool IsQuestionBankSlide => true;

    public QuestionBankSlide(ISlides slides) : base(slides, new QuestionBankSlideModel())
    {
    }

    public QuestionBankSlide(QuestionBankSlideModel model) : base(model)
    {
    }

    public override void OnModelChanged()
    {
        base.OnModelChanged();
        // The wrapper only exists after Questions has been read once, so before that there is
        // nothing to notify.
        _questions?.OnModelChanged();
    }

    public override IList<string> GetAdditionalEmbedChars()
    {
        var chars = new List<string>();

        // The table of contents for the bank scene is fetched once before the loop. Each
        // question's entry is then looked up in it by ReferenceGuid.
        var toc = Project.TableOfContents.GetToc(Project.QuizManager.QuestionBanks.GetScene(QuestionBankID));
        foreach (var question in GetQuestions())
        {
            // Questions excluded from the draw add no strings.
            if (question.ExcludeFromDraw) continue;
            var bankScene = Project.QuizManager.QuestionBanks.GetScene(QuestionBankID);
            if (bankScene != null)
            {
                if (bankScene.GetSlide(question.SlideGuid) is IStorylineSlideBase slide)
                {
                    chars.Add(slide.DisplayName);

                    var tocEntry = toc.FirstOrDefault(entry => entry.ReferenceGuid == question.SlideGuid);
                    // The TOC name is added only when it differs from the slide name, so the same
                    // text is not listed twice.
                    if (tocEntry != null && tocEntry.Name != slide.DisplayName)
                    {
                        chars.Add(tocEntry.Name);
                    }
                }
            }
        }

        return chars;
    }

    public IList<IQuiz> GetAssociatedQuizzes()
    {
        // Matches against this slide's own Guid, not against the bank id, so the result is the
        // quizzes that list this draw slide as one of their questions.
        return ((IQuizManager) Project.QuizManager).GetQuizzes().Where(q => q.GetQuestionIDs().Contains(Guid))
            .ToList();
    }

    public Guid QuestionBankID
    {
        get => (Guid)Model.BankId;
        set => Model.BankId = value;
    }

    public bool PublishSynchedWithQuestionBank
    {
        get => (bool) Model.PublishSynchedWithQuestionBank;
        set => Model.PublishSynchedWithQuestionBank = value;
    }

    /// <summary>
    /// Both the Randomize and IncludeCount getters call this method, so with the flag on, every
    /// read overwrites the slide's stored values with the scene's values. If the scene is not found
    /// or is not an IQuestionBankScene, the stored values stay as they are.
    /// </summary>
    private void SyncWithQuestionBank()
    {
        if (PublishSynchedWithQuestionBank)
        {
            if (Project.QuizManager.QuestionBanks.GetScene(QuestionBankID) is IQuestionBankScene scene)
            {
                // These assignments go through the property setters, which write to Model without
                // syncing again, so there is no recursion.
                Randomize = scene.Randomize;
                IncludeCount = scene.IncludeCount;
            }
        }
    }

    public bool Randomize
    {
        get
        {
            SyncWithQuestionBank();
            return (bool) Model.Randomize;
        }
        set => Model.Randomize = value;
    }

    /// <summary>
    /// A value of -1 means every question. GetQuestionBankInfo shows it as "All", and the draw
    /// object expands it to the number of refs.
    /// </summary>
    public int IncludeCount
    {
        get
        {
            SyncWithQuestionBank();
            return (int)Model.IncludeCount;
        }
        set => Model.IncludeCount = value;
    }

    public IEnumerable<IStorylineSlideBase> GetQuestionSlides()
    {
        // Questions excluded from the draw are not filtered out here. Any guid that
        // Project.GetSlide cannot resolve to an IStorylineSlideBase is dropped by OfType.
        return GetQuestions()
            .Select((question => Project.GetSlide(question.SlideGuid)))
            .OfType<IStorylineSlideBase>();
    }

    /// <summary>
    /// Returns the list without validation. ValidateQuestions uses this property instead of
    /// GetQuestions so that it does not call itself.
    /// </summary>
    private IQuestionBankSlideQuestions Questions
    {
        get
        {
            return _questions ??
                (_questions = new QuestionBankSlideQuestions(Model.Questions));
        }
    }

    public IQuestionBankSlideQuestions GetQuestions()
    {
        // Validation runs on every call and can add or remove entries in the model.
        ValidateQuestions();
        return Questions;
    }

    public IQuestionBankScene GetQuestionBankScene()
    {
        // Returns null when Project is null or when the scene is not an IQuestionBankScene.
        return Project?.QuizManager.QuestionBanks.GetScene(QuestionBankID) as IQuestionBankScene;
    }

    public string GetQuestionBankName()
    {
        if (Project.QuizManager.QuestionBanks.GetScene(QuestionBankID) is IScene scene)
        {
            return scene.DisplayName;
        }

        return string.Empty;
    }

    public string GetQuestionBankInfo()
    {
        // IncludeCount -1 renders as "All" and any other value as its number, for example 5
        // renders as "5".
        return $"Draw questions randomly: {Model.Randomize.Value}\r\n\r\n" + 
               $"Include: \"{(IncludeCount == -1 ? "All" : IncludeCount.ToString())}\" questions.\r\n";
    }

    private void ValidateQuestions()
    {
        // Entries added or removed here are not recorded as undoable steps. If UndoManager is
        // null, the using block gets a null resource, which C# allows, and the body still runs.
        using (UndoManager?.DisableUndoRegistration())
        {
            var bankScene = Project?.QuizManager.QuestionBanks.GetScene(QuestionBankID);
            if (bankScene != null)
            {
                // add the questions
                var questionGuids = new List<Guid>();
                // Starts with the guids of all bank slides. Guids that already have an entry are
                // struck off, and the remaining ones get new entries appended at the end. For
                // example, with bank slides A, B, C and a stored list B, the result is B, A, C.
                foreach (var slide in bankScene.Slides.AsReadOnly())
                {
                    questionGuids.Add(slide.Guid);
                }
                foreach (var question in Questions)
                {
                    if (questionGuids.Contains(question.SlideGuid))
                    {
                        questionGuids.Remove(question.SlideGuid);
                    }
                }

                foreach (var guid in questionGuids)
                {
                    var slide = bankScene.GetSlide(guid);
                    if (slide != null)
                    {
                        Questions.Add(new Storyline.DataModel.Quiz.QuestionBankSlideQuestion(slide));
                    }
                }

                // ensure only valid slides are sent
                List<IQuestionBankSlideQuestion> toRemove =
                    new List<IQuestionBankSlideQuestion>();
                // Despite its name, this holds the last question that was kept. It is reset to
                // null after a removal, so only two kept questions that sit next to each other are
                // compared.
                IQuestionBankSlideQuestion prevQuestionToRemove = null;
                foreach (var question in Questions)
                {
                    // Entries whose slide is gone from the bank, or is not a storyline slide, are
                    // marked for removal.
                    if (!(bankScene.GetSlide(question.SlideGuid) is IStorylineSlideBase))
                    {
                        toRemove.Add(question);
                        // reset the prev
                        prevQuestionToRemove = null;
                    }
                    else
                    {
                        // special case, if the prev item ends a block, we have to remove the flag
                        if ((question.Link & GridListItemLinkType.BlockStart) != GridListItemLinkType.BlockStart)
                        {
                            // Example: kept question P has BlockEnd and the next kept question Q
                            // has no BlockStart, so P loses its BlockEnd flag. If Q does have
                            // BlockStart, P keeps the flag.
                            if (prevQuestionToRemove != null
                                && (prevQuestionToRemove.Link & GridListItemLinkType.BlockEnd)
                                == GridListItemLinkType.BlockEnd)
                            {
                                prevQuestionToRemove.Link &= ~GridListItemLinkType.BlockEnd;
                            }
                        }

                        prevQuestionToRemove = question;
                    }
                }

                // Removal happens after the loop, so the list is not changed while it is being
                // enumerated.
                foreach (var question in toRemove)
                {
                    Questions.Remove(question);
                }
            }
            else
            {
                // With no bank scene, or with no project, every entry is dropped.
                Questions.Clear();
            }
        }
    }

    #region Quiz Variables

    /// <summary>
    /// The UniqueKey suffix gives each draw slide its own variable names.
    /// </summary>
    public string ReviewModeVar => $"ReviewMode_{UniqueKey}";

    public string RetryModeVar => $"RetryMode_{UniqueKey}";

    public string CurrentQuizVar => $"CurrentQuiz_{UniqueKey}";

    #endregion

    #region Quiz Excludes

    public bool ExcludeFromQuizId(Guid guid)
    {
        // This only checks membership. It returns true when any stored child value equals the
        // guid.
        return Model.ExcludeFromQuizIds.ChildElements.OfType<QuestionBankSlideExcludeFromQuizIdValue>()
            .Any(child => (Guid)child.Value == guid);
    }

    public void AddExcludeFromQuizID(Guid id)
    {
        // The membership check keeps the same quiz id from being stored twice.
        if (!ExcludeFromQuizId(id))
        {
            Model.ExcludeFromQuizIds.Append(new QuestionBankSlideExcludeFromQuizIdValue(id));
        }
    }

    public void RemoveExcludeFromQuizID(Guid id)
    {
        // Removes every child whose value equals the id, not only the first one.
        foreach (var child in Model.ExcludeFromQuizIds.ChildElements.OfType<QuestionBankSlideExcludeFromQuizIdValue>())
        {
            if ((Guid) child.Value == id)
            {
                child.Remove();
            }
        }
    }

    #endregion

    /// <summary>
    /// Follows NextSlide past question bank slides that have no slide refs, recursing until it
    /// finds a slide that is not an empty bank or runs out of slides. For example, if the next
    /// slide is an empty bank whose next slide is X, the result is X.
    /// </summary>
    private ICollectionItem GetNextValidSlide(ISlide nextSlide)
    {
        if (nextSlide != null)
        {
            // if this is a qb, get the first valid slide
            if (nextSlide is IQuestionBankSlide nextQs && nextQs.GetSlideRefs().Count == 0)
            {
                return GetNextValidSlide(nextQs.NextSlide as ISlide);
            }

            return nextSlide;
        }

        return null; // not valid found
    }

    /// <summary>
    /// Handles one legacy entry and returns true once that entry has been consumed. The base class
    /// gets the first chance, then the keys are tried in a fixed order.
    /// </summary>
    protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c,
        StreamingContext context)
    {
        if (base.LegacySetObjectData(entry, c, context))
            return true;

        object value;

        if ((value = Serialization.GetValue(entry, "questions")) != null)
        {
            if (value is IXElementCreator xCreator)
            {
                Model.Questions = new QuestionBankSlideQuestionsModel
                {
                    InnerElement = xCreator.CreateXElement(Design.Document.EmptyWriter.Empty, nameof(Questions))
                };
                // Clears the cached wrapper so that Questions rebuilds it around the newly
                // assigned model.
                _questions = null;
            }

            // The entry counts as handled even when the value is not an IXElementCreator, in which
            // case it is ignored.
            return true;
        }

        if (Serialization.GetSimpleValue(entry, c, "questionbankid", Model.BankId)) return true;

        if (Serialization.GetSimpleValue(entry, c, "randomize", Model.Randomize)) return true;

        if (Serialization.GetSimpleValue(entry, c, "includecount", Model.IncludeCount)) return true;

        if ((value = Serialization.GetValue(entry, "excludefromquizids")) != null)
        {
            // The entry holds a list of strings, and each one is parsed with the Guid constructor,
            // which throws FormatException on a malformed string.
            Model.ExcludeFromQuizIds.Value = ((List<string>) value).Select((guidString => new Guid(guidString))).ToList();
            return true;
        }

        if (Serialization.GetSimpleValue(entry, c, "publishsynchedwithquestionbank",
            Model.PublishSynchedWithQuestionBank)) return true;

        return false;
    }

    #region Logic

    #region Player functionality
        #region Constructor / Serialization
    private QuestionBankSlide(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
        #endregion

    #region IPlayerSlideDraw
    bwSlideDraw IPlayerSlideDraw.GetSlideDrawObject(IPlayerService service)
    {
        bwActionGroup exitActions = new bwActionGroup("SlideDrawExit");
        bwSlide slide = CreateSlide(service);

        bwTimeline tm = new bwTimeline();
        var duration = TotalDuration;
        // While scrubbing, the duration comes from Service.TimeManager when that is an ISubSlide.
        // Otherwise TotalDuration is kept.
        if (service.Scrubbing)
        {
            if (Service.TimeManager is ISubSlide subslideTm)
                duration = subslideTm.TotalDuration;
        }
        tm.Duration = duration;
        slide.Timeline = tm;

        // Triggers are published onto the slide first, because the next-slide event that is read
        // below comes from them.
        PublishTriggers(service, slide, false);

        // now the next slide events
        bwEvtNextSlide eventNextSlide = slide.FindEvent(typeof (bwEvtNextSlide), false) as bwEvtNextSlide;
        if (eventNextSlide != null && eventNextSlide.Actions != null && eventNextSlide.Actions.Actions != null)
        {
            exitActions.Actions = eventNextSlide.Actions;
            // Walks backwards because each matching action is removed and the group's actions are
            // appended at the end. Appended items sit at indexes above i, so they are never
            // visited. For example, [X, Exec(G)] where G holds [Y, Z] becomes [X, Y, Z].
            for (int i = eventNextSlide.Actions.Actions.Count - 1; i >= 0; i--)
            {
                bwAction item = eventNextSlide.Actions.Actions[i];
                if (item is bwActExeActionGroup exeActionGroup)
                {
                    // The execute action is inlined only when the named group exists and has
                    // actions. Otherwise it stays in place.
                    bwActionGroup existing = slide.FindActionGroup(exeActionGroup.ActionGroupName);
                    if (existing != null && existing.Actions != null && existing.Actions.Actions != null)
                    {
                        exitActions.Actions.Actions.Remove(item);
                        exitActions.Actions.Actions.AddRange(existing.Actions.Actions);
                    }
                }
            }
        }

        // By default the exit runs the whole exit group by its name.
        bwAction nextSlide = new bwActExeActionGroup(exitActions.Name);

        // use the first next slide if it's the same as the draw exit one
        if (exitActions.Actions != null && exitActions.Actions.Actions.Count == 1)
        {
            nextSlide = exitActions.Actions.Actions[0];
            exitActions.Actions.Actions.Clear();
        }

        var drawObject = new bwSlideDraw(this.UniqueKey, this.Randomize, 0, null)
        {
            ElapsedTimeMode = eElapsedTimeMode.Auto,
            LMSId = "QuestionDraw" + this.Index + 1, 
            NavIndex = GetNavIndex()
        };

        if (exitActions.Actions != null)
        {
            if (exitActions.Actions.Actions.Count > 0 || nextSlide != null)
            {
                drawObject.AddActionGroup(exitActions);
                drawObject.ExitAction = new bwSingleAction(nextSlide);
            }
        }

        var questions = GetSlideRefs();
        if (questions != null)
        {
            foreach (var question in questions)
            {
                drawObject.AddSlideRef(question);
            }    
        }

        // Example: if IncludeCount is 10 and there are 4 refs, ShuffleCount is capped to 4. If
        // IncludeCount is -1 and there are 4 refs, ShuffleCount becomes 4.
        int realCount = drawObject.SlideRefs == null ? 0 : drawObject.SlideRefs.Count;
        drawObject.ShuffleCount = IncludeCount;
        if (drawObject.ShuffleCount == -1 && drawObject.SlideRefs != null)
        {
            drawObject.ShuffleCount = realCount;
        }
        if (drawObject.ShuffleCount > realCount)
        {
            drawObject.ShuffleCount = realCount;
        }

        // definitions
        service.Content.AddVariable(ReviewModeVar, eVarType.boolean, BridgeWaterValueHelper.GetBooleanString(false), true);
        // Both variables are declared with the value false. CurrentQuizVar is not declared here.
        service.Content.AddVariable(RetryModeVar, eVarType.boolean, BridgeWaterValueHelper.GetBooleanString(false), true);

        return drawObject;
    }

    public IList<bwSlideRef> GetSlideRefs()
    {
        var slideRefs = new List<bwSlideRef>();

        var bankScene = Project.QuizManager.QuestionBanks.GetScene(QuestionBankID);
        if (bankScene != null)
        {
            // In synced mode every bank slide is listed in bank order, and the block flags come
            // from each slide's own LinkType. False is passed where the other branch passes
            // IncludeInShuffle.
            if (PublishSynchedWithQuestionBank)
            {
                // add in every slide
                foreach (var questionBankSlide in bankScene.Slides.AsReadOnly())
                {
                    // This is a direct cast, so a bank slide that is not an IStorylineSlideBase
                    // throws InvalidCastException.
                    var questionBankStorylineSlide = (IStorylineSlideBase) questionBankSlide;

                    bool blockStart = ((questionBankStorylineSlide.LinkType & GridListItemLinkType.BlockStart) > 0);
                    bool blockEnd = ((questionBankStorylineSlide.LinkType & GridListItemLinkType.BlockEnd) > 0);

                    var slideRef =
                        new bwSlideRef(questionBankSlide.UniqueKey,
                                       false,
                                       blockStart, blockEnd) { ShowInMenu = !questionBankSlide.HiddenInToc };
                    // SkipReview is set only for slides that have no interaction.
                    if (questionBankStorylineSlide.GetInteraction() == null)
                    {
                        slideRef.SkipReview = !questionBankStorylineSlide.ShowInReview;
                    }
                    slideRefs.Add(slideRef);
                }
            }
            else
            {
                var questionBankQuestions = GetQuestions();

                List<Guid> guids = new List<Guid>();
                foreach (var questionBankSlide in bankScene.Slides.AsReadOnly())
                {
                    guids.Add(questionBankSlide.Guid);
                }
                // Holds the end flag computed for the current question, which becomes the start
                // flag of the next one. A boundary between two included neighbours exists when the
                // first has BlockEnd or the second has BlockStart. Example: for A, B, C where B
                // has BlockStart, A's ref gets end=true and B's ref gets start=true.
                bool blockEndCached = false;

                for (var i = 0; i < questionBankQuestions.Count; i++)
                {
                    var question = questionBankQuestions[i];
                    var nextQuestion = i < questionBankQuestions.Count - 1
                                           ? questionBankQuestions[i + 1]
                                           : null;

                    if (!question.ExcludeFromDraw)
                    {
                        Boolean blockEndVal = blockEndCached;

                        blockEndCached =
                            (nextQuestion != null && !nextQuestion.ExcludeFromDraw)
                            && (((question.Link & GridListItemLinkType.BlockEnd) > 0)
                                || ((nextQuestion.Link & GridListItemLinkType.BlockStart) > 0));

                        // Only a neighbour sets the start flag, so this covers a first question
                        // that has BlockStart.
                        if (i == 0 && ((question.Link & GridListItemLinkType.BlockStart) > 0))
                            blockEndVal = true; // make it work if the first is a block start

                        // The last question has no next question, so its BlockEnd would otherwise
                        // be lost.
                        if (i == (questionBankQuestions.Count - 1) && ((question.Link & GridListItemLinkType.BlockEnd) > 0))
                            blockEndCached = true; // make it work if the last is a block end
                        slideRefs.Add(new bwSlideRef(
                            CommonUtils.GetUniqueKey(question.SlideGuid),
                            question.IncludeInShuffle,
                            blockEndVal, blockEndCached));
                    }
                    else
                    {
                        // An excluded question breaks the chain, so the next included question
                        // starts without a start flag.
                        blockEndCached = false;
                    }

                    // Excluded questions are struck off here as well, so they are not added back
                    // by the loop below.
                    if (guids.Contains(question.SlideGuid))
                    {
                        guids.Remove(question.SlideGuid);
                    }
                }

                // Bank slides that have no entry are appended with shuffle and both block flags
                // set to false.
                foreach (var guid in guids)
                {
                    slideRefs.Add(new bwSlideRef(CommonUtils.GetUniqueKey(guid), false, false, false));
                }
            }
        }

        return slideRefs;
    }

    bool IPlayerSlideDraw.HasSlides
    {
        get
        {
            // Builds the full ref list on every call, just to test whether it has at least one
            // entry.
            var refs = GetSlideRefs();
            return refs != null && refs.Count > 0;
        }
    }

    protected override IPlayerOutline GetOutlineSubItems()
    {
        // Outline items come from IPlayerOutline.GetItems instead.
        return null;
    }

    IList<IPlayerOutlineItem> IPlayerOutline.GetItems(IPlayerService service, bool topLevel, List<Guid> constrainTo)
    {
        // Ignores service, topLevel and constrainTo. It lists the bank slides of the included
        // questions in stored order. A slide that is not an IPlayerOutlineItem is added as null.
        var list = new List<IPlayerOutlineItem>();
        var bankScene = Project.QuizManager.QuestionBanks.GetScene(QuestionBankID);
        if (bankScene != null)
        {
            foreach (var question in GetQuestions())
            {
                if (question.ExcludeFromDraw) continue;

                var slide = bankScene.GetSlide(question.SlideGuid);
                if (slide != null)
                {
                    list.Add(slide as IPlayerOutlineItem);
                }
            }
        }

        return list;
    }
        #endregion

    #region ITriggerProvider
    bool ITriggerProvider.CanHaveTriggers => false;

    public override bool HasPlayerBottomButtons()
    {
        // Returns true as soon as any bank slide has any of these six player controls checked. It
        // returns false when there is no scene or no slides.
        var bankScene = Project.QuizManager.QuestionBanks.GetScene(QuestionBankID);
        if (bankScene != null)
        {
            foreach (var question in bankScene.Slides)
            {
                if (question.GetPlayerControlCheckedState("next"))
                    return true;
                if (question.GetPlayerControlCheckedState("previous"))
                    return true;
                if (question.GetPlayerControlCheckedState("volume"))
                    return true;
                if (question.GetPlayerControlCheckedState("seekbar"))
                    return true;
                if (question.GetPlayerControlCheckedState("submit"))
                    return true;
                if (question.GetPlayerControlCheckedState("finish"))
                    return true;
            }
        }
        return false;
    }
    #endregion

    #endregion
    #endregion

    public override string TranslationSectionHeader
    {
        get
        {
            // Inserts the display name into the resource format string.
            return string.Format(Resources.QuestionBankDrawHyphenFormattable, DisplayName);
        }
    }
}
