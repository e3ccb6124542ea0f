/*
 * Keeps one highlight window, plus the global mouse and keyboard hooks that dismiss it on a left
 * click or a non-modifier key press. A move may carry a follow-up action that runs when the
 * window's highlight animation completes. A later move, a dismissal or disposal cancels that
 * action first, and its cancel handler runs instead. A generation counter is bumped on each
 * dismissal, tab-switch preparation and disposal, so callers can tell that a continuation they
 * scheduled is stale. Hooks are installed with the first window and removed once no window
 * remains.
 */
using Zaldaren.Runtime.InteropServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using static Zaldaren.Runtime.InteropServices.user32;
using ElbeLia.AI.Chat.UI.View;
using Zaldaren.Win32;
using System;

namespace ElbeLia.AI.Chat.Tools.DocumentationAndHelp;

/// <summary>
/// Non-blocking ribbon highlight overlay shared across ShowMe tool invocations (owns <see cref="HighlightWindow"/>).
/// </summary>
internal sealed class ShowMeHighlightSession : IDisposable {
    private MouseHook? mouseHook;
    private WindowsHook? keyboardHook;
    private HighlightWindow? highlightWindow;
    /// <summary>
    /// At most one follow-up is pending at a time. It and its cancel handler are set together and
    /// cleared together, and whichever of completion or cancellation swaps the action to null first
    /// decides which one runs.
    /// </summary>
    private System.Action? pendingNextAction;
    private System.Action? pendingNextActionCancelledHandler;
    private int tabSwitchHighlightGeneration;
    private bool disposed;

    /// <summary>
    /// Bumps the generation and cancels any pending follow-up, then returns the new value. That
    /// value stays current until the next dismissal, preparation or disposal.
    /// </summary>
    internal int PrepareTabSwitchHighlight() {
        InvalidateTabSwitchContinuation();
        CancelPendingNextAction();
        return tabSwitchHighlightGeneration;
    }

    internal bool IsTabSwitchHighlightCurrent(int generation) {
        return generation == tabSwitchHighlightGeneration;
    }

    public void MoveHighlight(int x, int y, int height, int width, double duration = 0.5, System.Action? nextAction = null, System.Action? onNextActionCancelled = null) {
        // Cancelling first means a second move replaces the first move's follow-up: the old cancel
        // handler runs, then the new action becomes pending.
        CancelPendingNextAction();
        System.Action? highlightCompletion = null;
        if (nextAction != null) {
            System.Action capturedAction = nextAction;
            pendingNextAction = capturedAction;
            pendingNextActionCancelledHandler = onNextActionCancelled;
            highlightCompletion = () => {
                // The action runs only if this exact delegate is still pending. If it was
                // cancelled or replaced in the meantime, nothing runs.
                if (!TryCompletePendingNextAction(capturedAction)) {
                    return;
                }

                capturedAction();
            };
        }

        EnsureHighlightWindow();
        highlightWindow!.MoveHighlight(x, y, height, width, duration, highlightCompletion);
    }

    public void DismissActiveHighlight() {
        InvalidateTabSwitchContinuation();
        CancelPendingNextAction();
        if (highlightWindow == null) {
            UninstallDismissHooks();
            return;
        }

        var window = highlightWindow;
        // Clearing the field before the removal animation means a move made during the animation
        // opens a fresh window instead of reusing the closing one.
        highlightWindow = null;
        window.RemoveHighlight(() => {
            window.Close();
            // The hooks stay installed until the removal animation completes, and longer if a new
            // highlight window was opened meanwhile.
            if (highlightWindow == null) {
                UninstallDismissHooks();
            }
        });
    }

    public void Dispose() {
        if (disposed) {
            return;
        }

        disposed = true;
        InvalidateTabSwitchContinuation();
        CancelPendingNextAction();
        UninstallDismissHooks();
        highlightWindow?.Close();
        highlightWindow = null;
    }

    private void InvalidateTabSwitchContinuation() {
        Interlocked.Increment(ref tabSwitchHighlightGeneration);
    }

    private bool TryCompletePendingNextAction(System.Action expectedAction) {
        // CompareExchange compares by reference, so only the very delegate instance stored by
        // MoveHighlight matches.
        if (Interlocked.CompareExchange(ref pendingNextAction, null, expectedAction) != expectedAction) {
            return false;
        }

        pendingNextActionCancelledHandler = null;
        return true;
    }

    private void CancelPendingNextAction() {
        var pending = Interlocked.Exchange(ref pendingNextAction, null);
        if (pending == null) {
            return;
        }

        // Only the caller that swapped out the pending action reads and clears the handler, so
        // each cancel handler runs at most once.
        var onCancelled = pendingNextActionCancelledHandler;
        pendingNextActionCancelledHandler = null;
        onCancelled?.Invoke();
    }

    private void EnsureHighlightWindow() {
        if (highlightWindow != null) {
            return;
        }

        EnsureDismissHooksInstalled();
        highlightWindow = new HighlightWindow();
        highlightWindow.ShowHighlightAnchored();
    }

    private void EnsureDismissHooksInstalled() {
        if (mouseHook == null) {
            mouseHook = new MouseHook();
            mouseHook.MouseHookEvent += OnMouseHook;
            mouseHook.Install();
        }

        if (keyboardHook == null) {
            keyboardHook = new WindowsHook(HookType.WH_KEYBOARD_LL);
            keyboardHook.HookInvoked += OnKeyboardHook;
            keyboardHook.InstallGlobal();
        }
    }

    private void UninstallDismissHooks() {
        if (mouseHook != null) {
            mouseHook.MouseHookEvent -= OnMouseHook;
            mouseHook.Uninstall();
            mouseHook.Dispose();
            mouseHook = null;
        }

        if (keyboardHook != null) {
            keyboardHook.HookInvoked -= OnKeyboardHook;
            keyboardHook.Uninstall();
            keyboardHook = null;
        }
    }

    private void OnMouseHook(object? sender, MouseHookEventArgs e) {
        if ((int)e.m == NativeMethods.WM_LBUTTONDOWN) {
            DismissActiveHighlight();
        }
    }

    private void OnKeyboardHook(object? sender, HookEventArgs e) {
        // Key-ups, and keys pressed while no window is shown, are ignored.
        if (highlightWindow == null || (int)e.wParam.ToInt64() != NativeMethods.WM_KEYDOWN) {
            return;
        }

        var hookStruct = Marshal.PtrToStructure<KBDLLHOOKSTRUCT>(e.lParam);
        if (IsBareModifierKey((int)hookStruct.vkCode)) {
            return;
        }

        DismissActiveHighlight();
    }

    private static bool IsBareModifierKey(int vkCode) {
        // Win32 virtual-key codes for Shift, Ctrl and Alt, the left and right Windows keys, and
        // the left and right Shift, Ctrl and Alt keys. Pressing one of these alone leaves the
        // highlight up.
        return vkCode is >= 0x10 and <= 0x12
            or >= 0x5B and <= 0x5C
            or >= 0xA0 and <= 0xA5;
    }
}
