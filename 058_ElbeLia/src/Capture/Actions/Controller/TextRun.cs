/*
 * Splits a recorded list of keyboard events into runs that are either typed text or keyboard
 * shortcuts. CreateTextRuns walks the events with a state machine. A run that opens with a
 * modifier collects a shortcut until its first ordinary key, and a run without one replays keys
 * through KeyReplay until a modifier appears. AddShortcut and AddTyping stamp each finished run
 * with the index, time and marker IDs of its start and end events, and AddShortcut drops shortcuts
 * matching the pause, stop or screenshot hotkeys. Typing text is also collected in allKeys, so
 * Normalize can merge all typing into one run.
 */
using Shortcut = Zaldaren.Capture.DataModel.InputEvents.Shortcut;
using Zaldaren.Capture.InputEvents.Interfaces;
using Zaldaren.Capture.InputEvents.Model;
using ElbeLia.Capture.Settings;

using System.Collections.Generic;

using System.Windows.Forms;

namespace ElbeLia.Capture.Actions.Controller;

/// <summary>
/// A Typing run fills Typing, TypingAsShortcut and Shortcut (the final Tab or Enter, if any), while
/// a Shortcut run fills only Shortcut.
/// </summary>
public sealed class TextRun
{
    public IShortcut? Shortcut { get; set; }
    public string? Typing { get; set; }

    public IShortcut? TypingAsShortcut { get; set; }

    public TextRunType TextRunType { get; set; }

    public IInputEvent? StartKeyStroke { get; set; }
    public IInputEvent? EndKeyStroke { get; set; }

    public override string ToString()
    {
        if (TextRunType == TextRunType.Shortcut)
        {
            return $"Shortcut => {Shortcut}";
        }
        else
        {
            return $"Typing => {Typing}";
        }
    }
}

public sealed class TextRuns : List<TextRun>
{
    /// <summary>
    /// Holds the untrimmed text of every typing run added by AddTyping, in order. Normalize reads
    /// it, and a list built any other way leaves it empty.
    /// </summary>
    System.Text.StringBuilder allKeys = new();


    /// <summary>
    /// True when at least one run is of type Shortcut.
    /// </summary>
    public bool ContainsTyping => Find(item => item.TextRunType == TextRunType.Shortcut) != null;

    private static IShortcut CreateShortcut() => new Shortcut();


    /// <summary>
    /// Returns null for an empty list, and every event must carry a KeyStroke. Example: take events
    /// Ctrl, C, h, i, where Ctrl reports IsModifier, C reports CtrlDown and HasModifiers, and h and
    /// i report no modifier. They give a Ctrl+C shortcut run followed by a typing run "hi".
    /// </summary>
    public static TextRuns? CreateTextRuns(KeyboardShortcutSettings keyboardSettings, IList<IInputEvent> keystrokes)
    {
        TextRuns textruns = new();

        TextRunStates state = TextRunStates.Initialize;

        IShortcut? sc = null;

        KeyReplay? kp = null;

        IKeyStroke? keystroke = null;

        IInputEvent? startKeyStroke = null; //start of run
        IInputEvent? lastKeyStroke = null; //end of run

        Modifier modifier = Modifier.None;

        var total = keystrokes.Count;

        if (total == 0)
        {
            return null;
        }

        // i is the index of the next event not yet consumed. A state that ends a run without
        // consuming leaves that event to start the next run.
        int i = 0;

        while (state != TextRunStates.Exit)
        {
            switch (state)
            {
                case TextRunStates.Initialize:
                    sc = CreateShortcut();
                    startKeyStroke = keystrokes[i];
                    lastKeyStroke = keystrokes[i];
                    state = TextRunStates.Start;
                    break;

                // The keystroke of the run's first event decides which kind of run it is.
                case TextRunStates.Start:
                    keystroke = startKeyStroke!.KeyStroke;
                    if (HasOrIsModifier(keystroke!))
                    {
                        state = TextRunStates.InModifier;
                    }
                    else
                    {
                        state = TextRunStates.NoModifier;
                    }

                    break;

                case TextRunStates.InModifier:
                    var isNewModifier = false;

                    if (HasOrIsModifier(keystroke!))
                    {
                        if (keystroke!.IsModifier)
                        {
                            // The first modifier key fixes the run's modifier. A later modifier
                            // key closes the shortcut without being consumed if that first
                            // modifier is no longer reported held, or if it is the same modifier
                            // again. As a result, pressing Ctrl repeatedly produces a separate
                            // modifier-only shortcut for each press.
                            if (modifier == Modifier.None)
                            {
                                modifier = GetModifier(keystroke);
                            }
                            else
                            {
                                var m = GetModifier(keystroke);
                                if (!ModifierPressed(keystroke, modifier) || modifier == m)
                                {
                                    isNewModifier = true;
                                }
                            }

                            if (!isNewModifier)
                            {
                                if (keystroke!.IsShiftKey)
                                {
                                    sc!.SetShift();
                                }

                                if (keystroke.IsControlKey)
                                {
                                    sc!.SetCtrl();
                                }

                                if (keystroke.IsAltKey)
                                {
                                    sc!.SetAlt();
                                }
                            }
                        }
                        else
                        {
                            // An ordinary key typed with modifiers held takes its modifier flags
                            // from the keystroke itself and becomes the shortcut's key.
                            if (keystroke.ShiftDown)
                            {
                                sc!.SetShift();
                            }

                            if (keystroke.CtrlDown)
                            {
                                sc!.SetCtrl();
                            }

                            if (keystroke.AltDown)
                            {
                                sc!.SetAlt();
                            }

                            sc!.Keys.Add(keystroke.Key);
                        }

                        // A shortcut ends on its first ordinary key, which is consumed; here
                        // isNewModifier only means that the run is finished.
                        if (sc!.Keys.Count == 1)
                        {
                            i++;
                            isNewModifier = true;
                        }

                        if (isNewModifier)
                        {
                            state = TextRunStates.CreateShortcut;
                        }
                        else
                        {
                            // A held modifier extends the run and becomes its end event, and
                            // reaching the last event finishes the run. The ordinary key consumed
                            // above is not recorded as the end event.
                            lastKeyStroke = keystrokes[i];

                            i++;
                            if (i > total - 1)
                            {
                                state = TextRunStates.CreateShortcut;
                            }
                            else
                            {
                                keystroke = keystrokes[i].KeyStroke;
                            }
                        }
                    }
                    else
                    {
                        // A keystroke that neither is nor carries a modifier closes the shortcut
                        // unconsumed and opens the next run.
                        state = TextRunStates.CreateShortcut;
                    }

                    break;

                case TextRunStates.NoModifier:
                    // Ordinary keys are replayed into kp, and the first key that is or carries a
                    // modifier closes the typing run unconsumed.
                    if (HasOrIsModifier(keystroke!))
                    {
                        state = TextRunStates.CreateTyping;
                    }
                    else
                    {
                        kp ??= new KeyReplay();

                        sc!.Keys.Add(keystroke!.Key);
                        kp.KeyPress(keystroke);

                        i++;
                        if (i > total - 1)
                        {
                            state = TextRunStates.CreateTyping;
                        }
                        else
                        {
                            keystroke = keystrokes[i].KeyStroke;
                            lastKeyStroke = keystrokes[i];
                        }
                    }

                    break;

                case TextRunStates.CreateTyping:
                    // Nothing is added if replay left no text and no keys, as with a key followed
                    // by Backspace. If keys remain but the trimmed text is empty, as with only
                    // Enter, the run is added as a shortcut built from kp's keys.
                    if (kp is not null && !kp.IsEmpty)
                    {
                        if (kp.CreateAsShortcut)
                        {
                            AddShortcut(keyboardSettings, textruns, kp.AsShortcut(), startKeyStroke, lastKeyStroke);
                        }
                        else
                        {
                            AddTyping(textruns, kp, startKeyStroke, lastKeyStroke);
                        }
                        sc = CreateShortcut();
                        modifier = Modifier.None;
                        kp = null;
                    }

                    if (i > total - 1)
                    {
                        state = TextRunStates.Exit;
                    }
                    else
                    {
                        startKeyStroke = keystrokes[i];
                        lastKeyStroke = keystrokes[i];
                        state = TextRunStates.Start;
                    }
                    break;

                // Resets the builders so the next run starts clean from event i.
                case TextRunStates.CreateShortcut:
                    AddShortcut(keyboardSettings, textruns, sc, startKeyStroke, lastKeyStroke);
                    modifier = Modifier.None;
                    sc = CreateShortcut();
                    kp = null;

                    if (i > total - 1)
                    {
                        state = TextRunStates.Exit;
                    }
                    else
                    {
                        startKeyStroke = keystrokes[i];
                        lastKeyStroke = keystrokes[i];
                        state = TextRunStates.Start;
                    }
                    break;

                default:
                    break;
            }
        }

        return textruns;
    }

    /// <summary>
    /// A Shift key event itself never counts, so it cannot open or extend a shortcut run. A key
    /// typed while Shift is held counts only if IsControl, IsModifier or HasModifiers reports it.
    /// </summary>
    private static bool HasOrIsModifier(IKeyStroke keystroke) => (keystroke.IsControl || keystroke.IsModifier || keystroke.HasModifiers) && !keystroke.IsShiftKey;

    private static Modifier GetModifier(IKeyStroke keystroke)
    {
        if (keystroke.IsShiftKey)
        {
            return Modifier.Shift;
        }

        if (keystroke.IsControlKey)
        {
            return Modifier.Ctrl;
        }

        if (keystroke.IsAltKey)
        {
            return Modifier.Alt;
        }

        return Modifier.None;
    }

    /// <summary>
    /// Returns false for None or any other value.
    /// </summary>
    private static bool ModifierPressed(IKeyStroke keystroke, Modifier m)
    {
        if (m == Modifier.Shift)
        {
            return keystroke.ShiftDown;
        }

        if (m == Modifier.Ctrl)
        {
            return keystroke.CtrlDown;
        }

        if (m == Modifier.Alt)
        {
            return keystroke.AltDown;
        }

        return false;
    }

    /// <summary>
    /// A null start falls back to the end event. Typing stores the trimmed text from ToString,
    /// while allKeys gets the untrimmed text, so a merged run keeps the line breaks that ended each
    /// piece.
    /// </summary>
    private static void AddTyping(TextRuns textruns, KeyReplay typing, IInputEvent? startKeyStroke, IInputEvent? endKeyStroke)
    {
        if (startKeyStroke is null)
        {
            startKeyStroke = endKeyStroke;
        }

        var ts = typing.AsShortcut();
        if (ts is not null)
        {
            ts.Index = startKeyStroke!.Index;
            ts.EventTime = startKeyStroke!.EventTime;
            ts.StartMarkerID = startKeyStroke!.MarkerID;
            ts.EndMarkerID = endKeyStroke!.MarkerID;
        }

        textruns.Add(new TextRun()
        {
            TextRunType = TextRunType.Typing,
            TypingAsShortcut = ts,
            Typing = typing.ToString(),
            Shortcut = typing.LastKeyPressShortcut,
            StartKeyStroke = startKeyStroke,
            EndKeyStroke = endKeyStroke
        });


        textruns.allKeys.Append(typing.ToFullString());
    }

    /// <summary>
    /// The shortcut is stamped with the run's index, time and markers before filtering. A shortcut
    /// matching the pause, stop or screenshot hotkey is not added, so those hotkeys never appear as
    /// runs.
    /// </summary>
    private static void AddShortcut(KeyboardShortcutSettings settings, TextRuns textruns, IShortcut? shortcut, IInputEvent? startKeyStroke, IInputEvent? endKeyStroke)
    {
        if (startKeyStroke is null)
        {
            startKeyStroke = endKeyStroke;
        }

        shortcut!.Index = startKeyStroke!.Index;
        shortcut.EventTime = startKeyStroke!.EventTime;
        shortcut.StartMarkerID = startKeyStroke!.MarkerID;
        shortcut.EndMarkerID = endKeyStroke!.MarkerID;

        if (!shortcut.Compare(settings.PauseHotkey, settings.PauseModifiers)
                    && !shortcut.Compare(settings.StopHotkey, settings.StopModifiers)
                    && !shortcut.Compare(settings.ScreenshotHotkey, settings.ScreenshotModifiers))
        {
            textruns.Add(new TextRun()
            {
                TextRunType = TextRunType.Shortcut,
                Shortcut = shortcut,
                StartKeyStroke = startKeyStroke,
                EndKeyStroke = endKeyStroke
            });
        }
    }

    /// <summary>
    /// The list is returned unchanged when alwaysUsesShortcuts is set or there is no typing.
    /// Otherwise a new list holds one typing run: its text comes from allKeys, it spans from the
    /// first typing run's start to the last one's end, and it takes the last shortcut run's
    /// Shortcut if there is one. Shortcut runs themselves are dropped, and the new list's allKeys
    /// is empty.
    /// </summary>
    public TextRuns Normalize(bool alwaysUsesShortcuts)
    {
        if (alwaysUsesShortcuts)
        {
            return this;
        }

        var typing = FindAll(run => run.TextRunType == TextRunType.Typing);
        if (typing.Count == 0)
        {
            return this;
        }

        TextRun? lastShortcut = FindLast(run => run.TextRunType == TextRunType.Shortcut);

        TextRun? firstTyping = typing.Find(run => run.TextRunType == TextRunType.Typing);
        TextRun? lastTyping = typing.FindLast(run => run.TextRunType == TextRunType.Typing);

        TextRun run = new()
        {
            TextRunType = TextRunType.Typing,
            Typing = allKeys.ToString(),
            StartKeyStroke = firstTyping!.StartKeyStroke,
            EndKeyStroke = lastTyping!.EndKeyStroke
        };

        if (lastShortcut is not null)
        {
            run.Shortcut = lastShortcut.Shortcut;
        }

        return new TextRuns()
        {
            run
        };
    }
}
