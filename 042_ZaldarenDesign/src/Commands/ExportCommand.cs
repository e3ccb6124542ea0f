/*
 * Ribbon entry for exporting, with its caption, tooltip title and 32x32 icon loaded by key from
 * resources. Updating always leaves it visible and enabled.
 */
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;

using Zaldaren.Model;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands;

public sealed class ExportCommand : BaseCommand
{
    public override string Text
    {
        get { return GetResource(ResourceKeys.CommandText); }
    }

    public override string? ToolTipTitle
    {
        get { return GetResource(ResourceKeys.CommandText); }
    }

    internal ExportCommand()
    {
        Image = (Image)Resources.Properties.Resources.ResourceManager.GetObject(ResourceKeys.MenuIcon);
    }

    protected override void OnExecute(params object?[]?values)
    {
    }

    protected override void OnUpdate()
    {
        Enabled = true;
        Visible = true;
    }

    /// <summary>
    /// A key missing from the resources yields an empty string rather than null.
    /// </summary>
    private static string GetResource(string key)
    {
        return Design.Properties.Resources.ResourceManager.GetString(key) ?? string.Empty;
    }

    private static class ResourceKeys
    {
        public const string CommandText = "RibbonExportMenuCommandText";
        public const string MenuIcon = "ExportMenuItem32x32";
    }
}
