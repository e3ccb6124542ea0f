using System;
using System.Drawing;
using Zaldaren.Windows.Forms.Publishing;

namespace Zaldaren.Design.Publish.Actions;

/// <summary>
/// Something the publish dialog offers to do with what was published (e-mail, upload, zip, open the
/// folder, copy the link): its icon and name, and the Executed notice once it has been done.
/// </summary>
public class PublishAction : IPublishAction, IDisposable
{
    public Image Icon { get; set; }

    public string Name { get; set; }

    public bool Visible { get; set; } = true;

    public event EventHandler Executed;

    protected void NotifyExecuted() => Executed?.Invoke(this, EventArgs.Empty);

    /// <summary>
    /// The publish targets dispose their actions with the dialog: the icon made for the action goes
    /// with it.
    /// </summary>
    public void Dispose()
    {
        Icon?.Dispose();
        Icon = null;
    }
}
