/*
 * Presents one option page as an ITab with a name, title, description and icon. The explicit ITab
 * members return the same values as the public properties. SaveState and LoadState forward to the
 * page, and Dispose disposes the page and the icon, so the tab owns both.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.UI.Options;

[ToolboxItem(false)]
public sealed class OptionTab : ITab, IDisposable
{
    public string Title { get; }
    public string Description { get; }
    public OptionBase UserControl { get; }
    public Image Icon { get; }
    public string Name { get; }
    UserControl ITab.UI => UserControl;
    Image ITab.Icon => Icon;
    string ITab.Name => Name;
    public InProductContentId? InProductContentId => Zaldaren.InProductContentId.Options;
    public OptionTab(string name, string description, string title, Image icon, OptionBase userControl)
    {
        Name = name;
        Description = description;
        Title = title;
        Icon = icon;
        UserControl = userControl;
    }
    void ITab.Activate()
    {
        //we don't peform an action when activated
    }

    public void Dispose()
    {
        // Both objects are disposed here, so callers must not use the page or the icon after the
        // tab is disposed.
        UserControl?.Dispose();
        Icon?.Dispose();
    }

    public void SaveState(XmlTextWriter writer)
    {
        UserControl?.SaveState(writer);
    }

    public void LoadState(string state)
    {
        UserControl?.LoadState(state);
    }
}
