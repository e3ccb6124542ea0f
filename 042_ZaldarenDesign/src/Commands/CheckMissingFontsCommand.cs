/*
 * Finds fonts a font source uses that the system lacks and offers to replace them. The single
 * argument must be an IFontSource or an IFontSourceProvider. Missing names are sorted and shown by
 * a dialog presenter on the main form's thread. Only if replacement is requested is the
 * replace-dialog launcher shown, using the window handle and stage captured there.
 */
namespace Zaldaren.Design.Commands;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Configuration;
using Zaldaren.Design.Internal;
using Zaldaren.Design.UI;
using Zaldaren.Drawing.Text;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Autofac;

[Command(CommandName)]
public class CheckMissingFontsCommand : UICommandBase
{
    public const string CommandName = "CheckMissingFonts";

    public override string Text => string.Empty;

    public override string ToolTipTitle => string.Empty;

    protected override void OnExecute(params object[] values)
    {
        // Any other argument count returns without work, so the IProject lookup below finds one
        // only if that same argument is also an IProject; otherwise ProjectProvider.Current is
        // used.
        if (values.Length != 1)
        {
            return;
        }

        IFontSource? fontSource = values.OfType<IFontSource>().FirstOrDefault();
        if (fontSource is null)
        {
            if (values.OfType<IFontSourceProvider>().FirstOrDefault() is { } fontSourceProvider)
            {
                fontSource = fontSourceProvider.FontSource;
            }
            else
            {
                return;
            }
        }

        IProject project = values.OfType<IProject>().FirstOrDefault() ?? ProjectProvider.Current!;

        List<string> missingFonts = new SystemFontService(new Fonts(), new DirectWriteFontFontFaceTranslator())
            .GetMissingFonts(fontSource)
            .OrderBy(f => f)
            .ToList();

        if (missingFonts.Any())
        {
            bool replaceFontsRequested = false;
            IntPtr parentWindowHandle = IntPtr.Zero;
            ILayeredImage? stage = null;

            // Invoke runs the dialog synchronously on the UI thread; the flag, handle and stage
            // are written inside and read after Invoke returns.
            Command.MainForm!.Invoke((MethodInvoker)(() =>
            {
                var presenter = ContainerFactoryBase.Container.Resolve<IMissingFontsDialogPresenter>();
                replaceFontsRequested = presenter.Show(missingFonts);
                if (replaceFontsRequested)
                {
                    parentWindowHandle = Command.MainForm.Handle;
                    stage = Command.MainForm.Stage!;
                }
            }));

            // The launcher is resolved and shown outside the Invoke, on the calling thread.
            if (replaceFontsRequested)
            {
                var launcher = ContainerFactoryBase.Container.Resolve<IMissingFontsFontReplaceDialogLauncher>();
                launcher.Show(fontSource, project, stage!, parentWindowHandle);
            }
        }
    }

    protected override void OnUpdate()
    {
    }
}
