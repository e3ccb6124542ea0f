using System;
using System.Reflection;
using System.Windows.Forms;
using static Zaldaren.Instances;

namespace Zaldaren.Windows.Forms;

public static class VCPlusPlus2015Runtime
{
    public static void EnsureInstalled()
    {
        try
        {
            // Loading the assembly that holds the text platform (Zaldaren.Text.Platform, built into
            // the Zaldaren library) checks that the install is complete. Only a missing file is
            // handled here; other load errors propagate.
            Assembly.Load(new AssemblyName("Zaldaren"));
        }
        catch (System.IO.FileNotFoundException e)
        {
            // The report is sent without waiting, and the splash is hidden so it does not cover
            // the error box.
            ErrorReporter.SendSilentlyAsync(e).Forget();
            Splash.Hide(1000);
            using LinkMessageBox failMessageBox = new(string.Format(
                                                          Properties.Resources.ProductNotInstalled,
                                                          Zaldaren.Instances.ProductInformation.AboutCommandProductName,
                                                          InProductContent.GetUrl(InProductContentId.NewTouch5ThroghTouch7)),
                                                      Properties.Resources.InstallIncomplete,
                                                      MessageBoxButtons.OK,
                                                      MessageBoxIcon.Error);
            // Centred and topmost because the box has no owner window.
            failMessageBox.StartPosition = FormStartPosition.CenterScreen;
            failMessageBox.TopMost = true;
            LinkMessageBox.PlaySound(MessageBoxIcon.Error);
            failMessageBox.ShowDialog();
            // The process ends once the box is dismissed, so nothing after this call runs.
            Environment.Exit(1);
        }
    }
}
