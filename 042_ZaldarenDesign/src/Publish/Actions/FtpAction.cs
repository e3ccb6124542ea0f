using System.Collections.Generic;
using System.ComponentModel;
using Zaldaren.Wpf.Icons;

namespace Zaldaren.Design.Publish.Actions;

/// <summary>
/// Uploads the published files to an FTP server through the FTP dialog, which keeps the server
/// settings here.
/// </summary>
public class FtpAction : FilePublishAction
{
    [DefaultValue("")]
    public string Server { get; set; } = string.Empty;

    [DefaultValue(21)]
    public int Port { get; set; } = 21;

    [DefaultValue(false)]
    public bool Anonymous { get; set; }

    [DefaultValue("")]
    public string Email { get; set; } = string.Empty;

    [DefaultValue("")]
    public string Username { get; set; } = string.Empty;

    [DefaultValue("")]
    public string Password { get; set; } = string.Empty;

    [DefaultValue("")]
    public string Directory { get; set; } = string.Empty;

    public override IconType IconType => IconType.Ftp;

    public override void Execute(IList<string> files)
    {
        if (PublishFtp.Show(this, files))
        {
            NotifyExecuted();
        }
    }
}
