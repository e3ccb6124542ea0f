/*
 * Bundles the project-level data that travels with copied content: assets, variables, master
 * slides and extra data, each tied to the source project's Guid, plus the source's autofit and
 * font-scaling flags. The constructor creates every part, and the owning clipboard object fills
 * them. On paste, Restore runs first and brings assets and variables into the target project.
 * Update then runs for each pasted provider to remap references and adjust text. MasterSlides is
 * not serialized with the rest, so after deserialization it stays null until Restore reads it back
 * from its own clipboard format.
 */
using System;
using System.Xml.Linq;
using Zaldaren.Design.Properties;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Utility;
using Zaldaren.Windows.Forms.Spelling;

namespace Zaldaren.Design.DataModel.Clipboard
{
    [Serializable]
    public sealed class ClipboardProjectData : IClipboardProjectData
    {
        /// <summary>
        /// Not serialized with this object. SetClipboardData stores it on the data object
        /// separately and Restore reads it back, so every use here goes through a null check.
        /// </summary>
        [NonSerialized]
        public ClipboardMasterSlides MasterSlides;

        public ClipboardProjectData(IProject project, bool createNewVariables = false)
        {
            ProjectGuid = project.Guid;
            Assets = new ClipboardAssets(ProjectGuid);
            Variables = new ClipboardVariables(ProjectGuid, createNewVariables);
            MasterSlides = new ClipboardMasterSlides(ProjectGuid);
            ExtraData = new ClipboardExtraData(ProjectGuid);
            UseNewAutofitDefaults = project.UseNewAutofitDefaults;
            UseNewFontScaling = project.UseNewFontScaling;
        }

        public Guid ProjectGuid { get; }

        public ClipboardAssets Assets { get; }

        public ClipboardVariables Variables { get; }

        public ClipboardExtraData ExtraData { get; }

        public bool UseNewAutofitDefaults { get; set; }

        public bool UseNewFontScaling { get; set; }    

        /// <summary>
        /// Puts the master slides on the data object under their own format. Nothing is added when
        /// MasterSlides is null.
        /// </summary>
        public void SetClipboardData(System.Windows.Forms.IDataObject dataObject)
        {
            MasterSlides?.SetClipboardData(dataObject);
        }

        public void Dispose()
        {
            Assets.Dispose();
            MasterSlides?.Dispose();
            Variables.Dispose();
            ExtraData.Dispose();
        }

        /// <summary>
        /// Returns false only when variable reconciliation is declined. Assets are restored before
        /// that check, so they have already been brought in even when the result is false.
        /// </summary>
        public bool Restore(System.Windows.Forms.IDataObject data, IProject project, PasteFormatting pasteFormatting)
        {
            // Master slides are read back only when reformatting or pasting into a different
            // project. Otherwise the field keeps its current value, which is null after
            // deserialization.
            if ((pasteFormatting == PasteFormatting.ReformatToAppTheme) ||
                !ProjectGuid.Equals(project.Guid))
            {
                MasterSlides = data.TryGetTypedData<ClipboardMasterSlides>(ClipboardMasterSlides.DataFormat.Name);
            }

            Assets.Restore(project);
            if (!Variables.Restore(project))
            {
                return false;
            }

            if (pasteFormatting == PasteFormatting.ReformatToAppTheme)
            {
                MasterSlides?.Restore(project, UseNewAutofitDefaults, UseNewFontScaling);
            }

            // Extra data gets Assets.UpdateAssets as a callback, so it can remap asset references
            // with the same asset mapping.
            ExtraData.Restore(project, Assets.UpdateAssets);
            return true;
        }

        /// <summary>
        /// Applies the mappings built by Restore to one pasted provider, so Restore must run first.
        /// Layouts, assets and variables are remapped before text scaling and autofit changes.
        /// </summary>
        public void Update(IClipboardProjectDataProvider projectDataProvider)
        {
            MasterSlides?.UpdateLayouts(projectDataProvider);
            Assets.UpdateAssets(projectDataProvider);
            Variables.UpdateVariables(projectDataProvider);
            ExtraData.Update(projectDataProvider);

            // Text is rescaled only when the source and target font-scaling flags differ. For
            // example, if the stored flag gives a scale of 2 and the target's flag gives 1,
            // ScaleText receives 2. Scales within 1e-5 of each other are treated as equal, so
            // nothing is scaled.
            if (projectDataProvider.Project.UseNewFontScaling != UseNewFontScaling)
            {
                var origScale = FontScaler.DocumentScale(projectDataProvider.Project.Size, UseNewFontScaling);
                var newScale = FontScaler.DocumentScale(projectDataProvider.Project.Size, projectDataProvider.Project.UseNewFontScaling);
                if (FloatingPointHelper.NotEqual(origScale, newScale, 1e-5))
                {
                    projectDataProvider.ScaleText(origScale / newScale);
                }
            }

            // Autofit is upgraded or downgraded only when the flags differ. Equal flags leave the
            // provider unchanged.
            if (projectDataProvider.Project.UseNewAutofitDefaults && !UseNewAutofitDefaults)
            {
                projectDataProvider.UpgradeAutofit();
            }
            else if (!projectDataProvider.Project.UseNewAutofitDefaults && UseNewAutofitDefaults)
            {
                projectDataProvider.DowngradeAutofit();
            }
        }

        /// <summary>
        /// XML round-tripping is not supported for this type, and both methods throw.
        /// </summary>
        public XElement CreateXElement(IXWriter writer, XName name = null)
        {
            throw new NotSupportedException();
        }

        public void ReadXElement(XElement element, IXContext context)
        {
            throw new NotSupportedException();
        }
    }
}
