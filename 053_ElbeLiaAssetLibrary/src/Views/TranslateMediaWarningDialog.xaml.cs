/*
 * Modal warning dialog that shows its text as markdown. The static helper builds the dialog, shows
 * it centred on a native parent window handle and returns the result.
 */
using Zaldaren.Wpf.View;
using System;
using System.Diagnostics.CodeAnalysis;

namespace ElbeLia.AssetLibrary.Views
{
    [SuppressMessage("Major Code Smell", "S4200:Native methods should be wrapped", Justification = "<Pending>")]
    [ExcludeFromCodeCoverage]
    internal partial class TranslateMediaWarningDialog : DialogWindow
    {
        public TranslateMediaWarningDialog()
        {
            InitializeComponent();
        }

        public static bool ShowTranslateMediaWarningDialog(IntPtr parentWindow, string warningTitle, string warningText)
        {
            var dialog = new TranslateMediaWarningDialog
            {
                Title = warningTitle,
                WarningText = { Markdown = warningText }
            };

            // A null dialog result counts as false, so this returns true only on an explicit true.
            return dialog.ShowCenteredDialog(parentWindow) ?? false;
        }
    }
}
