/*
 * Turns key-down messages anywhere in the application into command calls. The constructor indexes
 * the commands by Shortcut and ShortcutAlias into two hashtables and registers itself as a message
 * filter at once. PreFilterMessage builds the pressed key combination and checks that the active
 * form is in scope. It lets text boxes keep Ctrl keys unless they opt out through
 * IPreFilterShortcut, then runs the first enabled command for that key. The filter stays
 * registered until Listening is set to false or the object is disposed.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Windows.Forms;

public class CommandShortcutListener : IMessageFilter, System.IDisposable
{
    /// <summary>
    /// Each value is a single ICommand, or a List&lt;ICommand&gt; once two or more commands share
    /// the same key.
    /// </summary>
    private readonly Hashtable shortcuts;
    private readonly Hashtable shortcutAliases;
    private bool disposed;
    private bool listening;
    private Form ownerform;

    public CommandShortcutListener(ICommand[] commands) : this(commands, null)
    {
    }

    public bool Listening
    {
        get => listening;
        set
        {
            // Registration changes only on a real state change, so setting true twice never adds
            // the filter twice.
            if (value && !listening)
            {
                Application.AddMessageFilter(this);
            }
            else if (!value && listening)
            {
                Application.RemoveMessageFilter(this);
            }

            listening = value;
        }
    }

    public Form OwnerForm
    {
        // Falls back to ZaldarenApplication.MainForm and caches it once it is non-null; while
        // MainForm is null it is looked up again on each read.
        get => ownerform ?? (ownerform = ZaldarenApplication.MainForm);
        set => ownerform = value;
    }

    public CommandShortcutListener(ICommand[] commands, Form ownerForm)
    {
        ownerform = ownerForm;
        shortcuts = new Hashtable();
        shortcutAliases = new Hashtable();

        foreach (ICommand command in commands)
        {
            if (command.Shortcut != System.Windows.Forms.Shortcut.None)
            {
                AddCommandToDictionary(shortcuts, (int)command.Shortcut, command);
            }

            if (command.ShortcutAlias != System.Windows.Forms.Shortcut.None)
            {
                AddCommandToDictionary(shortcutAliases, (int)command.ShortcutAlias, command);
            }
        }

        // Listening starts inside the constructor, so Application holds a reference to this object
        // from then on.
        Listening = true;
    }

    #region IDisposable Members

    public void Dispose()
    {
        Dispose(true);
        System.GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (!disposed)
        {
            if (disposing)
            {
                // Only the Dispose() path unregisters the filter; the finalizer path does not
                // touch Application.
                Listening = false;
            }

            shortcuts.Clear();
        }

        disposed = true;
    }

    ~CommandShortcutListener()
    {
        Dispose(false);
    }

    #endregion

    #region IMessageFilter Members

    public bool PreFilterMessage(ref Message m)
    {
        if ((m.Msg == (int)Messages.WM_KEYDOWN) || (m.Msg == (int)Messages.WM_SYSKEYDOWN))
        {
            // WParam holds the virtual key code, and ORing in the modifiers gives the same value
            // as a Shortcut member, for example Keys.Control | Keys.S for Ctrl+S.
            Keys keyData = (Keys)m.WParam.ToInt64() | Control.ModifierKeys;

            if (IsShortcutWithinScope(keyData))
            {
                if (shortcuts.Contains((int)keyData) ||
                    shortcutAliases.Contains((int)keyData))
                {
                    Control control = Control.FromChildHandle(m.HWnd);

                    // With Ctrl held in a TextBoxBase, the message is left to the text box, unless
                    // the box implements IPreFilterShortcut and its IsHandled returns false. Only
                    // in that case does the command run.
                    if (control != null && ((keyData & Keys.Control) == Keys.Control) &&
                        control is TextBoxBase)
                    {
                        if (!(control is IPreFilterShortcut shortcutPreFilter) ||
                            shortcutPreFilter.IsHandled((Shortcut)keyData))
                        {
                            return false;
                        }
                    }

                    // Returning true here removes the message, so the focused control never sees a
                    // key that a command handled.
                    return ShortcutActivated(keyData);
                }
            }
        }

        return false;
    }

    #endregion

    /// <summary>
    /// The primary table wins: if a key is in both tables, its aliases are ignored. Callers check
    /// that the key is present first, as ShortcutActivated does.
    /// </summary>
    public ICommand[] GetCommands(Keys keys)
    {
        var k = (int)keys;

        if (shortcuts.Contains(k))
        {
            if (shortcuts[k] is ICommand)
            {
                return new[] { (ICommand)shortcuts[k] };
            }

            return (shortcuts[k] as List<ICommand>).ToArray();
        }

        if (shortcutAliases[k] is ICommand)
        {
            return new[] { (ICommand)shortcutAliases[k] };
        }

        return (shortcutAliases[k] as List<ICommand>).ToArray();
    }

    public bool ShortcutActivated(Keys keys)
    {
        var k = (int)keys;
        if (shortcuts.Contains(k) || shortcutAliases.Contains(k))
        {
            foreach (ICommand command in GetCommands(keys))
            {
                // Each command is refreshed before its enabled check. The first enabled one is
                // called and its result returned, and later commands for the same key are not
                // tried.
                command.Update(null);

                if (command.GetEnabled(this))
                {
                    return command.Call(this);
                }
            }
        }

        return false;
    }

    protected virtual bool IsShortcutWithinScope(Keys keys)
    {
        Form activeForm = Form.ActiveForm;
        // In scope when the active form is the owner. Otherwise it is in scope only when the
        // active form's own owner window is enabled, which is not the case while that owner is
        // disabled behind a modal dialog.
        bool shortcutsEnabled = activeForm == OwnerForm;

        if (activeForm == null)
        {
            return false;
        }

        if (shortcutsEnabled)
        {
            return true;
        }

        return OwnerFormIsEnabled(activeForm);
    }

    private bool OwnerFormIsEnabled(Form activeForm)
    {
        if (activeForm.Owner == null)
        {
            return false;
        }

        // Reads the owner's window style bits; WS_DISABLED set means the owner is disabled.
        nint style = user32.GetWindowLongPtr(activeForm.Owner.Handle, -16 /* GWL_STYLE*/);
        const long WS_DISABLED = 0x08000000;
        return ((long)style & WS_DISABLED) == 0;
    }

    /// <summary>
    /// The first command for a key is stored directly, and a second one turns the entry into a list
    /// holding both, so a lookup has to handle both shapes.
    /// </summary>
    private void AddCommandToDictionary(Hashtable dictionary, int key, ICommand command)
    {
        if (dictionary.Contains(key))
        {
            if (!(dictionary[key] is List<ICommand> commands))
            {
                commands = new List<ICommand> { (ICommand)dictionary[key] };
                dictionary[key] = commands;
            }

            commands.Add(command);
        }
        else
        {
            dictionary.Add(key, command);
        }
    }
}
