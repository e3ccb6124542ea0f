using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Zaldaren.Audio.Presenter;

/// <summary>
/// The audio editor window's place as the presentation program keeps it: its window state, read
/// from the program's settings key (HKCU\Software\Zaldaren\&lt;key&gt;\AudioEditor, value
/// WindowState); Normal when none is stored.
/// </summary>
public static class AudioEditorLocation
{
    public static FormWindowState GetWindowState(string key)
    {
        try
        {
            using RegistryKey settings = Registry.CurrentUser.OpenSubKey(@"Software\Zaldaren\" + key + @"\AudioEditor");
            return settings?.GetValue("WindowState") is string value && Enum.TryParse(value, out FormWindowState state)
                ? state
                : FormWindowState.Normal;
        }
        catch (Exception)
        {
            return FormWindowState.Normal;
        }
    }
}
