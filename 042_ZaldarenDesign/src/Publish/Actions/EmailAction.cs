/*
 * Describes an email publish action whose subject and body both default to empty strings, and
 * which reports the email icon type.
 */
using Zaldaren.Wpf.Icons;
using System.ComponentModel;
using System.Collections.Generic;

namespace Zaldaren.Design.Publish.Actions;

public class EmailAction : FilePublishAction
{
    [DefaultValue("")]
    public string Subject { get; set; } = string.Empty;

    [DefaultValue("")]
    public string Body { get; set; } = string.Empty;

    public override IconType IconType => IconType.Email;

    public override void Execute(IList<string> files)
    {
    }
}
