/*
 * Code-behind for the avatar error dialog; ShowDialog shows it centered on a parent window handle,
 * treating a null result as false.
 */
using Zaldaren.Wpf.View;

using System.Windows;
using System;


namespace ElbeLia.Ai.Avatars.View;

/// <summary>
/// Interaction logic for AiAvatarErrorDialog.xaml
/// </summary>
internal partial class AiAvatarErrorDialog : DialogWindow
{
    public AiAvatarErrorDialog() {
        this.InitializeComponent();
    }

    public static bool ShowDialog(IntPtr parentWindow) => new AiAvatarErrorDialog().ShowCenteredDialog(parentWindow) ?? false;
}
