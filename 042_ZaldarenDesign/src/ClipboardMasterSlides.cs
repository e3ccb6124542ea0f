/*
 * Carries master slides copied from one project and merges them into the project they are pasted
 * into. GetMasterSlides collects the masters behind the layout GUIDs that clipboard data providers
 * report, and CreateXElement and ReadXElement write them to XML and read them back. Restore
 * matches each carried master against the target project's default theme, reusing a matching
 * master or adding a clone with fresh GUIDs, and records old-to-new GUID pairs in layoutMatches.
 * UpdateLayouts passes those pairs to a provider, so it must run after Restore; before that it
 * sends nothing.
 */
using Zaldaren.Collections;
using Zaldaren.Design.Document;
using Zaldaren.Design.TextStyles;
using Zaldaren.Model;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Utility;
using Zaldaren.Windows.Forms.Spelling;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace Zaldaren.Design
{
    [Serializable]
    public sealed class ClipboardMasterSlides : IDisposable, IDeserializationCallback, IXSerializable, IXElementCreator
    {
        public const string LocalName = "clipboardMasterSlides";

        /// <summary>
        /// Stays null until Restore completes; once set, it also makes any later Restore call
        /// return false without doing anything.
        /// </summary>
        private Dictionary<Guid, Guid>? layoutMatches;
        /// <summary>
        /// Maps each carried master to its GUID text, which is written as an attribute and read
        /// back with the master.
        /// </summary>
        private Dictionary<IMasterSlide, string> MasterSlides { get; } = [];

        /// <summary>
        /// Only OnDeserialization sets this to true, so masters gathered from a live project by
        /// GetMasterSlides are never disposed here.
        /// </summary>
        private bool disposeMasters;
        /// <summary>
        /// GUID of the source project; Restore does nothing when pasting back into this same
        /// project.
        /// </summary>
        private readonly Guid projectGuid;

        public ClipboardMasterSlides(Guid projectGuid)
        {
            this.projectGuid = projectGuid;
            disposeMasters = false;
        }

        public ClipboardMasterSlides(XElement element, IXContext context)
        {
            ReadXElement(element, context);
        }

        public void Dispose()
        {
            // Disposes and clears masters only when this instance was built by deserialization;
            // otherwise the keys still belong to the source project's theme.
            if (disposeMasters)
            {
                foreach (var m in MasterSlides.Keys)
                {
                    m.Dispose();
                }
                MasterSlides.Clear();
            }
        }

        public void GetMasterSlides(IProject project, IEnumerable<IClipboardProjectDataProvider> projectDataProviders)
        {
            if (projectDataProviders is null)
                throw new ArgumentNullException(nameof(projectDataProviders));

            foreach (var p in projectDataProviders)
            {
                // A provider with no Project falls back to whatever project the previous provider
                // used, not necessarily the argument.
                project = p.Project ?? project;
                foreach (var guid in p.GetLayoutGuids(project))
                {
                    var master = project.DefaultTheme.GetLayout(guid)?.MasterSlide;
                    // Several layouts can share one master, and a GUID with no layout yields null,
                    // so each master is stored once and missing ones are skipped.
                    if (master is not null && !MasterSlides.ContainsKey(master))
                    {
                        MasterSlides.Add(master, master.Guid.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when an autofit upgrade reports animations nested too deeply;
        /// same-project or repeated calls return false.
        /// </summary>
        public bool Restore(IProject project, bool useNewAutofitDefaults, bool useNewFontScaling)
        {
            if (projectGuid.Equals(project.Guid) || this.layoutMatches is not null)
            {
                return false;
            }
            var masterSlides = MasterSlides;
            var restoredSlides = project.DefaultTheme.MasterSlides;
            var layoutMatches = new Dictionary<Guid, Guid>();
            bool hasTooDeepAnimations = false;

            foreach (var kvp in masterSlides)
            {
                var master = kvp.Key;
                bool addSlide = false;
                foreach (var restoredSlide in restoredSlides.GetMasterSlides(master.Guid))
                {
                    // A candidate matches if it is a copy of this master or the same master with
                    // the same name, its version matches directly or through its copy version, and
                    // its layouts are the same.
                    if (restoredSlide is not null
                        && (restoredSlide.CopyGuid == master.Guid || restoredSlide.Guid == master.Guid && restoredSlide.Name == master.Name)
                        && (restoredSlide.VersionGuid == master.VersionGuid || restoredSlide.CopyVersionGuid == master.VersionGuid)
                        && restoredSlide.Layouts.AreSame(master.Layouts))
                    {
                        layoutMatches[master.Guid] = restoredSlide.Guid;
                        layoutMatches[master.InternalGuid] = restoredSlide.InternalGuid;
                        var masterLayouts = master.Layouts.AsReadOnly();
                        var restoredLayouts = restoredSlide.Layouts.AsReadOnly();
                        // Pairs layouts by index, so the carried and restored layout lists are
                        // assumed to line up once AreSame has accepted them.
                        for (int i = 0; i < masterLayouts.Count; i++)
                        {
                            var masterLayout = masterLayouts[i];
                            var restoredLayout = restoredLayouts[i];
                            layoutMatches[masterLayout.Guid] = restoredLayout.Guid;
                            layoutMatches[masterLayout.InternalGuid] = restoredLayout.InternalGuid;
                            // ImportInternalGuid maps to the restored layout's InternalGuid, as
                            // in the branch that adds a copy, which maps it to the new
                            // InternalGuid.
                            layoutMatches[masterLayout.ImportInternalGuid] = restoredLayout.InternalGuid;
                        }

                        // Text styles the carried master has but the matched master lacks are
                        // appended, so pasted content can still resolve them.
                        List<ITextStyle> textStyles = TextStylesHelper.GetMissingTextStyles(master.TextStyles ?? Enumerable.Empty<ITextStyle>(), restoredSlide.TextStyles).ToList();
                        if (textStyles.Any())
                        {
                            restoredSlide.TextStyles.AddRange(textStyles);
                        }

                        // Here the flag means a match was found, so the copy branch below is
                        // skipped for this master.
                        addSlide = true;
                        break;
                    }
                }
                if (!addSlide)
                {
                    // No match, so a clone is added with fresh GUIDs; CopyGuid and CopyVersionGuid
                    // record the source, so pasting the same master again matches this clone
                    // through the CopyGuid test above.
                    var restoredMaster = (IMasterSlide)master.Clone();

                    var masterLayouts = master.Layouts.AsReadOnly();
                    var restoredLayouts = restoredMaster.Layouts.AsReadOnly();
                    for (int i = 0; i < masterLayouts.Count; i++)
                    {
                        var masterLayout = masterLayouts[i];
                        var restoredLayout = restoredLayouts[i];

                        var guid = Guid.NewGuid();
                        var internalGuid = Guid.NewGuid();
                        layoutMatches[masterLayout.Guid] = guid;
                        layoutMatches[masterLayout.InternalGuid] = internalGuid;
                        // Both the internal and the import-internal GUID of the source layout map
                        // to the same new internal GUID.
                        layoutMatches[masterLayout.ImportInternalGuid] = internalGuid;

                        restoredLayout.Guid = guid;
                        restoredLayout.InternalGuid = internalGuid;
                        restoredLayout.CopyGuid = masterLayout.Guid;
                        restoredLayout.CopyVersionGuid = masterLayout.VersionGuid;
                        restoredLayout.SetVersion(masterLayout.VersionGuid);
                    }

                    var guid1 = Guid.NewGuid();
                    var internalGuid1 = Guid.NewGuid();
                    layoutMatches[master.Guid] = guid1;
                    layoutMatches[master.InternalGuid] = internalGuid1;
                    layoutMatches[master.ImportInternalGuid] = internalGuid1;

                    restoredMaster.Guid = guid1;
                    restoredMaster.InternalGuid = internalGuid1;
                    restoredMaster.CopyGuid = master.Guid;
                    restoredMaster.CopyVersionGuid = master.VersionGuid;
                    restoredMaster.SetVersion(master.VersionGuid);

                    // Scaling only applies when the two projects use different font-scaling modes;
                    // for example a source scale of 1.5 against a target scale of 1.0 scales text
                    // by 1.5, and ratios within 0.00001 of each other leave the text unchanged.
                    if (useNewFontScaling != project.UseNewFontScaling)
                    {
                        var scale = FontScaler.DocumentScale(restoredMaster.Size, useNewFontScaling);
                        var restoredScale = FontScaler.DocumentScale(project.Size, project.UseNewFontScaling);
                        if (FloatingPointHelper.NotEqual(scale, restoredScale, 0.00001))
                        {
                            restoredMaster.ScaleText(scale / restoredScale);
                        }
                    }

                    // Autofit is upgraded when only the target uses new defaults and downgraded
                    // when only the source does; when both agree, it is left alone.
                    if (!useNewAutofitDefaults && project.UseNewAutofitDefaults)
                    {
                        hasTooDeepAnimations |= restoredMaster.UpgradeAutofit();
                    }
                    else if (useNewAutofitDefaults && !project.UseNewAutofitDefaults)
                    {
                        restoredMaster.DowngradeAutofit();
                    }

                    restoredSlides.Add(restoredMaster);
                }
            }
            // Assigned only after all masters are processed, which marks Restore as done for later
            // calls.
            this.layoutMatches = layoutMatches;
            return hasTooDeepAnimations;
        }

        public void UpdateLayouts(IClipboardProjectDataProvider projectDataProvider)
        {
            // Each recorded pair is raised to the provider as its own GUID change, so slides that
            // refer to old GUIDs can be redirected.
            if (layoutMatches?.Count > 0)
            {
                foreach (var kvp in layoutMatches)
                {
                    projectDataProvider.UpdateGuids(new GuidChangedEventArgs(kvp.Key, kvp.Value));
                }
            }
        }

        public void OnDeserialization(object sender)
        {
            // Set when the runtime finishes binary deserialization, so Dispose will release the
            // masters this instance created.
            disposeMasters = true;
        }
        public XElement CreateXElement(IXWriter writer, XName? name = null)
        {
            XElement element = new(name ?? LocalName);
            // The masterSlides wrapper is written only when there are masters; ReadXElement then
            // finds no wrapper and reads nothing.
            if (MasterSlides.Any())
            {
                XElement masterSlidesElement = new("masterSlides");

                foreach (var m in MasterSlides)
                {
                    // The child master element keeps its own name so it can be read back.
                    var masterSlideElement = m.Key.CreateXElement(writer, null) as XElement;
                    // The master's element is assumed to be an XElement, and its GUID text is
                    // stored as an attribute on it.
                    masterSlideElement!.Add(new XAttribute(SerializationConstants.ClipboardMasterSlidesGuid, m.Value));
                    masterSlidesElement.Add(masterSlideElement);
                }
                element.Add(masterSlidesElement);
            }
            return element;
        }

        public void ReadXElement(XElement element, IXContext context)
        {
            // When there is no masterSlides child, the method returns and the dictionary stays
            // empty.
            var masterSlidesElement = element.Element(SerializationConstants.MasterSlides);
            var elements = masterSlidesElement?.Elements();
            if (elements is null)
                return;

            foreach (var e in elements)
            {
                // Each child element is turned into a slide through the context and keyed with the
                // GUID text taken from its attribute.
                MasterSlides.Add((IMasterSlide)context.CreateSlide(e), (string)e.Attribute(SerializationConstants.ClipboardMasterSlidesGuid)!);
            }
        }

        private static class SerializationConstants
        {
            public const string ClipboardMasterSlidesGuid = "clipboardMasterSlidesGuid";
            public const string MasterSlides = "masterSlides";
        }
    }
}
