/*
 * Turns a recorded queue of low-level input events into a sorted list of higher-level actions:
 * clicks, double clicks, drags, wheel scrolls, typing, keyboard shortcuts, tooltips and
 * screenshots. Parse stores a clone of the queue and runs a top-level state machine. That machine
 * peeks at each event and picks a handler by event type, and the handler dequeues its events
 * through GetNextInput. GetNextInput also keeps the modifier state, the last focus change and the
 * last mouse down up to date. Frame numbers come from Editor.FrameFromMarker applied to event
 * marker IDs. Once the queue is drained, further passes delete, retime and decorate the actions,
 * and then the list is sorted.
 */
using Zaldaren.Player;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Versioning;
using System.Windows.Forms;
using Zaldaren.Capture.InputEvents.Helper;
using Zaldaren.Capture.InputEvents.Interfaces;
using Zaldaren.Capture.InputEvents.Model;
using Zaldaren.Capture.Recording;
using Zaldaren.Collections.Generic;
using Zaldaren.Diagnostics;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using ElbeLia.Capture.Actions.Helper;
using ElbeLia.Capture.Actions.Interfaces;
using ElbeLia.Capture.Actions.Model;
using ElbeLia.Capture.Actions.Model.ActionTypes;
using ElbeLia.Capture.Interfaces;
using ElbeLia.Capture.Settings;
using Microsoft.Extensions.Logging;

namespace ElbeLia.Capture.Actions.Controller
{
    /// <summary>
    /// Parses Object Oriented Actions from Basic Input Actions
    /// </summary>
    [SupportedOSPlatform("windows")]
    public sealed class InputParser
    {
        #region Constructors

        /// <summary>
        /// Stores the recording and editor used by every handler, and creates the keyboard shortcut
        /// settings that TextRuns.CreateTextRuns later uses to split key presses into typing and
        /// shortcut runs.
        /// </summary>
        public InputParser(IRecording recording, IFlashbackEditor editor)
        {
            this.Recording = recording;

            Editor = editor;

            KeyboardSettings = new KeyboardShortcutSettings();
        }

        #endregion

        #region Members

        /// <summary>
        /// Tooltip actions grouped by foreground window handle. They are filled while the queue is
        /// processed and read by AssignTooltipsToWindows. Parse never clears this dictionary, so
        /// tooltips from an earlier Parse call on the same instance stay in it.
        /// </summary>
        private readonly Dictionary<IntPtr, List<ITooltipAction>> tooltips = new Dictionary<IntPtr, List<ITooltipAction>>();

        /// <summary>
        /// All keys which can be used for shortcut actions which end recording regions.
        /// </summary>
        public static List<Keys> ShortcutKeys = new List<Keys>
        {
            Keys.None,
            Keys.LButton,
            Keys.RButton,
            Keys.Cancel,
            Keys.MButton,
            Keys.XButton1,
            Keys.XButton2,
            Keys.Back,
            Keys.Tab,
            Keys.LineFeed,
            Keys.Clear,
            Keys.Return,
            Keys.Enter,
            Keys.ShiftKey,
            Keys.ControlKey,
            Keys.Menu,
            Keys.Pause,
            Keys.KanaMode,
            Keys.HanguelMode,
            Keys.HangulMode,
            Keys.JunjaMode,
            Keys.FinalMode,
            Keys.HanjaMode,
            Keys.KanjiMode,
            Keys.Escape,
            Keys.IMEConvert,
            Keys.IMENonconvert,
            Keys.IMEAccept,
            Keys.IMEAccept,
            Keys.IMEModeChange,
            Keys.Left,
            Keys.Up,
            Keys.Right,
            Keys.Down,
            Keys.Select,
            Keys.Print,
            Keys.Execute,
            Keys.PrintScreen,
            Keys.Snapshot,
            Keys.Insert,
            Keys.Help,
            Keys.LWin, Keys.RWin, Keys.Apps, Keys.Sleep, Keys.F1, Keys.F2, Keys.F3, Keys.F4, Keys.F5, Keys.F6, Keys.F7, Keys.F8, Keys.F9, Keys.F10, Keys.F11, Keys.F12, Keys.F13, Keys.F14, Keys.F15, Keys.F16, Keys.F17, Keys.F18, Keys.F19, Keys.F20, Keys.F21, Keys.F22, Keys.F23, Keys.F24, Keys.LControlKey, Keys.RControlKey, Keys.LMenu, Keys.RMenu, Keys.BrowserBack, Keys.BrowserForward, Keys.BrowserRefresh, Keys.BrowserStop, Keys.BrowserSearch, Keys.BrowserFavorites, Keys.BrowserHome, Keys.VolumeMute, Keys.VolumeDown, Keys.VolumeUp, Keys.MediaNextTrack, Keys.MediaPreviousTrack, Keys.MediaStop, Keys.MediaPlayPause, Keys.LaunchMail, Keys.SelectMedia, Keys.LaunchApplication1, Keys.LaunchApplication2, Keys.ProcessKey, Keys.Packet, Keys.Attn, Keys.Crsel, Keys.Exsel, Keys.EraseEof, Keys.Play, Keys.Zoom, Keys.NoName, Keys.Pa1, Keys.Control, Keys.Alt
        };

        /// <summary>
        /// Accessibility roles (menu bar, popup menu, menu item) for which a typing run is recorded
        /// as a shortcut action instead of a typing action. The role tested is the one taken from
        /// the focus change before the first key press.
        /// </summary>
        private static List<Zaldaren.Capture.InputEvents.Helper.AccessibilityHelper.Role> AlwaysShortcutList = new List<Zaldaren.Capture.InputEvents.Helper.AccessibilityHelper.Role>()
        {
            AccessibilityHelper.Role.ROLE_SYSTEM_MENUBAR,
            AccessibilityHelper.Role.ROLE_SYSTEM_MENUPOPUP,
            AccessibilityHelper.Role.ROLE_SYSTEM_MENUITEM,
        };


        /// <summary>
        /// Converts event marker IDs into frame numbers and is handed to click actions when their
        /// background frame is chosen.
        /// </summary>
        private IFlashbackEditor Editor { get; set; }

        /// <summary>
        /// Passed to every action constructor. AddDefaultScreenshot reads the recording rectangle
        /// from it.
        /// </summary>
        private IRecording Recording { get; set; }

        /// <summary>
        /// The queue being consumed. It is read only through PeekNextItem and QueueEmpty, and items
        /// are removed only through GetNextInput.
        /// </summary>
        private IInputs Inputs { get; set; }

        /// <summary>
        /// Maps a control rectangle to its background color for tooltip, shortcut and typing
        /// actions.
        /// </summary>
        private IBackgroundColorLookup BackgroundColors { get; set; }

        private KeyboardShortcutSettings KeyboardSettings { get; set; }

        /// <summary>
        /// The most recent single click, kept as a double-click candidate. It is cleared once
        /// merged, so a third quick click starts a new single click instead of extending the double
        /// click.
        /// </summary>
        private IAction LastClick { get; set; }

		/// <summary>
		/// States of RunStateMachine. Start only peeks at the next event; each Processing state
		/// calls one handler, which dequeues at least one event, and then returns to Start.
		/// </summary>
		private enum InputStates
        {
            Start,
            ProcessingMouseClick,
            ProcessingMouseWheel,
            ProcessingKeyboardInput,
            ProcessingWindowEvent,
            ProcessingInternetExplorerPageLoad,
            ProcessingTooltip,
            ProcessingScreenshot,
            Finish
        }

        #endregion

        #region Properties
        /// <summary>
        /// The result list. Parse replaces it with a new instance on every call.
        /// </summary>
        public ElbeLia.Capture.Actions.Model.Actions Actions { get; set; }
        /// <summary>
        /// Both handles are passed to drag actions so each drag can check whether it was performed
        /// against the recording region.
        /// </summary>
        public IntPtr RecordingFrameHandle { get; set; }
        public IntPtr RecordingControlsHandle { get; set; }
        #endregion

        #region Public Methods

        /// <summary>
        /// The order of steps matters. The state machine fills Actions first. The deletion passes
        /// then run before tooltips are assigned and before timing is adjusted, so removed actions
        /// take no part in those steps. All the neighbour-based passes see the list in insertion
        /// order, because Sort runs only after them. LastClick, lastMouseInput, LastMouseDown,
        /// LastFocusChange and the modifier state are not reset here, so they carry over from a
        /// previous Parse call.
        /// </summary>
        public void Parse(IInputs inputs, IntPtr recordingFrameHandle, IntPtr recordingControlsHandle, IBackgroundColorLookup bglookup)
        {
            // All dequeuing below goes through the object returned by Clone, not through the
            // argument itself.
            Inputs = (IInputs)inputs.Clone();
            BackgroundColors = bglookup;
            RecordingFrameHandle = recordingFrameHandle;
            RecordingControlsHandle = recordingControlsHandle;
            Actions = new ElbeLia.Capture.Actions.Model.Actions();
            RunStateMachine();

            CleanupWindowEvents();
            CleanupShortcutEvents();
            AssignTooltipsToWindows();
            FixTimingOverlaps();
            AssignAssessmentBackgroundImageFrames();


            Actions.Sort();

            // If every event was discarded or every action was deleted, one default screenshot is
            // added so the result is never empty.
            if (Actions.Count == 0)
            {
                AddDefaultScreenshot();
            }
        }

        /// <summary>
        /// For assessment questions, the 'BackgroundImageFrame' is utilized.
        /// It should be set to matching click actions in the preceding actions.
        /// This is typically set for 'single' and 'multiple' choice questions.
        /// There are also question types such as essay questions, text matching questions
        /// and fill in the blank where the user types an answer.
        /// For these types of questions, the background image should be the frame before
        /// any keyboard actions begin.
        /// </summary>
        private void AssignAssessmentBackgroundImageFrames()
        {
            // Each click gets the action just before it in insertion order, of any type, or null
            // when it is first. For example, in [typing, click, click] the click at index 1
            // receives the typing action and the click at index 2 receives the first click.
            IReadOnlyList<IAction> actions = Actions.AsReadOnly();

            for (int i = 0; i < actions.Count; i++)
            {
                IClickAction single = actions[i] as IClickAction;
                if (single != null)
                {
                    if (i == 0)
                    {
                        single.SetBackgroundImageFrame(this.Editor, null);
                    }
                    else
                    {
                        IAction prev = actions[i - 1];
                        single.SetBackgroundImageFrame(this.Editor, prev);
                    }
                }
            }
        }

        /// <summary>
        /// Examine the Actions queue for specific cases.
        ///
        /// When a keyboard shortcut action precedes a mouse wheel action with matching modifiers,
        /// the keyboard shortcut action is deleted.
        /// When a mouse wheel action precedes a click action with matching modifiers,
        /// the click action is deleted.
        /// </summary>
        private void CleanupShortcutEvents()
        {
            // Deletions are collected first and removed after the scan, so the list is not changed
            // while it is being walked.
            List<IAction> toDelete = new List<IAction>();

            IReadOnlyList<IAction> actions = Actions.AsReadOnly();
            for (int i = 0; i < actions.Count; i++)
            {
                IAction ref1 = actions[i];
                // Only directly adjacent pairs in the original order are compared, and index 0 has
                // no predecessor. For example, [shortcut Ctrl, wheel Ctrl, click Ctrl] loses both
                // the shortcut and the click, and the wheel is kept.
                if (i > 0)
                {
                    if (ref1 is IMouseWheelAction wheel)
                    {
                        IKeyboardShortcutAction shortcut = actions[i - 1] as IKeyboardShortcutAction;
                        if (shortcut != null)
                        {
                            ModifierState state1 = new ModifierState(shortcut);
                            ModifierState state2 = new ModifierState(wheel);
                            // Deletion happens only when ModifierState.MatchAll reports that the
                            // two modifier sets agree.
                            if (ModifierState.MatchAll(state1, state2))
                            {
                                AddDeleteAction(shortcut, toDelete);
                            }
                        }
                    }

                    if (ref1 is IClickAction click)
                    {
                        IMouseWheelAction prevWheel = actions[i - 1] as IMouseWheelAction;
                        if (prevWheel != null)
                        {
                            ModifierState state1 = new ModifierState(click);
                            ModifierState state2 = new ModifierState(prevWheel);
                            if (ModifierState.MatchAll(state1, state2))
                            {
                                AddDeleteAction(click, toDelete);
                            }
                        }
                    }
                }
            }

            foreach (IAction action in toDelete)
            {
                Actions.Remove(action);
            }
        }

        /// <summary>
        /// Walks adjacent pairs in insertion order and clips the earlier action to end one frame
        /// before the later one starts. If the earlier action ends later than the current one, the
        /// current one first inherits that end, unless it is a drag or keyboard action. Example:
        /// prev 10–30 and action 20–25 gives action 20–30 and prev 10–19. Example: prev 10–18 and
        /// action 20–40 leaves prev at min(18, 19) = 18. An inherited end can be clipped again when
        /// the next pair is handled.
        /// </summary>
        private void FixTimingOverlaps()
        {
            IReadOnlyList<IAction> actions = Actions.AsReadOnly();
            for (int i = 0; i < actions.Count; i++)
            {
                IAction action = actions[i];
                if (i != 0)
                {
                    IAction prev = actions[i - 1];
                    int prevEnd = prev.EndFrame;
                    int actionEnd = action.EndFrame;
                    if (prevEnd <= actionEnd)
                    {
                        prev.EndFrame = Math.Min(prev.EndFrame, action.StartFrame - 1);
                    }
                    else
                    {
                        // Drag and keyboard actions keep their own end frame. Any other action
                        // takes over the frames the previous action covered past its own end.
                        if (!(action.ActionType.IsDragEvent() || action.ActionType.IsKeyboardAction()))
                        {
                            action.EndFrame = prev.EndFrame;
                        }

                        prev.EndFrame = Math.Min(prev.EndFrame, action.StartFrame - 1);
                    }
                }
            }
        }

        /// <summary>
        /// Checks every action, whatever its type, and removes those whose CanPublish(null) returns
        /// false.
        /// </summary>
        private void CleanupWindowEvents()
        {
            List<IAction> toDelete = new List<IAction>();
            foreach (IAction action in Actions)
            {
                bool delete = false;

                if (!action.CanPublish(null))
                {
                    delete = true;
                }


                if (delete)
                {
                    AddDeleteAction(action, toDelete);
                }
            }

            foreach (IAction action in toDelete)
            {
                Actions.Remove(action);
            }
        }

        /// <summary>
        /// Keeps toDelete free of duplicates, so each action is removed once.
        /// </summary>
        private void AddDeleteAction(IAction action, List<IAction> toDelete)
        {
            if (!toDelete.Contains(action))
            {
                toDelete.Add(action);
            }
        }

        /// <summary>
        /// Runs until the queue is empty. The emptiness check at the top of each pass forces
        /// Finish, and since the switch has no Finish case, the loop then exits. The loop always
        /// makes progress because every handler dequeues at least one event and Start discards any
        /// event type it does not recognise.
        /// </summary>
        private void RunStateMachine()
        {
            InputStates state = InputStates.Start;
            while (state != InputStates.Finish)
            {
                if (QueueEmpty)
                {
                    state = InputStates.Finish;
                }

                switch (state)
                {
                    case InputStates.Start:
                        // Peeking leaves the event in the queue for the chosen handler. Tests run
                        // in order and the first match wins, so a mouse button event is recognised
                        // before the keyboard, window, tooltip, page-load, screenshot and wheel
                        // tests.
                        IInputEvent input = PeekNextItem();
                        if (input == null)
                        {
                            state = InputStates.Finish;
                        }
                        else if (input.EventType.IsMouseDownEvent() || input.EventType.IsMouseUpEvent())
                        {
                            state = InputStates.ProcessingMouseClick;
                        }
                        else if (input.EventType.IsKeyboardEvent())
                        {
                            state = InputStates.ProcessingKeyboardInput;
                        }
                        else if (input.EventType.IsWindowEvent())
                        {
                            state = InputStates.ProcessingWindowEvent;
                        }
                        else if (input.EventType.IsTooltipEvent())
                        {
                            state = InputStates.ProcessingTooltip;
                        }
                        else if (input.EventType == InputEventType.InternetExplorerPageLoadComplete)
                        {
                            state = InputStates.ProcessingInternetExplorerPageLoad;
                        }
                        else if (input.EventType == InputEventType.Screenshot)
                        {
                            state = InputStates.ProcessingScreenshot;
                        }
                        else if (input.EventType == InputEventType.MouseWheel)
                        {
                            state = InputStates.ProcessingMouseWheel;
                        }
                        else
                        {
                            // Toss it out
                            GetNextInput();
                        }

                        break;
                    case InputStates.ProcessingTooltip:
                        ProcessTooltipEvent();
                        state = InputStates.Start;
                        break;
                    case InputStates.ProcessingWindowEvent:
                        ProcessWindowEvent();
                        state = InputStates.Start;
                        break;
                    case InputStates.ProcessingInternetExplorerPageLoad:
                        ProcessInternetExplorerPageLoadEvent();
                        state = InputStates.Start;
                        break;
                    case InputStates.ProcessingScreenshot:
                        ProcessScreenshot();
                        state = InputStates.Start;
                        break;
                    case InputStates.ProcessingKeyboardInput:
                        ProcessKeyboardInput();
                        state = InputStates.Start;
                        break;
                    case InputStates.ProcessingMouseClick:
                        ProcessMouseClick();
                        state = InputStates.Start;

                        break;
                    case InputStates.ProcessingMouseWheel:
                        ProcessMouseWheel();
                        state = InputStates.Start;
                        break;
                }
            }
        }

        /// <summary>
        /// Consumes one tooltip event. It builds a one-frame action and files it under its
        /// foreground window rather than adding it to Actions. Events with marker 0 or a zero
        /// foreground window produce nothing.
        /// </summary>
        private void ProcessTooltipEvent()
        {
            IInputEvent tooltipEvent = GetNextInput();

            // A marker of 0 gives no frame to map, so the event is consumed and dropped. The
            // screenshot, page-load, window, keyboard and click handlers apply the same rule.
            if (tooltipEvent.MarkerID == 0)
                return;

            if (tooltipEvent.ForegroundWindowHandle != IntPtr.Zero)
            {
                //Create Tooltip Action
                IActionCreateInfo createInfo = new ActionCreateInfo(tooltipEvent.RecordingRect);

                createInfo.ForegroundWindowHandle = tooltipEvent.ForegroundWindowHandle;
                createInfo.Index = tooltipEvent.Index;

                // Meta Data
                createInfo.ActionTime = tooltipEvent.EventTime;
                createInfo.WindowHandle = tooltipEvent.HWnd;
                createInfo.Name = tooltipEvent.Name;
                createInfo.Role = tooltipEvent.Role;

                //Starting Frame and End Frames
                createInfo.StartFrame = Editor.FrameFromMarker(tooltipEvent.MarkerID);
                // Spans a single frame; for example, a marker that maps to frame 40 gives 40–41.
                createInfo.EndFrame = createInfo.StartFrame + 1;

                createInfo.CursorPosition = tooltipEvent.CursorPosition;
                createInfo.ControlFont = tooltipEvent.ControlFont;
                createInfo.ControlLocation = tooltipEvent.ControlLocation;
                createInfo.ControlBackgroundColor = BackgroundColors.GetBackgroundColor(tooltipEvent.ControlLocation);
                // The action type is Screenshot even though the object created is a TooltipAction.
                createInfo.ActionType = ActionType.Screenshot;

                TooltipAction tooltip = new TooltipAction(Recording, createInfo, tooltipEvent.ControlLocationAtMouse);

                if (!tooltips.ContainsKey(tooltipEvent.ForegroundWindowHandle))
                {
                    tooltips[tooltipEvent.ForegroundWindowHandle] = new List<ITooltipAction>();
                }

                List<ITooltipAction> list = tooltips[tooltipEvent.ForegroundWindowHandle];
                bool exists = false;
                // Within one window, only the first tooltip with a given Name is kept. Later ones
                // with the same name are discarded even if their location differs.
                foreach (TooltipAction item in list)
                {
                    if (item.Name == tooltip.Name)
                    {
                        exists = true;
                    }
                }

                if (!exists)
                {
                    list.Add(tooltip);
                }
            }
        }

        /// <summary>
        /// Every action whose foreground window has collected tooltips receives that window's full
        /// list as a new array. Several actions in the same window therefore share the same tooltip
        /// objects.
        /// </summary>
        private void AssignTooltipsToWindows()
        {
            foreach (IAction action in Actions)
            {
                if (tooltips.ContainsKey(action.ForegroundWindowHandle))
                {
                    //Assign it exactly once to all windows.
                    action.SetTooltips(tooltips[action.ForegroundWindowHandle].ToArray());
                }
            }
        }

        /// <summary>
        /// Builds a Screenshot at index 0 spanning frames 1–2, covering the whole recording
        /// rectangle with the cursor at its centre. For example, a rectangle at (0,0) sized
        /// 1280×720 puts the cursor at (640,360).
        /// </summary>
        private void AddDefaultScreenshot()
        {
            IActionCreateInfo createInfo = new ActionCreateInfo(Recording.GetRecordingRectangle(null));

            createInfo.ActionType = ActionType.Screenshot;
            createInfo.Index = 0;

            createInfo.StartFrame = 1;
            createInfo.EndFrame = 2;

            if (Recording != null)
            {
                Rectangle client = Recording.GetRecordingRectangle(null);
                createInfo.CursorPosition = Point.Round(new PointF((float)(client.X + client.Width / 2.0), (float)(client.Y + client.Height / 2.0)));
                createInfo.ControlLocation = client;
            }

            ScreenshotAction screenshot = new ScreenshotAction(Recording, createInfo);

            Actions.Add(screenshot);
        }

        /// <summary>
        /// Consumes one screenshot event and adds a one-frame Screenshot action. For example, a
        /// marker mapping to frame 100 gives frames 105–106.
        /// </summary>
        private void ProcessScreenshot()
        {
            IInputEvent input = GetNextInput();

            if (input.MarkerID == 0)
                return;

            IActionCreateInfo createInfo = new ActionCreateInfo(input.RecordingRect);

            createInfo.ForegroundWindowHandle = input.ForegroundWindowHandle;
            createInfo.ActionType = ActionType.Screenshot;

            createInfo.Role = input.Role;
            createInfo.Index = input.Index;

            // Meta Data
            createInfo.ActionTime = input.EventTime;
            createInfo.WindowHandle = input.HWnd;
            createInfo.Name = input.Name;

            //Starting Frame and End Frames, Give the control some time to climb before capturing the next action, and some leeway so we don't capture screenies we don't need
            createInfo.StartFrame = Editor.FrameFromMarker(input.MarkerID) + 5;
            createInfo.EndFrame = createInfo.StartFrame + 1;

            createInfo.CursorPosition = input.CursorPosition;
            createInfo.ControlLocation = input.ControlLocation;

            ScreenshotAction screenshot = new ScreenshotAction(Recording, createInfo);

            Actions.Add(screenshot);
        }

        /// <summary>
        /// Creates no action of its own. A page-load event instead stretches the action that most
        /// likely triggered it; with an empty list the event is just consumed.
        /// </summary>
        private void ProcessInternetExplorerPageLoadEvent()
        {
            IInputEvent loadEvent = GetNextInput();

            if (loadEvent.MarkerID == 0)
                return;

            if (Actions.Count > 0)
            {
                UpdateInstagatorAction(loadEvent);
            }
        }

        /// <summary>
        /// Moves the instigator's start one frame earlier, but not below 0, and sets its end to the
        /// event frame plus 25. The end is overwritten, not maximised, so it can shrink. For
        /// example, instigator 50–60 with an event at frame 80 becomes 49–105, while instigator
        /// 50–90 with an event at frame 55 becomes 49–80.
        /// </summary>
        private void UpdateInstagatorAction(IInputEvent input)
        {
            IAction instigator = FindDialogEventInstigator();
            if (instigator != null)
            {
                // get sooner start frame as we may just complete
                instigator.StartFrame = Math.Max(0, instigator.StartFrame - 1);
                instigator.EndFrame = Editor.FrameFromMarker(input.MarkerID) + 25;
            }
        }

        /// <summary>
        /// Like the page-load handler, but window events without a window handle or without a name
        /// are consumed and ignored.
        /// </summary>
        private void ProcessWindowEvent()
        {
            IInputEvent windowEvent = GetNextInput();

            if (windowEvent.MarkerID == 0)
                return;

            if (windowEvent.HWnd == IntPtr.Zero || string.IsNullOrEmpty(windowEvent.Name))
                return;

            if (Actions.Count > 0)
            {
                UpdateInstagatorAction(windowEvent);
            }
        }

        /// <summary>
        /// Scans backwards for the latest click, typing or shortcut action. If none is found,
        /// result is left holding actions[0], so the first action is returned. The method returns
        /// null only for an empty list.
        /// </summary>
        private IAction FindDialogEventInstigator()
        {
            IAction result = null;
            IReadOnlyList<IAction> actions = Actions.AsReadOnly();
            for (int i = actions.Count - 1; i >= 0; i--)
            {
                result = actions[i];
                if ((result is IClickAction) || (result is IKeyboardTypingAction) || (result is IKeyboardShortcutAction))
                {
                    return result;
                }
            }

            return result;
        }

        /// <summary>
        /// Consumes one keyboard session. A session is the first keyboard event plus every
        /// following keyboard-sequence event, until a non-sequence event, an empty queue, or a key
        /// up after shouldfinish was set. Accepted key downs are then split into text runs, and
        /// each run becomes a typing or shortcut action. Events left unconsumed stay in the queue
        /// for RunStateMachine.
        /// </summary>
        private void ProcessKeyboardInput()
        {
            IInputEvent input = GetNextInput();

            if (input.MarkerID == 0)
                return;

            // A screen saver start is consumed without opening a session.
            if (input.EventType == InputEventType.ScreenSaverStart)
            {
                return;
            }

            // Starts in KeyboardEvent rather than Start, because the first event has already been
            // dequeued into input.
            KeyboardInputStates inputstate = KeyboardInputStates.KeyboardEvent;

            KeyReplay replay = new KeyReplay();
            // Every accepted key down of the session, in order. This list is the only input to
            // TextRuns.CreateTextRuns.
            List<IInputEvent> shortcutCandidates = new List<IInputEvent>();

            // State helpers
            bool ctrldown = false;
            bool keydown = false;
            List<IInputEvent> shortcutMatches = new List<IInputEvent>();
            // Together with keydown, this drops auto-repeat. Holding A gives A down, A down, A
            // down, A up and yields one candidate. Shift down then A down, with no key up between,
            // yields two candidates because the keys differ.
            IKeyStroke lastDownKey = null;
            // The first accepted key down. It fixes the control location, font and role for the
            // whole session.
            IInputEvent firstKeyPress = null;
            Rectangle typingrect = Rectangle.Empty;
            Rectangle controlLocation = Rectangle.Empty;
            IFontDescriptor font = null;
            AccessibilityHelper.Role role = AccessibilityHelper.Role.ROLE_SYSTEM_NONE;
            // Set when a focused, visible caret move lands away from the first key press's caret.
            // The session then ends at the next key up.
            bool shouldfinish = false;
            // The largest caret height seen on key ups, used to size the typing font.
            int height = 0;
            do
            {
                switch (inputstate)
                {
                    case KeyboardInputStates.Start:

                        IInputEvent candidate = PeekNextItem();
                        if (candidate == null)
                        {
                            inputstate = KeyboardInputStates.FinalizeSession;
                        }
                        else
                        {
                            //Eat all document events if they show up here
                            while (candidate != null && candidate.EventType == InputEventType.DocumentLoaded)
                            {
                                GetNextInput();
                                candidate = PeekNextItem();
                            }

                            // If Ctrl is currently down all caret moved events can be ignored
                            // Search them all now

                            if (ctrldown)
                            {
                                while (candidate != null && candidate.EventType == InputEventType.CaretMoved)
                                {
                                    if (firstKeyPress != null)
                                    {
                                        AccessibilityHelper.ObjectState state = candidate.State;
                                        if ((state & AccessibilityHelper.ObjectState.STATE_SYSTEM_FOCUSED) > 0 &&
                                            (state & AccessibilityHelper.ObjectState.STATE_SYSTEM_INVISIBLE) == 0)
                                        {
                                            if (!(firstKeyPress.CaretLocation != Rectangle.Empty &&
                                                candidate.ControlLocation != Rectangle.Empty &&
                                                candidate.ControlLocation.IntersectsWith(firstKeyPress.CaretLocation)))
                                            {
                                                shouldfinish = true;
                                            }
                                        }
                                    }

                                    GetNextInput();
                                    candidate = PeekNextItem();
                                }
                            }

                            // Any other next event, such as a mouse or window event, ends the
                            // session and stays in the queue.
                            if (candidate != null && candidate.EventType.IsKeyboardSequenceEvent())
                            {
                                inputstate = KeyboardInputStates.KeyboardSequenceEvent;
                            }
                            else
                            {
                                inputstate = KeyboardInputStates.FinalizeSession;
                            }
                        }

                        break;
                    case KeyboardInputStates.KeyboardSequenceEvent:
                        // Keyboard events go on to key down/up handling. Other sequence events are
                        // simply consumed, and the loop returns to Start.
                        input = GetNextInput();
                        if (input.EventType.IsKeyboardEvent())
                        {
                            inputstate = KeyboardInputStates.KeyboardEvent;
                        }
                        else
                        {
                            inputstate = KeyboardInputStates.Start;
                        }

                        break;
                    case KeyboardInputStates.KeyboardEvent:
                        if (input.EventType.IsKeyDownEvent())
                        {
                            ctrldown = true;
                            inputstate = KeyboardInputStates.KeyDownEvent;
                        }
                        else
                        {
                            ctrldown = false;
                            if (input.EventType.IsKeyUpEvent())
                            {
                                inputstate = KeyboardInputStates.KeyUpEvent;
                            }
                            else
                            {
                                inputstate = KeyboardInputStates.Start;
                            }
                        }

                        break;
                    case KeyboardInputStates.KeyDownEvent:
                        replay.KeyDown(input.KeyStroke);

                        // A key down is accepted when no key is currently down, or when it differs
                        // from the last key pressed down. Otherwise it is logged as a duplicate.
                        if (!keydown || (lastDownKey != null && lastDownKey.Key != input.KeyStroke.Key))
                        {
                            shortcutCandidates.Add(input);
                            shortcutMatches.Add(input);
                            if (firstKeyPress == null)
                            {
                                firstKeyPress = input;
                                // Location, font and role come from the most recent focus change
                                // recorded by GetNextInput. The first key's own control location
                                // then wins if it is non-empty.
                                IInputEvent caretInput = LastFocusChange;

                                if (caretInput != null)
                                {
                                    controlLocation = caretInput.ControlLocation;
                                    font = caretInput.ControlFont;
                                    role = caretInput.Role;
                                }

                                if (firstKeyPress.ControlLocation != Rectangle.Empty)
                                {
                                    controlLocation = firstKeyPress.ControlLocation;
                                }
                            }
                        }
                        else
                        {
                            Loggers.Capture.LogInformation("Skipping duplicate ... key = {Key}", input.KeyStroke.Key);
                        }

                        keydown = true;
                        lastDownKey = input.KeyStroke;
                        inputstate = KeyboardInputStates.Start;
                        break;
                    case KeyboardInputStates.KeyUpEvent:
                        replay.KeyUp(input.KeyStroke);
                        // Each key up resets the repeat filter. When shouldfinish is set, the
                        // session ends before this key up's caret is merged into the typing
                        // rectangle.
                        keydown = false;
                        shortcutMatches.Clear();
                        if (shouldfinish)
                        {
                            inputstate = KeyboardInputStates.FinalizeSession;
                        }
                        else
                        {
                            // The typing rectangle grows to cover every caret position seen on key
                            // ups (see GetTypingRect).
                            typingrect = this.GetTypingRect(typingrect, input.CaretLocation);
                            height = Math.Max(height, input.CaretLocation.Height);
                            inputstate = KeyboardInputStates.Start;
                        }

                        break;
                    case KeyboardInputStates.FinalizeSession:

                        // With no accepted key downs, no action is created. The font height also
                        // considers the caret of the last dequeued event, which may differ from
                        // the key ups measured so far.
                        if (shortcutCandidates.Count > 0)
                        {
                            DisplayUnit fontHeight = DisplayUnit.FromPixels(Math.Max(height, input.CaretLocation.Height));
                            font = GetTypingFont(font, fontHeight);

                            // Groups the candidates into runs, each marked Typing or Shortcut.
                            TextRuns runs = TextRuns.CreateTextRuns(KeyboardSettings, shortcutCandidates);

                            IKeyboardTypingAction typingAction = null;

                            foreach (TextRun textrun in runs)
                            {
                                switch (textrun.TextRunType)
                                {
                                    case TextRunType.Typing:
                                        // For menu roles, the typed run is recorded as a shortcut
                                        // built from the run's TypingAsShortcut.
                                        if (ShouldAlwaysCreateAsShortcut(role))
                                        {
                                            this.CreateShortcutAction(textrun.TypingAsShortcut, textrun.StartKeyStroke, font, controlLocation);
                                        }
                                        else
                                        {
                                            // typingAction remembers the latest typing action of
                                            // this session for the Shortcut case below.
                                            typingAction = this.CreateTypingAction(textrun.StartKeyStroke, textrun.EndKeyStroke, textrun.Typing, typingrect, role, font, controlLocation);
                                            if (textrun.Shortcut != null)
                                            {
                                                this.AppendShortcutToTypingAction(textrun, typingAction);
                                            }
                                        }
                                        break;
                                    case TextRunType.Shortcut:

                                        // A shortcut run is folded into the preceding typing
                                        // action only if that action has no shortcuts yet;
                                        // otherwise it becomes its own action. For example, runs
                                        // [Typing "abc", Shortcut Ctrl+S, Shortcut Ctrl+P] give
                                        // one typing action carrying Ctrl+S and a separate Ctrl+P
                                        // action.
                                        if (typingAction != null && (typingAction.Shortcuts == null || typingAction.Shortcuts.Count == 0))
                                        {
                                            this.AppendShortcutToTypingAction(textrun, typingAction);
                                        }
                                        else
                                        {
                                            this.CreateShortcutAction(textrun.Shortcut, textrun.StartKeyStroke, font, controlLocation);
                                        }
                                        break;
                                }
                            }

                            // Both branches finish, so FinalizeSession runs at most once per call.
                            inputstate = KeyboardInputStates.Finish;
                        }
                        else
                        {
                            inputstate = KeyboardInputStates.Finish;
                        }

                        break;
                }
            }
            while (inputstate != KeyboardInputStates.Finish);
        }

        /// <summary>
        /// True only for the three menu roles in AlwaysShortcutList.
        /// </summary>
        private static bool ShouldAlwaysCreateAsShortcut(AccessibilityHelper.Role role)
        {
            return AlwaysShortcutList.Contains(role);
        }

        /// <summary>
        /// Adds the shortcut and moves the typing action's end to the shortcut's end frame if that
        /// is later; it never shortens the action. For example, a typing end of 120 with a shortcut
        /// end of 130 becomes 130, while a shortcut end of 110 leaves 120. Unlike a standalone
        /// shortcut, no 10-frame tail is added.
        /// </summary>
        private void AppendShortcutToTypingAction(TextRun textrun, IKeyboardTypingAction typingAction)
        {
            typingAction.Shortcuts.Add(textrun.Shortcut);
            int end = Editor.FrameFromMarker(textrun.Shortcut.EndMarkerID);
            if (end > typingAction.EndFrame)
            {
                typingAction.EndFrame = end;
            }
        }

        /// <summary>
        /// The window, handle and cursor come from the run's starting key stroke. The frames run
        /// from the shortcut's start marker to its end marker plus 10; for example, frames 40 and
        /// 52 give 40–62. The name is empty and the role is none.
        /// </summary>
        private void CreateShortcutAction(IShortcut shortcut, IInputEvent firstKeyPress, IFontDescriptor font, Rectangle controlLocation)
        {
            IActionCreateInfo createInfo = new ActionCreateInfo(firstKeyPress.RecordingRect);

            createInfo.ForegroundWindowHandle = firstKeyPress.ForegroundWindowHandle;
            createInfo.Index = shortcut.Index;
            createInfo.ActionType = ActionType.ShortcutPressed;
            createInfo.WindowHandle = firstKeyPress.HWnd;

            // Meta Data
            createInfo.ActionTime = shortcut.EventTime;
            createInfo.Name = "";
            createInfo.Role = AccessibilityHelper.Role.ROLE_SYSTEM_NONE;

            createInfo.StartFrame = Editor.FrameFromMarker(shortcut.StartMarkerID);
            createInfo.EndFrame = Editor.FrameFromMarker(shortcut.EndMarkerID) + 10;

            createInfo.CursorPosition = firstKeyPress.CursorPosition;
            createInfo.ControlFont = font;
            createInfo.ControlLocation = controlLocation;

            createInfo.ControlBackgroundColor = BackgroundColors.GetBackgroundColor(controlLocation);

            KeyboardShortcutAction action = new KeyboardShortcutAction(Recording, shortcut, createInfo);

            Actions.Add(action);
        }

        /// <summary>
        /// With no font, Arial is sized from the caret height. Otherwise Size is set on the passed
        /// descriptor itself, keeping its name and style. In both cases InternalLeading is
        /// recomputed from the same caret height.
        /// </summary>
        private IFontDescriptor GetTypingFont(IFontDescriptor font, DisplayUnit fontHeight)
        {
            if (font == null)
            {
                double size = Zaldaren.Capture.InputEvents.Model.FontDescriptor.GetFontSizeFromCaretHeight("Arial", fontHeight).Points;
                font = AccessibilityHelper.CreateFontDescriptor("Arial", (float)size, GraphicsUnit.Point);
            }
            else
            {
                font.Size = (float)Zaldaren.Capture.InputEvents.Model.FontDescriptor.GetFontSizeFromCaretHeight(font.Name, fontHeight, font.Style).Points;
            }

            font.InternalLeading = Zaldaren.Capture.InputEvents.Model.FontDescriptor.GetFontInternalLeadingFromCaretHeight(font.Name, fontHeight, font.Style);
            return font;
        }

        /// <summary>
        /// Builds a TextTyped action whose start text is empty and whose end text is the typed run.
        /// </summary>
        private IKeyboardTypingAction CreateTypingAction(IInputEvent firstKeyStroke,
            IInputEvent lastKeyStroke,
            string endString,
            Rectangle typingRect,
            AccessibilityHelper.Role role,
            IFontDescriptor font,
            Rectangle controlLocation)
        {
            IActionCreateInfo createInfo = new ActionCreateInfo(firstKeyStroke.RecordingRect);

            createInfo.ForegroundWindowHandle = firstKeyStroke.ForegroundWindowHandle;
            createInfo.Index = firstKeyStroke.Index;
            createInfo.ActionType = ActionType.TextTyped;
            createInfo.WindowHandle = firstKeyStroke.HWnd;


            //  Meta Data
            createInfo.ActionTime = firstKeyStroke.EventTime;
            createInfo.Name = "";
            createInfo.Role = role;

            // Give it some time to climb ... javascript update ...
            // drop 5 frames to give it time to climb ... javascript update ...
            createInfo.StartFrame = Math.Max(Editor.FrameFromMarker(firstKeyStroke.MarkerID) - 5, 1);
            createInfo.EndFrame = Editor.FrameFromMarker(lastKeyStroke.MarkerID) + 10;

            createInfo.CursorPosition = firstKeyStroke.CursorPosition;
            createInfo.ControlFont = font;
            createInfo.ControlLocation = controlLocation;
            createInfo.ControlBackgroundColor = BackgroundColors.GetBackgroundColor(controlLocation);

            // Computed before trimming, so a trailing newline still counts. For example, "hello\n"
            // gives hasCarriageReturn true and the end text "hello".
            bool hasCarriageReturn = string.IsNullOrEmpty(endString) ? false : endString.Contains("\n", StringComparison.Ordinal);

            // With no caret rectangle collected, the typing area falls back to the control's
            // location.
            if (typingRect == Rectangle.Empty)
            {
                typingRect = controlLocation;
            }

            if (!string.IsNullOrEmpty(endString))
            {
                endString = endString.TrimEnd(' ', '\r', '\n');
            }

            KeyboardTypingAction action = new KeyboardTypingAction(Recording, string.Empty, endString, typingRect, hasCarriageReturn, createInfo);

            Actions.Add(action);

            return action;
        }

        /// <summary>
        /// Starts from the first caret rectangle, then unions the rest. For example, Empty plus
        /// (10,20,2,16) gives (10,20,2,16), and adding (30,20,2,16) gives (10,20,22,16).
        /// </summary>
        private Rectangle GetTypingRect(Rectangle typingRect, Rectangle newCaretPosition)
        {
            if (typingRect == Rectangle.Empty)
            {
                return newCaretPosition;
            }

            return Rectangle.Union(typingRect, newCaretPosition);
        }

        /// <summary>
        /// Pairs each mouse up with LastMouseDown, which GetNextInput sets for every mouse down.
        /// The pair becomes a drag, a new single click, or the second half of a double click. A
        /// mouse down alone creates nothing, except when it follows another mouse event of the same
        /// type. Early returns skip the lastMouseInput update at the end.
        /// </summary>
        private void ProcessMouseClick()
        {
            IInputEvent input = GetNextInput();

            if (input.MarkerID == 0)
                return;

            {
				if (input.EventType.IsMouseUpEvent())
                {
					// A mouse up with no recorded down is consumed and ignored.
					if (LastMouseDown == null)
                    {
						return;
                    }

					//First Build Click Action
					IActionCreateInfo createInfo = new ActionCreateInfo(input.RecordingRect);

					// These will generally be the same as desired, but in the case for Alert boxes it is not and our logic breaks.
					createInfo.ForegroundWindowHandle = LastMouseDown.ForegroundWindowHandle;
					createInfo.Index = LastMouseDown.Index;
					createInfo.WindowHandle = LastMouseDown.HWnd;

					// Meta Data
					createInfo.ActionTime = input.EventTime;

					// We set the name and role as we believe this is the control being clicked upon.
					createInfo.Name = LastMouseDown.Name;
					createInfo.Role = LastMouseDown.Role;

					//Starting Frame and End Frames
					createInfo.StartFrame = Editor.FrameFromMarker(LastMouseDown.MarkerID);
					createInfo.EndFrame = Editor.FrameFromMarker(input.MarkerID);

					createInfo.CursorPosition = LastMouseDown.CursorPosition;

					// If the cursor lies outside the reported control, the down event's own
					// location is replaced by a 50×50 box centred on the cursor. For example, a
					// cursor at (300,200) gives (275,175,50,50).
					if (!LastMouseDown.ControlLocation.Contains(LastMouseDown.CursorPosition))
					{
						LastMouseDown.ControlLocation = new Rectangle(LastMouseDown.CursorPosition.X - 25, LastMouseDown.CursorPosition.Y - 25, 50, 50);
					}

					createInfo.ControlLocation = LastMouseDown.ControlLocation;

					bool created = false;
					bool appendAction = false;
					IAction newAction = null;
					MouseButton button = ActionHelper.DeterminButtonFromInputEvent(input.EventType);

					// Twice the system drag size in each direction. If DragSize were 4×4, any
					// travel wider or taller than 8 pixels would be treated as a drag.
					int doubleClickWidth = (int)Math.Round(SystemInformation.DragSize.Width * 2d);
					int doubleClickHeight = (int)Math.Round(SystemInformation.DragSize.Height * 2d);


					if (input.MouseTravel.Width > doubleClickWidth || input.MouseTravel.Height > doubleClickHeight)
					{
						createInfo.CursorPosition = LastMouseDown.CursorPosition;
						createInfo.ActionType = ActionHelper.GetDragEventTypeForButton(button);
						// Drags take their start cursor from the mouse down and skip the role
						// frame offsets.
						newAction = new MouseDragAction(Recording, createInfo);
						((IMouseDragAction)newAction).CheckIfPerformedAgainstStorylineRecordingRegion(this.RecordingFrameHandle, this.RecordingControlsHandle);
						created = true;
						appendAction = true;
					}
					else
					{
						/// Fold in any frame offsets based upon the type of control we are dealing with.
						/// Combo boxes are typically sluggish with expanding and shrinking.
						AddRoleStartEndFrameOffsets(createInfo);

						// Check for a double click
						if (LastClick != null)
						{
							// Both times are mouse-up times, because each click's ActionTime is
							// set from its up event.
							int dx = Math.Abs(LastClick.CursorPosition.X - createInfo.CursorPosition.X);
							int dy = Math.Abs(LastClick.CursorPosition.Y - createInfo.CursorPosition.Y);
							TimeSpan sinceLastClick = createInfo.ActionTime - LastClick.ActionTime;

							// The distance check passes when dx is at most the width threshold and
							// dy is at most the height threshold.
							bool checkDistance = dx <= doubleClickWidth && !(dy > doubleClickHeight);

							// Within the double-click time and distance, the earlier single click
							// becomes a double click ending at this up's frame, and no new action
							// is added. LastClick is then cleared.
							if (sinceLastClick.TotalMilliseconds < SystemInformation.DoubleClickTime && checkDistance)
							{
								LastClick.ActionType = ActionHelper.GetDoubleClickEventTypeForButton(button);
								LastClick.EndFrame = Editor.FrameFromMarker(input.MarkerID);
								LastClick = null;
								created = true;
							}
						}

						if (!created)
						{
							createInfo.ActionType = ActionHelper.GetSingleClickEventTypeForButton(button);
							newAction = new SingleClickAction(Recording, input.ControlText, createInfo);
							LastClick = newAction;
							created = true;
							appendAction = true;
						}
					}

					if (appendAction)
					{
						Actions.Add(newAction);
					}

					// Cleared so that a second mouse up without a new down is ignored.
					LastMouseDown = null;

				}
				else if (lastMouseInput != null && input.EventType == lastMouseInput.EventType)
				{
					Loggers.Capture.LogInformation("CAPTURE: Generating Click Event for Mouse Down Missing a matching Mouse Up");
					IActionCreateInfo createInfo = new ActionCreateInfo(input.RecordingRect);

					MouseButton button = ActionHelper.DeterminButtonFromInputEvent(lastMouseInput.EventType);

					// These will generally be the same as desired, but in the case for Alert boxes it is not and our logic breaks.
					createInfo.ForegroundWindowHandle = lastMouseInput.ForegroundWindowHandle;
					createInfo.Index = lastMouseInput.Index;
					createInfo.WindowHandle = lastMouseInput.HWnd;

					// Meta Data
					createInfo.ActionTime = lastMouseInput.EventTime;
					createInfo.ActionType = ActionHelper.GetSingleClickEventTypeForButton(button);


					// We set the name and role as we believe this is the control being clicked upon.
					createInfo.Name = lastMouseInput.Name;
					createInfo.Role = lastMouseInput.Role;

					//Starting Frame and End Frames
					createInfo.StartFrame = Editor.FrameFromMarker(lastMouseInput.MarkerID);
					createInfo.EndFrame = Editor.FrameFromMarker(lastMouseInput.MarkerID);

					createInfo.CursorPosition = lastMouseInput.CursorPosition;

					if (!lastMouseInput.ControlLocation.Contains(lastMouseInput.CursorPosition))
					{
						lastMouseInput.ControlLocation = new Rectangle(lastMouseInput.CursorPosition.X - 25, lastMouseInput.CursorPosition.Y - 25, 50, 50);
					}

					createInfo.ControlLocation = lastMouseInput.ControlLocation;

					AddRoleStartEndFrameOffsets(createInfo);

					SingleClickAction click = new SingleClickAction(Recording, input.ControlText, createInfo);

					LastClick = click;

					Actions.Add(click);
				}
            }

            // Ups are recorded as well, so down, up, down does not count as a repeated down.
            lastMouseInput = input;
        }

        /// <summary>
        /// The last mouse event that got past the early returns in ProcessMouseClick. It is used
        /// only to detect a repeated mouse down.
        /// </summary>
        IInputEvent lastMouseInput;

        private void ProcessMouseWheel()
        {
            // Read before the wheel event is dequeued, so it reflects the modifier state just
            // before the scroll.
            Modifier modifiers = ModifierState.State;
            IInputEvent wheelMotionEvent = GetNextInput();
            IInputEvent endWheelEvent = CalculateEndWheelEvent(wheelMotionEvent, modifiers);
            CreateMouseWheelAction(wheelMotionEvent, endWheelEvent, modifiers);
        }

        /// <summary>
        /// Frames run from one frame before the first wheel event to 10 frames after the last saved
        /// one. For example, frames 200 and 230 give 199–240. Neither the window handle nor the
        /// name is set.
        /// </summary>
        private void CreateMouseWheelAction(IInputEvent startWheelEvent, IInputEvent endWheelEvent, Modifier modifiers)
        {
            ActionCreateInfo createInfo = new ActionCreateInfo(startWheelEvent.RecordingRect);

            createInfo.ActionType = ActionType.MouseWheelScroll;
            createInfo.Index = startWheelEvent.Index;

            // Meta Data
            createInfo.Role = startWheelEvent.Role;

            //Starting Frame and End Frames
            createInfo.StartFrame = Editor.FrameFromMarker(startWheelEvent.MarkerID) - 1;
            createInfo.EndFrame = Editor.FrameFromMarker(endWheelEvent.MarkerID) + 10;

            //Visual Information

            createInfo.ForegroundWindowHandle = startWheelEvent.ForegroundWindowHandle;
            createInfo.ActionTime = startWheelEvent.EventTime;
            createInfo.ControlLocation = startWheelEvent.ControlLocation;
            createInfo.CursorPosition = startWheelEvent.CursorPosition;

            MouseWheelAction wheel = new MouseWheelAction(Recording, createInfo, modifiers);

            this.Actions.Add(wheel);
        }

        /// <summary>
        /// Extends one scroll over consecutive wheel events. Save consumes the event and makes it
        /// the new end, Skip consumes it, and Done leaves it in the queue. For example, wheel,
        /// caret move, wheel, mouse down ends on the second wheel; the caret move is consumed and
        /// the mouse down is kept.
        /// </summary>
        private IInputEvent CalculateEndWheelEvent(IInputEvent startWheelEvent, Modifier modifiers)
        {
            IInputEvent endEvent = startWheelEvent;

            bool shouldEnd = false;
            do
            {
                IInputEvent next = PeekNextItem();

                WheelProcessingAction action = DetermineWheelProcessingAction(startWheelEvent, next, modifiers);

                switch (action)
                {
                    case WheelProcessingAction.Save:
                        endEvent = GetNextInput();
                        break;

                    case WheelProcessingAction.Skip:
                        GetNextInput();
                        break;
                    case WheelProcessingAction.Done:
                        shouldEnd = true;
                        break;
                }
            }
            while (!shouldEnd);

            return endEvent;
        }

        private enum WheelProcessingAction
        {
            Save,
            Skip,
            Done
        }

        /// <summary>
        /// Skipped events are consumed here and never reach RunStateMachine, so, for example, a
        /// window event during a scroll is lost to ProcessWindowEvent.
        /// </summary>
        private static WheelProcessingAction DetermineWheelProcessingAction(IInputEvent startWheelEvent, IInputEvent nextInput, Modifier modifiers)
        {
            if (nextInput == null)
            {
                return WheelProcessingAction.Done;
            }
            else if (nextInput.EventType.IsKeyboardEvent())
            {
                if (nextInput.EventType == InputEventType.KeyUp)
                {
                    // Ignore when keyboard events decrement a modifier
                    // when the mouse wheel is being rolled.
                    ModifierState state1 = new ModifierState(modifiers);
                    ModifierState state2 = new ModifierState(nextInput);
                    // A key up that shares any modifier with the state at the start, such as
                    // releasing Ctrl after Ctrl+wheel, does not end the scroll. Any other keyboard
                    // event does end it.
                    if (ModifierState.MatchAny(state1, state2))
                    {
                        return WheelProcessingAction.Skip;
                    }
                }

                return WheelProcessingAction.Done;
            }
            else if (nextInput.EventType.IsMouseDownEvent() || nextInput.EventType.IsMouseUpEvent())
            {
                return WheelProcessingAction.Done;
            }
            else if (ActionHelper.IsMouseWheelEvent(nextInput))
            {
                return WheelProcessingAction.Save;
            }
            else
            {
                return WheelProcessingAction.Skip;
            }
        }

        /// <summary>
        /// States of the session loop in ProcessKeyboardInput.
        /// </summary>
        private enum KeyboardInputStates
        {
            Start,
            KeyboardSequenceEvent,
            KeyboardEvent,
            KeyDownEvent,
            KeyUpEvent,
            FinalizeSession,
            Finish,
        }

        #endregion
        #region Helper/Convenience Methods

        /// <summary>
        /// Replaces both frames based on the control role. A drop-down button starts 15 frames
        /// earlier, not below 1, and spans 15 frames; for example, a start of 10 gives 1–16. Every
        /// other role starts 1 frame earlier, not below 1, and spans 12 frames; for example, a
        /// start of 40 gives 39–51. The original end frame is discarded in every case.
        /// </summary>
        private static void AddRoleStartEndFrameOffsets(IActionCreateInfo info)
        {
            switch (info.Role)
            {
                case Zaldaren.Capture.InputEvents.Helper.AccessibilityHelper.Role.ROLE_SYSTEM_BUTTONDROPDOWN:
                    info.StartFrame = Math.Max(info.StartFrame - 15, 1);
                    info.EndFrame = info.StartFrame + 15;
                    break;
                case Zaldaren.Capture.InputEvents.Helper.AccessibilityHelper.Role.ROLE_SYSTEM_MENUITEM:
                case Zaldaren.Capture.InputEvents.Helper.AccessibilityHelper.Role.ROLE_SYSTEM_STATICTEXT:
                    info.StartFrame = Math.Max(info.StartFrame - 1, 1);
                    info.EndFrame = info.StartFrame + 12;
                    break;
                case Zaldaren.Capture.InputEvents.Helper.AccessibilityHelper.Role.ROLE_SYSTEM_LISTITEM:
                    info.StartFrame = Math.Max(info.StartFrame - 1, 1);
                    info.EndFrame = info.StartFrame + 12;
                    break;
                default:
                    info.StartFrame = Math.Max(info.StartFrame - 1, 1);
                    info.EndFrame = info.StartFrame + 12;
                    break;
            }
        }

        private bool QueueEmpty
        {
            get
            {
                return Inputs.Count == 0;
            }
        }

        /// <summary>
        /// Callers treat a null result as the end of the queue.
        /// </summary>
        private IInputEvent PeekNextItem()
        {
            return Inputs.Peek();
        }
        #endregion


        #region Modifier State


        /// <summary>
        /// Modifier keys tracked across every dequeued event, including skipped ones.
        /// CleanupShortcutEvents and the wheel handlers compare actions against this state.
        /// </summary>
        private ModifierState modifierState = new ModifierState();

        private ModifierState ModifierState
        {
            get
            {
                return modifierState;
            }
        }

        #endregion


        /// <summary>
        /// The only path that removes events. Every event it returns, even one that is then
        /// discarded, updates the modifier state, the last focus change and the last mouse down, so
        /// the order of dequeues affects those values. It returns null when the queue is empty.
        /// </summary>
        private IInputEvent GetNextInput()
        {
            if (Inputs.Count == 0)
            {
                return null;
            }
            else
            {
                IInputEvent input = Inputs.Dequeue();

                this.ModifierState.UpdateState(input);

                // Only events with a non-empty control location that
                // ActionHelper.FocusSetToNewControl accepts count as focus changes.
                if (input.ControlLocation != Rectangle.Empty && ActionHelper.FocusSetToNewControl(input))
                {
                    LastFocusChange = input;
                }

                if (input.EventType.IsMouseDownEvent())
                {
                    LastMouseDown = input;
                }

                return input;
            }
        }

        /// <summary>
        /// Supplies location, font and role to the first key press of a keyboard session.
        /// </summary>
        private IInputEvent LastFocusChange { get; set; }

        /// <summary>
        /// The pending mouse down that the next mouse up is paired with. ProcessMouseClick clears
        /// it after building the action.
        /// </summary>
        private IInputEvent LastMouseDown { get; set; }
    }
}
