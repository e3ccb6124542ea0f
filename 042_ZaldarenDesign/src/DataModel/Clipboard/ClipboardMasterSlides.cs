/*
 * Carries the master slides behind copied layouts, so that a paste into another project can reuse
 * an equal master or add a renamed copy. GetMasterSlides collects each distinct master of the
 * layouts that providers report, and SetClipboardData puts this object on a data object. Restore
 * checks each copied master against the target theme's masters by identity, version and layouts. A
 * match maps guids to the existing master and adds any missing text styles. Otherwise it adds a
 * clone with fresh guids, rescaled text and adjusted autofit. The guid pairs go into
 * layoutMatches, which UpdateLayouts later sends to a provider.
 */
using System;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Spelling;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.Design.TextStyles;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Timeline.Model;
using Zaldaren.Utility;

namespace Zaldaren.Design.DataModel.Clipboard
{
    [Serializable]
    public sealed class ClipboardMasterSlides : IDisposable, System.Runtime.Serialization.IDeserializationCallback
    {
        private Dictionary<IMasterSlide, string> masterSlides = new Dictionary<IMasterSlide, string>();

        /// <summary>
        /// Not serialized, so a deserialized copy starts with null and can run Restore once.
        /// </summary>
        [NonSerialized]
        private Dictionary<Guid, Guid> layoutMatches;

        /// <summary>
        /// False on the instance built from live providers, true on a deserialized copy, so only
        /// the copy disposes its masters.
        /// </summary>
        [NonSerialized]
        private bool disposeMasters;

        private readonly Guid projectGuid;

        public static readonly DataFormats.Format DataFormat = ClipboardEx.GetVersionSpecificDataFormat(typeof(ClipboardMasterSlides));

        public void SetClipboardData(IDataObject dataObject)
        {
            // With autoConvert false, the data is stored under this format only and is not offered
            // in converted formats.
            dataObject.SetData(DataFormat.Name, false, this);
        }
        
        public ClipboardMasterSlides(Guid projectGuid)
        {
            this.projectGuid = projectGuid;
            disposeMasters = false;
        }

        /// <summary>
        /// Disposes of the instance.
        /// </summary>
        public void Dispose()
        {
            if (disposeMasters)
            {
                masterSlides?.Keys.ForEach(m => m.Dispose());
                masterSlides?.Clear();
            }
        }

        public void GetMasterSlides(IProject project, IEnumerable<IClipboardProjectDataProvider> projectDataProviders)
        {
            if (projectDataProviders == null)
            {
                throw new ArgumentNullException(nameof(projectDataProviders));
            }
            foreach (IClipboardProjectDataProvider projectDataProvider in projectDataProviders)
            {
                project = projectDataProvider.Project ?? project;
                foreach (Guid guid in projectDataProvider.GetLayoutGuids(project))
                {
                    // Layouts are looked up only in the project's default theme; a guid with no
                    // layout there, or a layout without a master, is skipped.
                    var layout = project.DefaultTheme.GetLayout(guid);
                    var master = layout?.MasterSlide;
                    // A master shared by several copied layouts is stored once.
                    if (master != null && !masterSlides.ContainsKey(master))
                    {
                        masterSlides.Add(master, master.Guid.ToString());
                    }
                }
            }
        }

        public bool Restore(IProject project, bool useNewAutofitDefaults, bool useNewFontScaling)
        {
            // Returns false, meaning no autofit gap closing, when pasting into the source project,
            // after an earlier Restore, or with no masters.
            if (projectGuid.Equals(project.Guid) || layoutMatches != null || masterSlides == null)
            {
                return false;
            }
            var data = masterSlides;
            var masters = project.DefaultTheme.MasterSlides;

            Dictionary<Guid, Guid> matches = new Dictionary<Guid, Guid>();

            // Becomes true if any added master's autofit upgrade reports true; this is the
            // method's return value.
            bool closeGap = false;
            foreach(var kvp in data)
            {
                var master = kvp.Key;
                bool foundMatch = false;
                foreach(var currentMaster in masters.GetMasterSlides(master.Guid))
                {
                    if(currentMaster == null)
                    {
                        continue;
                    }
                    // Identity check: the candidate is a copy of this master, or it has the same
                    // guid and the same name.
                    if(!(currentMaster.CopyGuid == master.Guid || (currentMaster.Guid == master.Guid && currentMaster.Name == master.Name)))
                    {
                        continue;
                    }
                    // Version check: the candidate has the same version, or it was copied from
                    // this version.
                    if (!(currentMaster.VersionGuid == master.VersionGuid || (currentMaster.CopyVersionGuid == master.VersionGuid)))
                    {
                        continue;
                    }
                    if (!LayoutsExtensions.AreSame(currentMaster.Layouts, master.Layouts))
                    {
                        continue;
                    }

                    //We have a match
                    matches[master.Guid] = currentMaster.Guid;
                    // Internal guids are mapped as well as public guids, so references of either
                    // kind get redirected.
                    matches[master.InternalGuid] = currentMaster.InternalGuid;

                    // Layouts are paired by position, old to new, once the layouts check has
                    // accepted them.
                    for (int i = 0; i < master.Layouts.Count; i++)
                    {
                        var oldLayout = master.Layouts[i];
                        var newLayout = currentMaster.Layouts[i];
                        matches[oldLayout.Guid] = newLayout.Guid;
                        matches[oldLayout.InternalGuid] = newLayout.InternalGuid;
                        // An import Guid maps to the internal layout Guid here, as in the unmatched
                        // branch.
                        matches[oldLayout.ImportInternalGuid] = newLayout.InternalGuid;
                    }

                    // A null style list counts as empty; styles that the existing master lacks are
                    // appended to it.
                    var textStyles = master.TextStyles ?? Enumerable.Empty<ITextStyle>();
                    var missingTextStyles = TextStylesHelper.GetMissingTextStyles(textStyles, currentMaster.TextStyles).ToList();
                    if(missingTextStyles.Any())
                    {
                        currentMaster.TextStyles.AddRange(missingTextStyles);
                    }

                    foundMatch = true;
                    break;
                }

                if (!foundMatch)
                {
                    var newMaster = (IMasterSlide) master.Clone();

                    // Each layout of the clone gets a fresh guid and internal guid; the old import
                    // internal guid also maps to the new internal guid.
                    for (int i = 0; i < master.Layouts.Count; i++)
                    {
                        var oldLayout = master.Layouts[i];
                        var newLayout = newMaster.Layouts[i];
                        Guid newLayoutGuid = Guid.NewGuid();
                        Guid internalLayoutGuid = Guid.NewGuid();
                        matches[oldLayout.Guid] = newLayoutGuid;
                        matches[oldLayout.InternalGuid] = internalLayoutGuid;
                        matches[oldLayout.ImportInternalGuid] = internalLayoutGuid;
                        newLayout.Guid = newLayoutGuid;
                        newLayout.InternalGuid = internalLayoutGuid;
                        newLayout.CopyGuid = oldLayout.Guid;
                        newLayout.CopyVersionGuid = oldLayout.VersionGuid;
                        newLayout.SetVersion(oldLayout.VersionGuid);
                    }

                    //Assign a new guid
                    Guid newMasterGuid = Guid.NewGuid();
                    Guid internalMasterGuid = Guid.NewGuid();
                    matches[master.Guid] = newMasterGuid;
                    matches[master.InternalGuid] = internalMasterGuid;
                    matches[master.ImportInternalGuid] = internalMasterGuid;
                    newMaster.Guid = newMasterGuid;
                    newMaster.InternalGuid = internalMasterGuid;
                    // CopyGuid and CopyVersionGuid point back at the source master, which is what
                    // the identity and version checks above test when the same master is pasted
                    // again.
                    newMaster.CopyGuid = master.Guid;
                    newMaster.CopyVersionGuid = master.VersionGuid;
                    newMaster.SetVersion(master.VersionGuid);

                    //Updates the text size to match the project's font scaling.
                    if ((bool)(useNewFontScaling != project.UseNewFontScaling))
                    {
                        // Runs only when the copied scaling mode differs from the project's; for
                        // example, scales of 1.2 and 1.0 make text scale by 1.2.
                        var newScale = FontScaler.DocumentScale(newMaster.Size, useNewFontScaling);
                        var currentScale = FontScaler.DocumentScale(project.Size, project.UseNewFontScaling);
                        if (FloatingPointHelper.NotEqual(newScale, currentScale))
                        {
                            ((ISlide)newMaster).ScaleText(newScale / currentScale);
                        }
                    }

                    // Autofit is upgraded or downgraded only when the copied and project settings
                    // differ; equal settings leave it unchanged.
                    if (!useNewAutofitDefaults && project.UseNewAutofitDefaults)
                    {
                        closeGap |= ((ISlide)newMaster).UpgradeAutofit();
                    }
                    else if (useNewAutofitDefaults && !project.UseNewAutofitDefaults)
                    {
                        ((ISlide)newMaster).DowngradeAutofit();
                    }

                    ((System.Collections.IList)masters).Add(newMaster);
                }
            }
            // Stored even when empty, so that a later Restore call returns early.
            layoutMatches = matches;
            return closeGap;
        }

        public void UpdateLayouts(IClipboardProjectDataProvider projectDataProvider)
        {
            if (layoutMatches != null && layoutMatches.Count > 0)
            {
                foreach (KeyValuePair<Guid, Guid> keyValuePair in layoutMatches)
                {
                    // Each old guid is sent with its replacement, covering master, layout,
                    // internal and import guids.
                    projectDataProvider.UpdateGuids(new GuidChangedEventArgs(keyValuePair.Key, keyValuePair.Value));
                }
            }
        }

        public void OnDeserialization(object sender)
        {
            // Runs after binary deserialization completes, making this copy dispose its masters.
            disposeMasters = true;
        }
    }
}
