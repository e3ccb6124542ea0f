/*
 * Ordered, mutable list of actions that serves as the body of an event or of an if-action branch.
 * Add drops debug trace and debug error actions, and the IActionList members forward to Add.
 * Flatten rewrites the list in place: it removes nulls, merges equal non-user-defined actions into
 * their first occurrence, flattens every survivor in turn, then numbers and sorts them. The
 * XmlElement stack on Actions maps element names to action types, and JSON goes through
 * NestedItemJsonConverter using the INestedItemParent members.
 */
#region namespace
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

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
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.SlideMap;
using Zaldaren.Bridgewater.Serialization.Json;

using Newtonsoft.Json;
#endregion namespace

namespace Zaldaren.Bridgewater.Player.Actions
{
	/// <summary>
	/// Summary description for bwActionList.
	/// </summary>
	[JsonConverter(typeof(Zaldaren.Bridgewater.Serialization.Json.Converters.NestedItemJsonConverter))]
	public sealed class bwActionList : bwInfiniteLifetimeMarshalByRefObject, IActionList, INestedItemParent
	{
		private bool flattened;
		/// <summary>
		/// Can become null through the Actions setter; Count, HasNavigationAction, GetOrder,
		/// Flatten, AddSlideMapLink and ContainsUserAction test for that case.
		/// </summary>
		private List<bwAction> m_lActions;

		public bwActionList()
		{
			m_lActions = new List<bwAction>();
		}

		/// <summary>
		/// Reports 0 rather than throwing when the Actions setter has left the list null.
		/// </summary>
		public int Count
		{
			get
			{
				if (m_lActions == null)
				    return 0;

				return m_lActions.Count;
			}
		}

		/// <summary>
		/// True when any action implements IbwActNavigation, or is an if-action whose then or else
		/// list holds one. The check recurses through nested if-actions to any depth.
		/// </summary>
		internal bool HasNavigationAction
		{
			get
			{
				if (m_lActions == null)
					return false;

				foreach (bwAction act in m_lActions)
				{
					if (act is IbwActNavigation)
						return true;

					bwActIfThen actIfThen = act as bwActIfThen;
					if (actIfThen != null && actIfThen.HasNavigationAction)
						return true;
				}

				return false;
			}
		}

		/// <summary>
		/// Returns the largest Order among the actions, but only when it exceeds the action count,
		/// and 0 otherwise. Example: three actions with orders 0, 1, 2 give a max of 2, and since 2
		/// &lt;= 3 the result is 0; two actions with orders 0 and 5 give 5. An empty or null list
		/// also yields 0.
		/// </summary>
		internal int GetOrder()
		{
			int order = 0;

			if (m_lActions != null)
			{
				foreach (bwAction act in m_lActions)
				{
					order = Math.Max(order, act.Order);
				}

				if (order <= m_lActions.Count)
					order = 0;
			}

			return order;
		}

		/// <summary>
		/// Debug trace and debug error actions are dropped here without error; only this method
		/// filters them, not the Actions list itself.
		/// </summary>
		public void Add(bwAction act)
		{
			if (act is bwActDebugTrace || act is bwActDebugError)
				return;

			m_lActions.Add(act);
		}

		/// <summary>
		/// List.Remove uses Equals, so for non-user-defined actions it removes the first action
		/// that is equal by value, which may not be the same instance.
		/// </summary>
		public void Remove(bwAction action)
		{
			m_lActions.Remove(action);
		}

		/// <summary>
		/// Rebuilds the list in four passes: drop nulls, fold duplicates, flatten each survivor,
		/// then number and sort. Example: [host event a, if on condition c {X}, host event a, if on
		/// c {Y}], none user-defined, becomes [host event a, if on c {X, Y}]. The second host event
		/// merges into the first and, since base Merge does nothing, simply disappears. The second
		/// if-action's then list is appended to the first one's.
		/// </summary>
		public void Flatten()
		{
			flattened = true;

			if (m_lActions != null)
			{
				List<bwAction> lFlattened = new List<bwAction>();

				// Nulls can arrive through the Actions setter or direct List access, and would
				// fail at the UserDefined check below.
				m_lActions.RemoveAll(a => a == null);

				foreach(bwAction a in m_lActions)
				{
					// User-defined actions are always kept as separate entries, even when equal to
					// another action.
					if (a.UserDefined)
					{
						lFlattened.Add(a);
					}
					else
					{
						// Only non-user-defined actions already kept are searched, so the first
						// equal occurrence absorbs later ones and keeps its position.
						bwAction exist = lFlattened.Find(var => !var.UserDefined && var.Equals(a));
						if (exist == null)
						{
							lFlattened.Add(a);
						}
						else
						{
							exist.Merge(a);
						}
					}
				}

				// Children are flattened after merging, so an if-action flattens its combined
				// branch lists.
				foreach(bwAction a in lFlattened)
				{
					a.Flatten();
				}

				// Order records each action's position after merging and before the sort below.
				for(int i = 0; i < lFlattened.Count; i++)
				{
					lFlattened[i].Order = i;
				}

				lFlattened.Sort(new ActionComparer());
				
				// m_lActions is replaced by a new list object, so a reference obtained earlier
				// from Actions no longer reflects this list.
				m_lActions = lFlattened;
			}
		}

		/// <summary>
		/// Appends the other list's actions after this list's, with no filtering of debug actions
		/// and no deduplication. When called from Flatten, the outer pass calls Flatten on the
		/// merged action afterwards, so the joined branches are deduplicated then.
		/// </summary>
		public void Merge(bwActionList actions)
		{
			Actions.AddRange(actions.Actions);
		}

		/// <summary>
		/// Each entry ties one action type to the XML element name used when reading or writing the
		/// list; an action type needs an entry here to appear as a list item in XML.
		/// </summary>
		[XmlElement(typeof(bwActDebugTrace), ElementName = "debug_trace")]
		[XmlElement(typeof(bwActDebugError), ElementName = "debug_error")]
		[XmlElement(typeof(bwActTriggerWebObjectClientEvent), ElementName = "trigger_webobject_client_event")]
		[XmlElement(typeof(bwActTriggerHostEvent), ElementName = "trigger_host_event")]
		[XmlElement(typeof(bwActTriggerPrevSlide), ElementName = "trigger_prev_slide")]
		[XmlElement(typeof(bwActTriggerNextSlide), ElementName = "trigger_next_slide")]
		[XmlElement(typeof(bwActTriggerSubmitSlide), ElementName = "trigger_submit_slide")]
		[XmlElement(typeof(bwActTriggerSlideFinish), ElementName = "trigger_slide_finish")]
		[XmlElement(typeof(bwActCloseWindowGotoAndPlay), ElementName = "closewndgotoslide")]
		[XmlElement(typeof(bwActNextUnsubmittedSlide), ElementName = "nextunsubmittedslide")]
		[XmlElement(typeof(bwActTriggerSubmitAllSlide), ElementName = "trigger_submitall_slide")]
		[XmlElement(typeof(bwActHistoryPrev), ElementName = "history_prev")]
		[XmlElement(typeof(bwActHistoryNext), ElementName = "history_next")]
		[XmlElement(typeof(bwActHistoryPrevScene), ElementName = "history_prev_scene")]
		[XmlElement(typeof(bwActHistoryPrevGroup), ElementName = "history_prev_group")]
		[XmlElement(typeof(bwActPlayNextDrawSlide), ElementName = "playnextdrawslide")]
		[XmlElement(typeof(bwActNextViewedSlide), ElementName = "nextviewedslide")]
		[XmlElement(typeof(bwActNotifyPreview), ElementName = "notify_preview")]
		[XmlElement(typeof(bwActShow), ElementName = "show")]
		[XmlElement(typeof(bwActHide), ElementName = "hide")]
		[XmlElement(typeof(bwActBringToFront), ElementName = "bringtofront")]
		[XmlElement(typeof(bwActSendToBack), ElementName = "sendtoback")]
		[XmlElement(typeof(bwActResetDepth), ElementName = "resetdepth")]
		[XmlElement(typeof(bwActExeAnimation), ElementName = "exe_animation")]
		[XmlElement(typeof(bwActMoveTo), ElementName = "moveto")]
		[XmlElement(typeof(bwActGetMousePos), ElementName = "get_mouse_position")]
		[XmlElement(typeof(bwActMove), ElementName = "move")]
		[XmlElement(typeof(bwActSetEnabled), ElementName = "set_enabled")]
		[XmlElement(typeof(bwActSetReviewMode), ElementName = "set_review")]
		[XmlElement(typeof(bwActSetObjectState), ElementName = "setobjstate")]
		[XmlElement(typeof(bwActSetDrawReview), ElementName = "setdrawreview")]
		[XmlElement(typeof(bwActStoreObjectResume), ElementName = "store_resume_data")]
		[XmlElement(typeof(bwActRestoreObjectResumeState), ElementName = "restore_resume_state")]
		[XmlElement(typeof(bwActPauseTimeline), ElementName = "pause_timeline")]
		[XmlElement(typeof(bwActPauseAnimations), ElementName = "pause_animations")]
		[XmlElement(typeof(bwActPlayTimeline), ElementName = "resume_timeline")]
		[XmlElement(typeof(bwActSeekTimeline), ElementName = "seek_timeline")]
		[XmlElement(typeof(bwActPlayAllTimelines), ElementName = "resume_all_timelines")]
		[XmlElement(typeof(bwActPauseAllTimelines), ElementName = "pause_all_timelines")]
		[XmlElement(typeof(bwActZoomPan), ElementName = "zoompan")]
		[XmlElement(typeof(bwActPrintResults), ElementName = "printresults")]
		[XmlElement(typeof(bwActEmailResults), ElementName = "emailresults")]
		[XmlElement(typeof(bwActGotoAndPlay), ElementName = "gotoplay")]
		[XmlElement(typeof(bwActExeActionGroup), ElementName = "exe_actiongroup")]
		[XmlElement(typeof(bwActEvalInteraction), ElementName = "eval_interaction")]
		[XmlElement(typeof(bwActEvalAllInteractions), ElementName = "eval_all_interactions")]
		[XmlElement(typeof(bwActEvalUnanswered), ElementName = "eval_all_unanswered")]
		[XmlElement(typeof(bwActMediaPause), ElementName = "media_pause")]
		[XmlElement(typeof(bwActMediaPlay), ElementName = "media_play")]
		[XmlElement(typeof(bwActMediaSeek), ElementName = "media_seek")]
		[XmlElement(typeof(bwActMediaToggle), ElementName = "media_toggle")]
		[XmlElement(typeof(bwActBackgroundAudioControl), ElementName = "background_audio_control")]
		[XmlElement(typeof(bwActRestartGlobalVideo), ElementName = "restart_global_video")]
		[XmlElement(typeof(bwActUpdateScrollHeight), ElementName = "updatescrollheight")]
		[XmlElement(typeof(bwActUpdateScrollPosition), ElementName = "updatescrollpos")]
		[XmlElement(typeof(bwActShowSlideLayer), ElementName = "show_slidelayer")]
		[XmlElement(typeof(bwActHideSlideLayer), ElementName = "hide_slidelayer")]
		[XmlElement(typeof(bwActSetActiveTimeline), ElementName = "setactivetimeline")]
		[XmlElement(typeof(bwActCloseAllSlideLayers), ElementName = "hideallslidelayers")]
		[XmlElement(typeof(bwActAdjustVar), ElementName = "adjustvar")]
		[XmlElement(typeof(bwActResetQuiz), ElementName = "resetquiz")]
		[XmlElement(typeof(bwActSetQuizComplete), ElementName = "setquizcomplete")]
		[XmlElement(typeof(bwActOpenWebObject), ElementName = "open_webobject")]
		[XmlElement(typeof(bwActCloseWebObject), ElementName = "close_webobject")]
		[XmlElement(typeof(bwActOpenUrl), ElementName = "open_url")]
		[XmlElement(typeof(bwActEmailTo), ElementName = "emailto")]
		[XmlElement(typeof(bwActExeJavaScript), ElementName = "exe_javascript")]
		[XmlElement(typeof(bwActOpenSwf), ElementName = "open_swf")]
		[XmlElement(typeof(bwActClosePlayer), ElementName = "close_player")]
		[XmlElement(typeof(bwActOpenVideo), ElementName = "open_video")]
		[XmlElement(typeof(bwActCancelEvent), ElementName = "cancel_event")]
		[XmlElement(typeof(bwActCloseWindow), ElementName = "close_window")]
		[XmlElement(typeof(bwActResumePlayer), ElementName = "resume_player")]
		[XmlElement(typeof(bwActSaveResumeData), ElementName = "save_resume_data")]
		[XmlElement(typeof(bwActObjectAction), ElementName = "object_action")]
		[XmlElement(typeof(bwActSetFrameLayout), ElementName = "set_frame_layout")]
		[XmlElement(typeof(bwActSetFrameColorScheme), ElementName = "set_frame_color_scheme")]
		[XmlElement(typeof(bwActSetFrameControlLayout), ElementName = "set_frame_control_layout")]
		[XmlElement(typeof(bwActSetFrameStringTable), ElementName = "set_frame_string_table")]
		[XmlElement(typeof(bwActNotifyLinkSelected), ElementName = "notifylinkselected")]
		[XmlElement(typeof(bwActSetWindowControlLayout), ElementName = "set_window_control_layout")]
		[XmlElement(typeof(bwActSetWindowControlVisible), ElementName = "set_window_control_visible")]
		[XmlElement(typeof(bwActToggleWindowControlVisible), ElementName = "toggle_window_control_visible")]
		[XmlElement(typeof(bwActEnableFrameControl), ElementName = "enable_frame_control")]
		[XmlElement(typeof(bwActEnableWindowControl), ElementName = "enable_window_control")]
		[XmlElement(typeof(bwActToggleWindowControl), ElementName = "toggle_window_control")]
		[XmlElement(typeof(bwActAddResponse), ElementName = "addchoiceresponse")]
		[XmlElement(typeof(bwActAddPairResponse), ElementName = "addpairresponse")]
		[XmlElement(typeof(bwActSetVolume), ElementName = "set_volume")]
		[XmlElement(typeof(bwActResetPlayer), ElementName = "reset_player")]
		[XmlElement(typeof(bwActCompleteCourse), ElementName = "set_course_status")]
		[XmlElement(typeof(bwActSetFocus), ElementName = "setfocus")]
		[XmlElement(typeof(bwActPauseTimer), ElementName = "pausetimer")]
		[XmlElement(typeof(bwActPlayTimer), ElementName = "starttimer")]
		[XmlElement(typeof(bwActResetTimer), ElementName = "resettimer")]
		[XmlElement(typeof(bwActShowTimer), ElementName = "showtimer")]
		[XmlElement(typeof(bwActHideTimer), ElementName = "hidetimer")]
		[XmlElement(typeof(bwActTriggerCustomSlideEvent), ElementName = "trigger_custom_slide_event")]
		[XmlElement(typeof(bwActXapiSendStatement), ElementName = "xapi_send_statement")]
		[XmlElement(typeof(bwActPrintSlide), ElementName = "print_slide")]
		[XmlElement(typeof(bwPrompt), ElementName = "show_prompt")]
		[XmlElement(typeof(bwActForEach), ElementName = "foreach")]
		[XmlElement(typeof(bwActIfThen), ElementName = "if_action")]
		[XmlElement(typeof(bwActExeSetFocus), ElementName = "exe_focus")]
		public List<bwAction> Actions
		{
			get { return m_lActions; }
			set { m_lActions = value; }
		}

		#region IActionList Members

		void IActionList.AddAction(bwAction action)
		{
			Add(action);
		}

		/// <summary>
		/// Marking the action user-defined keeps Flatten from merging it with equal actions.
		/// </summary>
		void IActionList.AddUserAction(bwAction action)
		{
			action.UserDefined = true;
			Add(action);
		}

		/// <summary>
		/// List.Contains uses Equals, so a non-user-defined action that is equal by value counts as
		/// present even when it is a different instance.
		/// </summary>
		bool IActionList.ContainsUserAction(bwAction action)
		{
			if (m_lActions == null)
				return false;

			return m_lActions.Contains(action);
		}

		#endregion IActionList Members

		/// <summary>
		/// Forwards to each action; the base bwAction version does nothing, and bwActIfThen passes
		/// the call into its branch lists.
		/// </summary>
		public void AddSlideMapLink(bwSlideMapRef slideRef, string absolutePath)
		{
			if (this.Actions != null)
			{
				foreach (bwAction act in this.Actions)
				{
					act.AddSlideMapLink(slideRef, absolutePath);
				}
			}
		}

	    /// <summary>
	    /// Supplies NestedItemJsonConverter, named on the class, with the Actions list and its
	    /// property name.
	    /// </summary>
	    [XmlIgnore]
	    object INestedItemParent.NestedItem
	    {
	        get { return this.Actions; }
	    }

	    [XmlIgnore]
	    string INestedItemParent.NestedItemPropertyName
	    {
	        get { return "Actions"; }
	    }
	}
}
