/*
 * Sends an email through the machine's default mail client, whose name is read from the registry.
 * Send checks its arguments, asks DefaultClient for the client name and, if asked, first packs all
 * attachments into one zip file in the temp folder, which is then kept in a shared temp file pool.
 * It tries Outlook Express or Microsoft Outlook by exact client name and falls back to mapi32 when
 * that attempt returns false or the client is any other. Failures are shown in an error message
 * box and reported as false.
 */
namespace Zaldaren.Web.Mail;

using Zaldaren.IO;
using Zaldaren.Resources.Properties;
using Resources = Zaldaren.Resources.Properties.Resources;
using Zaldaren.Runtime;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Runtime.Remoting;
using Zaldaren.Windows.Forms;
using Microsoft.Win32;
using System;
using System.IO;

public sealed class Email
{
    private static readonly TempFilePool pool = new();

    private Email()
    {
    }

    /// <summary>
    /// Returns true only when the registry gives a non-empty client name. If the name is empty and
    /// "PreFirstRun" is set, that text becomes the error message. Any exception, including a null
    /// default value meeting ToString, gives false.
    /// </summary>
    public static bool DefaultClient(out string clientName, out string errorMessage)
    {
        clientName = string.Empty;
        errorMessage = Resources.NoDefaultEmailClient;
        try
        {
            RegistryKey root = Registry.LocalMachine;
            using (RegistryKey key = root.OpenSubKey(@"SOFTWARE\Clients\Mail"))
            {
                if (key is not null)
                {
                    clientName = key.GetValue(string.Empty).ToString();
                    if (clientName.Length == 0 && key.GetValue("PreFirstRun") != null)
                    {
                        errorMessage = key.GetValue("PreFirstRun").ToString();
                    }
                }
            }
            root.Close();
        }
        catch
        {
            return false;
        }

        return clientName.Length > 0;
    }

    public static bool Send(string recipient, string subject, string body, string[] attachments, bool zipAttachments, string zipFileName, string relativePath)
    {
        if (subject == null)
        {
            throw new ArgumentNullException(nameof(subject));
        }

        if (body == null)
        {
            throw new ArgumentNullException(nameof(body));
        }

        if (attachments == null)
        {
            throw new ArgumentNullException(nameof(attachments));
        }

        if (zipFileName == null)
        {
            throw new ArgumentNullException(nameof(zipFileName));
        }

        if (relativePath == null)
        {
            throw new ArgumentNullException(nameof(relativePath));
        }

        if (!DefaultClient(out string clientName, out string errorMessage))
        {
            MessageBoxEx.ShowError(errorMessage);
            return false;
        }

        // Without zipping there is nothing that can fail here, so success starts true; with
        // zipping, only the zip result decides.
        bool suceess = !zipAttachments;
        if (zipAttachments)
        {
            if (zipFileName.Length == 0)
            {
                zipFileName = PathHelper.GetTempFileName(".zip");
            }
            else
            {
                zipFileName = Path.ChangeExtension(zipFileName, ".zip");
            }
            // Only the file name is kept, and it is placed in the temp path; e.g.
            // "C:\docs\report.txt" becomes "report.zip" there.
            zipFileName = Path.Combine(PathHelper.GetTempPath(), Path.GetFileName(zipFileName));
            // The name is passed by ref, so the zip step can change the final file name before it
            // is attached.
            suceess = Zip.ZipFiles(attachments, ref zipFileName, relativePath);
            // From here on, the zip replaces every original attachment.
            attachments = new string[] { zipFileName };

            // The zip is added to the pool even when zipping failed.
            pool.Add(zipFileName);
        }

        if (!suceess)
        {
            return false;
        }

        bool sendMail = false;

        if (clientName.Equals("Outlook Express", StringComparison.OrdinalIgnoreCase))
        {
            sendMail = OutlookExpress.SendMail(recipient, subject, body, attachments);
        }
        else if (clientName.Equals("Microsoft Outlook", StringComparison.OrdinalIgnoreCase))
        {
            sendMail = Outlook.SendMail(recipient, subject, body, attachments);
        }

        // mapi32 is the fallback for any client, and also for Outlook clients whose own send
        // returned false.
        if (!sendMail)
        {
            if (!mapi32.SendMail(recipient, clientName, subject, body, attachments, out errorMessage))
            {
                MessageBoxEx.ShowError(errorMessage);
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// The recipient is passed as null, which Send does not reject.
    /// </summary>
    public static bool Send(string subject, string body, string[] attachments, bool zipAttachments = false, string zipFileName = "", string relativePath = "")
    {
        return Send(null, subject, body, attachments, zipAttachments, zipFileName, relativePath);
    }
}
