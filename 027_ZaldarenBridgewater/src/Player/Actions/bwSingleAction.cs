/*
 * Wrapper that holds one bwAction so it can be serialized polymorphically. The XmlElement list on
 * Action maps each XML element name to a concrete action class. When reading, XmlSerializer picks
 * the class from the element name; when writing, it picks the element name from the runtime type.
 * Equality and hashing pass through to the wrapped action, and AddSlideMapLink forwards to it when
 * one is present. The INestedItemParent members expose the action together with the name of the
 * property that holds it, so generic code can reach into the wrapper without knowing its type.
 */
using Zaldaren.Bridgewater.Player.Actions.Browser;
using Zaldaren.Bridgewater.Player.Actions.Frame;
using Zaldaren.Bridgewater.Player.Actions.Media;
using Zaldaren.Bridgewater.Player.Actions.Navigation;
using Zaldaren.Bridgewater.Player.Actions.Object;
using Zaldaren.Bridgewater.Player.Actions.Preview;
using Zaldaren.Bridgewater.Player.Actions.Quizzing;
using Zaldaren.Bridgewater.Player.Actions.Resume;
using Zaldaren.Bridgewater.Player.Actions.Timeline;
using Zaldaren.Bridgewater.Player.Actions.Timers;
using Zaldaren.Bridgewater.Player.Actions.XApi;
using Zaldaren.Bridgewater.Player.SlideMap;
using Zaldaren.Bridgewater.Serialization.Json;
using System;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Actions
{
    /// <summary>
    /// Sealed container whose only state is the wrapped action. One constructor gives an empty
    /// wrapper for serializers; the other builds a wrapper around an existing action. Code that
    /// walks nested items sees it through INestedItemParent.
    /// </summary>
    public sealed class bwSingleAction : bwInfiniteLifetimeMarshalByRefObject, INestedItemParent
    {
        /// <summary>
        /// The wrapped action, null until the serializer reads a child element or a caller assigns
        /// one. Every member below reads it through the Action property rather than this field.
        /// </summary>
        private bwAction m_oAction;

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor; it creates the wrapper here and
        /// then assigns Action from the child element.
        /// </summary>
        public bwSingleAction()
        { } // for serializer

        /// <summary>
        /// Stores the given reference as it is and accepts null, in which case AddSlideMapLink does
        /// nothing.
        /// </summary>
        public bwSingleAction(bwAction oAction)
        {
            m_oAction = oAction;
        }

        /// <summary>
        /// Each attribute pairs one concrete bwAction type with its XML_NODE_NAME constant, and
        /// XmlSerializer accepts only the listed types here. A new action class needs its own
        /// attribute before it can be written or read through this property; serializing an action
        /// of an unlisted runtime type fails. Element names must be distinct, because the name
        /// alone selects the class on read. For example, &lt;starttimer id="t1"/&gt; becomes a
        /// bwActPlayTimer with Id t1, and &lt;resume_all_timelines/&gt; becomes a
        /// bwActPlayAllTimelines.
        /// </summary>
        [XmlElement(typeof(bwActDebugTrace), ElementName = bwActDebugTrace.XML_NODE_NAME)]
        [XmlElement(typeof(bwActDebugError), ElementName = bwActDebugError.XML_NODE_NAME)]
        [XmlElement(typeof(bwActTriggerWebObjectClientEvent), ElementName = bwActTriggerWebObjectClientEvent.XML_NODE_NAME)]
        [XmlElement(typeof(bwActTriggerHostEvent), ElementName = bwActTriggerHostEvent.XML_NODE_NAME)]
        [XmlElement(typeof(bwActTriggerPrevSlide), ElementName = bwActTriggerPrevSlide.XML_NODE_NAME)]
        [XmlElement(typeof(bwActTriggerNextSlide), ElementName = bwActTriggerNextSlide.XML_NODE_NAME)]
        [XmlElement(typeof(bwActTriggerSubmitSlide), ElementName = bwActTriggerSubmitSlide.XML_NODE_NAME)]
        [XmlElement(typeof(bwActTriggerSlideFinish), ElementName = bwActTriggerSlideFinish.XML_NODE_NAME)]
        [XmlElement(typeof(bwActCloseWindowGotoAndPlay), ElementName = bwActCloseWindowGotoAndPlay.XML_NODE_NAME)]
        [XmlElement(typeof(bwActNextUnsubmittedSlide), ElementName = bwActNextUnsubmittedSlide.XML_NODE_NAME)]
        [XmlElement(typeof(bwActTriggerSubmitAllSlide), ElementName = bwActTriggerSubmitAllSlide.XML_NODE_NAME)]
        [XmlElement(typeof(bwActHistoryPrev), ElementName = bwActHistoryPrev.XML_NODE_NAME)]
        [XmlElement(typeof(bwActHistoryNext), ElementName = bwActHistoryNext.XML_NODE_NAME)]
        [XmlElement(typeof(bwActHistoryPrevScene), ElementName = bwActHistoryPrevScene.XML_NODE_NAME)]
        [XmlElement(typeof(bwActHistoryPrevGroup), ElementName = bwActHistoryPrevGroup.XML_NODE_NAME)]
        [XmlElement(typeof(bwActPlayNextDrawSlide), ElementName = bwActPlayNextDrawSlide.XML_NODE_NAME)]
        [XmlElement(typeof(bwActNextViewedSlide), ElementName = bwActNextViewedSlide.XML_NODE_NAME)]
        [XmlElement(typeof(bwActNotifyPreview), ElementName = bwActNotifyPreview.XML_NODE_NAME)]
        [XmlElement(typeof(bwActShow), ElementName = bwActShow.XML_NODE_NAME)]
        [XmlElement(typeof(bwActHide), ElementName = bwActHide.XML_NODE_NAME)]
        [XmlElement(typeof(bwActBringToFront), ElementName = bwActBringToFront.XML_NODE_NAME)]
        [XmlElement(typeof(bwActSendToBack), ElementName = bwActSendToBack.XML_NODE_NAME)]
        [XmlElement(typeof(bwActResetDepth), ElementName = bwActResetDepth.XML_NODE_NAME)]
        [XmlElement(typeof(bwActMove), ElementName = bwActMove.XML_NODE_NAME)]
        [XmlElement(typeof(bwActExeAnimation), ElementName = bwActExeAnimation.XML_NODE_NAME)]
        [XmlElement(typeof(bwActSetEnabled), ElementName = bwActSetEnabled.XML_NODE_NAME)]
        [XmlElement(typeof(bwActSetReviewMode), ElementName = bwActSetReviewMode.XML_NODE_NAME)]
        [XmlElement(typeof(bwActSetObjectState), ElementName = bwActSetObjectState.XML_NODE_NAME)]
        [XmlElement(typeof(bwActSetDrawReview), ElementName = bwActSetDrawReview.XML_NODE_NAME)]
        [XmlElement(typeof(bwActStoreObjectResume), ElementName = bwActStoreObjectResume.XML_NODE_NAME)]
        [XmlElement(typeof(bwActRestoreObjectResumeState), ElementName = bwActRestoreObjectResumeState.XML_NODE_NAME)]
        [XmlElement(typeof(bwActPauseTimeline), ElementName = bwActPauseTimeline.XML_NODE_NAME)]
        [XmlElement(typeof(bwActPauseAnimations), ElementName = bwActPauseAnimations.XML_NODE_NAME)]
        [XmlElement(typeof(bwActPlayTimeline), ElementName = bwActPlayTimeline.XML_NODE_NAME)]
        [XmlElement(typeof(bwActSeekTimeline), ElementName = bwActSeekTimeline.XML_NODE_NAME)]
        [XmlElement(typeof(bwActPlayAllTimelines), ElementName = bwActPlayAllTimelines.XML_NODE_NAME)]
        [XmlElement(typeof(bwActPauseAllTimelines), ElementName = bwActPauseAllTimelines.XML_NODE_NAME)]
        [XmlElement(typeof(bwActZoomPan), ElementName = bwActZoomPan.XML_NODE_NAME)]
        [XmlElement(typeof(bwActGotoAndPlay), ElementName = bwActGotoAndPlay.XML_NODE_NAME)]
        [XmlElement(typeof(bwActExeActionGroup), ElementName = bwActExeActionGroup.XML_NODE_NAME)]
        [XmlElement(typeof(bwActPrintResults), ElementName = bwActPrintResults.XML_NODE_NAME)]
        [XmlElement(typeof(bwActEmailResults), ElementName = bwActEmailResults.XML_NODE_NAME)]
        [XmlElement(typeof(bwActEvalInteraction), ElementName = bwActEvalInteraction.XML_NODE_NAME)]
        [XmlElement(typeof(bwActEvalAllInteractions), ElementName = bwActEvalAllInteractions.XML_NODE_NAME)]
        [XmlElement(typeof(bwActEvalUnanswered), ElementName = bwActEvalUnanswered.XML_NODE_NAME)]
        [XmlElement(typeof(bwActMediaPause), ElementName = bwActMediaPause.XML_NODE_NAME)]
        [XmlElement(typeof(bwActMediaPlay), ElementName = bwActMediaPlay.XML_NODE_NAME)]
        [XmlElement(typeof(bwActMediaSeek), ElementName = bwActMediaSeek.XML_NODE_NAME)]
        [XmlElement(typeof(bwActMediaToggle), ElementName = bwActMediaToggle.XML_NODE_NAME)]
        [XmlElement(typeof(bwActBackgroundAudioControl), ElementName = bwActBackgroundAudioControl.XML_NODE_NAME)]
        [XmlElement(typeof(bwActRestartGlobalVideo), ElementName = bwActRestartGlobalVideo.XML_NODE_NAME)]
        [XmlElement(typeof(bwActUpdateScrollHeight), ElementName = bwActUpdateScrollHeight.XML_NODE_NAME)]
        [XmlElement(typeof(bwActUpdateScrollPosition), ElementName = bwActUpdateScrollPosition.XML_NODE_NAME)]
        [XmlElement(typeof(bwActShowSlideLayer), ElementName = bwActShowSlideLayer.XML_NODE_NAME)]
        [XmlElement(typeof(bwActHideSlideLayer), ElementName = bwActHideSlideLayer.XML_NODE_NAME)]
        [XmlElement(typeof(bwActSetActiveTimeline), ElementName = bwActSetActiveTimeline.XML_NODE_NAME)]
        [XmlElement(typeof(bwActCloseAllSlideLayers), ElementName = bwActCloseAllSlideLayers.XML_NODE_NAME)]
        [XmlElement(typeof(bwActAdjustVar), ElementName = bwActAdjustVar.XML_NODE_NAME)]
        [XmlElement(typeof(bwActOpenWebObject), ElementName = bwActOpenWebObject.XML_NODE_NAME)]
        [XmlElement(typeof(bwActCloseWebObject), ElementName = bwActCloseWebObject.XML_NODE_NAME)]
        [XmlElement(typeof(bwActOpenUrl), ElementName = bwActOpenUrl.XML_NODE_NAME)]
        [XmlElement(typeof(bwActEmailTo), ElementName = bwActEmailTo.XML_NODE_NAME)]
        [XmlElement(typeof(bwActExeJavaScript), ElementName = bwActExeJavaScript.XML_NODE_NAME)]
        [XmlElement(typeof(bwActOpenSwf), ElementName = bwActOpenSwf.XML_NODE_NAME)]
        [XmlElement(typeof(bwActClosePlayer), ElementName = bwActClosePlayer.XML_NODE_NAME)]
        [XmlElement(typeof(bwActOpenVideo), ElementName = bwActOpenVideo.XML_NODE_NAME)]
        [XmlElement(typeof(bwActCancelEvent), ElementName = bwActCancelEvent.XML_NODE_NAME)]
        [XmlElement(typeof(bwActCloseWindow), ElementName = bwActCloseWindow.XML_NODE_NAME)]
        [XmlElement(typeof(bwActResumePlayer), ElementName = bwActResumePlayer.XML_NODE_NAME)]
        [XmlElement(typeof(bwActObjectAction), ElementName = bwActObjectAction.XML_NODE_NAME)]
        [XmlElement(typeof(bwActSetFrameLayout), ElementName = bwActSetFrameLayout.XML_NODE_NAME)]
        [XmlElement(typeof(bwActSetFrameColorScheme), ElementName = bwActSetFrameColorScheme.XML_NODE_NAME)]
        [XmlElement(typeof(bwActSetFrameControlLayout), ElementName = bwActSetFrameControlLayout.XML_NODE_NAME)]
        [XmlElement(typeof(bwActSetFrameStringTable), ElementName = bwActSetFrameStringTable.XML_NODE_NAME)]
        [XmlElement(typeof(bwActNotifyLinkSelected), ElementName = bwActNotifyLinkSelected.XML_NODE_NAME)]
        [XmlElement(typeof(bwActSetWindowControlLayout), ElementName = bwActSetWindowControlLayout.XML_NODE_NAME)]
        [XmlElement(typeof(bwActSetWindowControlVisible), ElementName = bwActSetWindowControlVisible.XML_NODE_NAME)]
        [XmlElement(typeof(bwActToggleWindowControlVisible), ElementName = bwActToggleWindowControlVisible.XML_NODE_NAME)]
        [XmlElement(typeof(bwActEnableFrameControl), ElementName = bwActEnableFrameControl.XML_NODE_NAME)]
        [XmlElement(typeof(bwActEnableWindowControl), ElementName = bwActEnableWindowControl.XML_NODE_NAME)]
        [XmlElement(typeof(bwActToggleWindowControl), ElementName = bwActToggleWindowControl.XML_NODE_NAME)]
        [XmlElement(typeof(bwActAddResponse), ElementName = bwActAddResponse.XML_NODE_NAME)]
        [XmlElement(typeof(bwActAddPairResponse), ElementName = bwActAddPairResponse.XML_NODE_NAME)]
        [XmlElement(typeof(bwActResetPlayer), ElementName = bwActResetPlayer.XML_NODE_NAME)]
        [XmlElement(typeof(bwActSetVolume), ElementName = bwActSetVolume.XML_NODE_NAME)]
        [XmlElement(typeof(bwActCompleteCourse), ElementName = bwActCompleteCourse.XML_NODE_NAME)]
        [XmlElement(typeof(bwActSetFocus), ElementName = bwActSetFocus.XML_NODE_NAME)]
        [XmlElement(typeof(bwActPauseTimer), ElementName = bwActPauseTimer.XML_NODE_NAME)]
        [XmlElement(typeof(bwActPlayTimer), ElementName = bwActPlayTimer.XML_NODE_NAME)]
        [XmlElement(typeof(bwActResetTimer), ElementName = bwActResetTimer.XML_NODE_NAME)]
        [XmlElement(typeof(bwActResetQuiz), ElementName = bwActResetQuiz.XML_NODE_NAME)]
        [XmlElement(typeof(bwActSetQuizComplete), ElementName = bwActSetQuizComplete.XML_NODE_NAME)]
        [XmlElement(typeof(bwActTriggerCustomSlideEvent), ElementName = bwActTriggerCustomSlideEvent.XML_NODE_NAME)]
        [XmlElement(typeof(bwActXapiSendStatement), ElementName = bwActXapiSendStatement.XML_NODE_NAME)]
        [XmlElement(typeof(bwActPrintSlide), ElementName = bwActPrintSlide.XML_NODE_NAME)]
        [XmlElement(typeof(bwActForEach), ElementName = bwActForEach.XML_NODE_NAME)]
        [XmlElement(typeof(bwActIfThen), ElementName = bwActIfThen.XML_NODE_NAME)]
        [XmlElement(typeof(bwActExeSetFocus), ElementName = bwActExeSetFocus.XML_NODE_NAME)]
        public bwAction Action
        {
            // Returns the stored reference itself, so changes made through the returned action are
            // visible through this wrapper.
            get => m_oAction;
            // Replacing the action also changes what Equals, GetHashCode and NestedItem report,
            // since none of them cache it.
            set => m_oAction = value;
        }

        /// <summary>
        /// Delegates to the wrapped action's Equals. Two wrappers are therefore equal when their
        /// actions are, e.g. two around a bwActPauseTimer with Id "t1". Any argument that is not a
        /// wrapper, including a bare action, returns false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is bwSingleAction oOther)
            {
                return Action.Equals(oOther.Action);
            }
            return false;
        }

        /// <summary>
        /// Uses the wrapped action's hash, so the wrapper's equality and hashing stay in step with
        /// the action's own Equals and GetHashCode pair.
        /// </summary>
        public override int GetHashCode()
        {
            return Action.GetHashCode();
        }

        /// <summary>
        /// Passes the slide map reference and path straight to the wrapped action; the wrapper
        /// itself records nothing.
        /// </summary>
        public void AddSlideMapLink(bwSlideMapRef slideRef, string absolutePath)
        {
            // An empty wrapper, as left by the parameterless constructor, skips the call instead
            // of calling through null.
            if (Action != null)
            {
                Action.AddSlideMapLink(slideRef, absolutePath);
            }
        }

        /// <summary>
        /// Explicit interface member, reachable only through an INestedItemParent reference;
        /// XmlIgnore marks it as excluded from XML.
        /// </summary>
        [XmlIgnore]
        object INestedItemParent.NestedItem
        {
            // Returns the same object as Action, or null for an empty wrapper.
            get { return this.Action; }
        }

        /// <summary>
        /// Gives INestedItemParent callers the name of the property that holds NestedItem.
        /// </summary>
        [XmlIgnore]
        string INestedItemParent.NestedItemPropertyName
        {
            // nameof yields "Action" and follows any rename of the property, so the reported name
            // stays matched to the member it describes.
            get { return nameof(Action); }
        }
    }
}
