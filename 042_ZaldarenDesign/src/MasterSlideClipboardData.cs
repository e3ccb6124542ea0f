/*
 * Packages master slides for the clipboard. The list constructor copies the masters and gathers
 * the assets, variables, extra data and manifest feature names they need. The XML constructor
 * rebuilds the object instead. CreateXElement and ReadXElement round-trip the masters under one
 * child element. The masters are disposed with the object only after OnDeserialization has run.
 */
using System.Linq;
using System.Xml.Linq;
using Zaldaren.Design.Document;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Windows.Forms;
using System;
using System.Collections.Generic;
using DataFormats = System.Windows.Forms.DataFormats;

namespace Zaldaren.Design;

public sealed class MasterSlideClipboardData : ClipboardDataBase, IMasterSlideClipboardData
{
    /// <summary>
    /// Only OnDeserialization sets this, so masters passed in by a caller stay with that caller and
    /// are not disposed here.
    /// </summary>
    [NonSerialized] private bool disposeMasters;

    public const string LocalName = "masterSlideClipboardData";

    public static readonly DataFormats.Format XmlDataFormat =
        ClipboardEx.GetVersionSpecificDataFormat(typeof(MasterSlideClipboardData), "xml");

    public override XName XName => LocalName;

    public List<IMasterSlide> MasterSlides { get; private set; }

    public MasterSlideClipboardData(IProject project, IEnumerable<IMasterSlide> masterSlides) : base(project, false)
    {
        MasterSlides = new List<IMasterSlide>(masterSlides);
        // Only masters that implement IClipboardProjectDataProvider add assets, variables and
        // extra data, but every master is still copied.
        var copyProviders = MasterSlides.OfType<IClipboardProjectDataProvider>().ToList();
        ProjectData.Assets.GetAssets(project, copyProviders);
        ProjectData.Variables.GetVariables(project, copyProviders);
        ProjectData.ExtraData.GetExtraData(project, copyProviders);

        // The set drops duplicates: if two masters list the same feature, it appears once.
        var names = new HashSet<string>();
        foreach (var master in MasterSlides)
        {
            names.UnionWith(master.ManifestFeatureNames);
        }

        ManifestFeatureNames = names;
    }

    public MasterSlideClipboardData(string xml) : base(xml)
    {
    }

    protected override void DisposeManagedResources()
    {
        base.DisposeManagedResources();

        if (!disposeMasters) return;

        foreach (var master in MasterSlides)
        {
            master.Dispose();
        }
    }

    public override void OnDeserialization(object sender)
    {
        disposeMasters = true;
    }

    public static class SerializationConstants
    {
        public const string MasterSlides = "masterSlides";
    }

    public override XElement CreateXElement(IXWriter writer, XName name = null)
    {
        var root = base.CreateXElement(writer, name);

        // An empty list writes no masterSlides element, and reading that back gives an empty list.
        if (MasterSlides.Any())
        {
            var slides =
                new XElement(SerializationConstants.MasterSlides);

            foreach (var slide in MasterSlides)
            {
                slides.Add(slide.CreateXElement(writer, null));
            }

            root.Add(slides);
        }

        return root;
    }

    public override void ReadXElement(XElement element, IXContext context)
    {
        base.ReadXElement(element, context);
        // The property is null unless the list constructor set it, so the list is created here
        // before masters are added.
        if (MasterSlides == null) MasterSlides = [];
        var assets = element.Element(SerializationConstants.MasterSlides);
        if (assets == null) return;

        // The context turns each child element into a slide, and the cast throws
        // InvalidCastException if that slide is not an IMasterSlide.
        MasterSlides.AddRange(assets.Elements().Select(xElement => (IMasterSlide)context.CreateSlide(xElement)));
    }
}
