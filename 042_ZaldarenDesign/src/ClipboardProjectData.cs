/*
 * Carries the project-level context of a clipboard copy so that pasted content can be reconciled
 * with the target project: the source project guid, the asset, master slide, variable and
 * extra-data parts, and two text behaviour flags. It is built either from a live project or from
 * XML, in which case ReadXElement replaces every part. On paste, Restore first brings assets and
 * variables into the target project and can refuse the paste. Update then rewrites the pasted
 * content through the provider so it points at the target's layouts, assets and variables and
 * matches the target's font scaling and autofit settings.
 */
namespace Zaldaren.Design;

using System;
using System.Windows.Forms;
using System.Xml.Linq;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;

[Serializable]
public sealed class ClipboardProjectData : IClipboardProjectData
{
    public const string LocalName = "clipboardProjectData";

    public Guid ProjectGuid { get; private set; }

    public ClipboardAssets Assets { get; private set; } = null!;

    public ClipboardMasterSlides MasterSlides { get; private set; } = null!;

    public ClipboardVariables Variables { get; private set; } = null!;

    public ClipboardExtraData ExtraData { get; private set; } = null!;

    public bool UseNewAutofitDefaults { get; set; }

    public bool UseNewFontScaling { get; set; }

    public ClipboardProjectData(IProject project, bool createNewVariables = false)
    {
        ProjectGuid = project.Guid;
        Assets = new ClipboardAssets(ProjectGuid);
        Variables = new ClipboardVariables(ProjectGuid, createNewVariables);
        MasterSlides = new ClipboardMasterSlides(ProjectGuid);
        ExtraData = new ClipboardExtraData(ProjectGuid);

        // The two flags record how the source project treated text, so Update can compare them
        // with the target project's own settings.
        UseNewAutofitDefaults = project.UseNewAutofitDefaults;
        UseNewFontScaling = project.UseNewFontScaling;
    }

    public ClipboardProjectData(XElement element, IXContext context) => ReadXElement(element, context);

    public void Dispose()
    {
        Assets.Dispose();
        MasterSlides.Dispose();
        Variables.Dispose();
        ExtraData.Dispose();
    }

    bool IClipboardProjectData.Restore(IDataObject dataObject, IProject project, PasteFormatting pasteFormatting) =>
        Restore(project, pasteFormatting);

    public bool Restore(IProject project, PasteFormatting pasteFormatting)
    {
        // Assets are restored first, even when the variable step then refuses. A false from
        // Variables.Restore abandons the paste, so master slides and extra data are not touched.
        Assets.Restore(project);
        if (!Variables.Restore(project))
        {
            return false;
        }

        // Master slides are restored only for SaveSlideDesign; for any other PasteFormatting value
        // they are skipped here.
        if (pasteFormatting == PasteFormatting.SaveSlideDesign)
        {
            MasterSlides.Restore(project, UseNewAutofitDefaults, UseNewFontScaling);
        }

        // This runs after Assets.Restore and passes Assets.UpdateAssets as a delegate for
        // ExtraData to use on its own data.
        ExtraData.Restore(project, Assets.UpdateAssets);
        return true;
    }

    public void Update(IClipboardProjectDataProvider projectDataProvider)
    {
        MasterSlides.UpdateLayouts(projectDataProvider);
        Assets.UpdateAssets(projectDataProvider);
        Variables.UpdateVariables(projectDataProvider);
        ExtraData.Update(projectDataProvider);

        // Text is rescaled only when the clipboard's font-scaling mode differs from the target's.
        // Both scales use the target's slide size, so the factor reflects only the mode change: if
        // the copied mode gives 1.0 and the target mode gives 0.8, text is scaled by 1.0 / 0.8 =
        // 1.25.
        if (projectDataProvider.Project.UseNewFontScaling != UseNewFontScaling)
        {
            var oldScale = Zaldaren.Windows.Forms.Spelling.FontScaler.DocumentScale(
                projectDataProvider.Project.Size,
                UseNewFontScaling);

            var newScale = Zaldaren.Windows.Forms.Spelling.FontScaler.DocumentScale(
                projectDataProvider.Project.Size,
                projectDataProvider.Project.UseNewFontScaling);

            if (Utility.FloatingPointHelper.NotEqual(oldScale, newScale))
            {
                projectDataProvider.ScaleText(oldScale / newScale);
            }
        }

        // Autofit is converted only on a mismatch. A new-style target with old-style clipboard
        // content upgrades, the reverse downgrades, and equal flags leave the content alone.
        if (projectDataProvider.Project.UseNewAutofitDefaults && !UseNewAutofitDefaults)
        {
            projectDataProvider.UpgradeAutofit();
        }
        else if (!projectDataProvider.Project.UseNewAutofitDefaults && UseNewAutofitDefaults)
        {
            projectDataProvider.DowngradeAutofit();
        }
    }

    private static class SerializationConstants
    {
        public const string ProjectGuid = "projectGuid";
        public const string UseNewAutofitDefaults = "useNewAutofitDefaults";
        public const string UseNewFontScaling = "useNewFontScaling";
    }

    /// <summary>
    /// The override name applies only to the outer element; the parts keep their default names,
    /// which ReadXElement looks for.
    /// </summary>
    public XElement CreateXElement(IXWriter writer, XName? name = null)
    {
        var element = new XElement(
            name ?? LocalName,
            new XAttribute(SerializationConstants.ProjectGuid, ProjectGuid),
            new XAttribute(SerializationConstants.UseNewAutofitDefaults, UseNewAutofitDefaults),
            new XAttribute(SerializationConstants.UseNewFontScaling, UseNewFontScaling));

        element.Add(Assets.CreateXElement(writer, null));
        element.Add(MasterSlides.CreateXElement(writer, null));
        element.Add(Variables.CreateXElement(writer, null));
        element.Add(ExtraData.CreateXElement(writer, null));
        return element;
    }

    public void ReadXElement(XElement element, IXContext context)
    {
        // The guid and both flags use casts to non-nullable types, so XML that lacks any of these
        // attributes throws instead of falling back to a default.
        ProjectGuid = (Guid)element.Attribute(SerializationConstants.ProjectGuid)!;
        UseNewAutofitDefaults = (bool)element.Attribute(SerializationConstants.UseNewAutofitDefaults)!;
        UseNewFontScaling = (bool)element.Attribute(SerializationConstants.UseNewFontScaling)!;

        Assets = new ClipboardAssets(element.Element("clipboardAssets")!, context);
        MasterSlides = new ClipboardMasterSlides(element.Element("clipboardMasterSlides")!, context);
        Variables = new ClipboardVariables(element.Element("clipboardVariables")!, context);
        ExtraData = new ClipboardExtraData(
            element.Element("clipboardExtraData")!,
            context);
    }
}
