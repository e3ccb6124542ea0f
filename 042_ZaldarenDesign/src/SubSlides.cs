/*
 * Holds the layers of one slide, keeps each layer's id unique, and keeps a running index that is
 * saved with the collection. On insert, the time layers that a layer's shapes refer to are added
 * to that layer's own time layers, a new id is given if needed, and the owning slide is told;
 * removals are reported to the slide too. Layers go to the clipboard as XML and come back through
 * the base paste logic. Enumeration runs from last to first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren;
using Zaldaren.Design.Triggers;
using Zaldaren.Globalization;
using Zaldaren.ProjectVisitor;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Windows.Forms;
using System.Runtime.Serialization;
using System.Xml.Linq;
using System.Windows.Forms;
using System.Linq.Expressions;
using Zaldaren.Design.Internal;
using Zaldaren.Model;
using Zaldaren.Timeline.Interfaces.Model;

namespace Zaldaren.Design;

[Serializable]
public sealed class SubSlides : SlideCollection<ISubSlide>, ISubSlides, Zaldaren.Globalization.ITranslationItemsProvider, Zaldaren.Design.Triggers.ITriggerBranching
{
    /// <summary>
    /// Counter handed out by GetNextIndex. The copy constructor carries it over, XML stores it as
    /// the nextIdx attribute, and binary data stores it as nextindex.
    /// </summary>
    private int nextindex = 0;

    protected override ISubSlide CreateSlideInstance()
    {
        return new SubSlide(this);
    }

    protected override ISubSlide CreateSlideInstance(XElement xelement, IXContext context)
    {
        var s = new SubSlide(xelement, context);
        return s;
    }

    protected override void OnInsertComplete(ISubSlide value)
    {
        base.OnInsertComplete(value);
        foreach (var shape in value.Shapes)
        {
            var context = shape.TimeLayerContexts.Layers;
            // Only shapes with both layer contexts and a time parent add anything. A context
            // already in the layer's time layers is skipped, so a context shared by several shapes
            // is added once.
            if (context != null && shape.TimeParent != null)
            {
                foreach (var ctx in context)
                {
                    if (!value.Shapes.TimeLayers.Contains(ctx))
                    {
                        value.Shapes.TimeLayers.Add(ctx);
                    }
                }
            }
        }

        //generate a new id
        if (value.Id == 0 || AsReadOnly().Any(s => !ReferenceEquals(s, value) && s.Id == value.Id))
        {
            // An id of 0, or one shared with another layer, is replaced. For example, with ids 1,
            // 3 and a duplicate 3, the generator scans every layer, including this one, and
            // returns 4, one past the highest.
            var idGenerator = new SubSlideIdGenerator();
            value.Id = idGenerator.GetDefaultIdForLayer(value, AsReadOnly());
        }

        // Neither the XML nor the copy constructor sets Slide, so the notice is skipped while it
        // is null.
        Slide?.NotifyTimeManagerAdded(value as ITimeManager);
    }

    protected override void OnRemoveComplete(ISubSlide value)
    {
        base.OnRemoveComplete(value);
        Slide?.NotifyTimeManagerRemoved(value as ITimeManager);
    }

    public SubSlides(ISlide slide)
    {
        this.slide = slide;
    }

    public SubSlides(SubSlides other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
        this.nextindex = other.nextindex;
    }

    public SubSlides(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    public void UpdateAfterCopy()
    {
        foreach (var item in this.OfType<IRequireUpdatesAfterCopy>())
        {
            item.UpdateAfterCopy();
        }
    }

    public override IScene Scene
    {
        get
        {
            // Reading Scene throws if Slide is null.
            return Slide.Scene;
        }
        set
        {
            throw new NotSupportedException();
        }
    }

    public int GetNextIndex()
    {
        // Increments first, so on a fresh collection the first call returns 1.
        nextindex++;
        return nextindex;
    }

    public override XElement CreateXElement(IXWriter writer, XName name)
    {
        var element = base.CreateXElement(writer, name);
        element.Add(new XAttribute("nextIdx", nextindex));
        return element;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        // The explicit int conversion throws when the nextIdx attribute is absent, so the
        // attribute is required.
        nextindex = (int)xelement.Attribute("nextIdx");
    }

    protected override ISubSlide CreateChildItem(XElement xelement, IXContext context)
    {
        ISubSlide result = context.Create<ISubSlide>(xelement);
        return result;
    }

    #region Serialization

#pragma warning disable SYSLIB0051, SYSLIB0050
    [Obsolete("This relies on binary serialization, which is obsoleted in .NET 5+ and removed entirely in .NET 8+", true)]
    private SubSlides(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    [Obsolete("This relies on binary serialization, which is obsoleted in .NET 5+ and removed entirely in .NET 8+", true)]
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue("nextindex", nextindex);
    }

    [Obsolete("This relies on binary serialization, which is obsoleted in .NET 5+ and removed entirely in .NET 8+", true)]
    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        if (base.SetObjectData(entry, c, context))
            return true;

        if (Serialization.GetInt32(entry, c, "nextindex", ref nextindex))
            return true;

        return false;
    }
    #endregion

    private ISlide slide = null;
    public ISlide Slide
    {
        get { return slide; }
        set { slide = value; }
    }

    public override IProject Project
    {
        get
        {
            // None while the layers are read, before the slide that reads them takes them.
            return Slide?.Project;
        }
    }

    public void Copy(params ISubSlide[] subSlides)
    {
        // A null array does nothing. The clipboard data is disposed once its XML has been put on a
        // new data object and handed to the clipboard.
        if (subSlides is null) return;
        
        using (var data = new SubSlideClipboardData(Project, subSlides))
        {
            var df = new DataObject();
            df.SetData(SubSlideClipboardData.XmlDataFormat.Name, false, data.GenerateXmlData());
            ClipboardEx.SetDataObject(df, true);
        }
    }

    public void Duplicate(params ISubSlide[] subSlides)
    {
        // Only copies to the clipboard; it adds nothing to this collection.
        Copy(subSlides);
    }

    protected override bool CanPasteData(IDataObject data)
    {
        return data is not null && data.ContainsSubSlides();
    }

    public bool Paste(PasteFormatting pasteFormatting)
    {
        // Pastes at the end of the current slide's layers, or at -1 when no slide is current.
        int index = -1;
        var currentSlide = ProjectProvider.CurrentSlide;
        if (currentSlide != null) index = currentSlide.SubSlides.Count;

        return Paste(index, pasteFormatting);
    }

    bool Paste(int index, PasteFormatting pasteFormatting)
    {
        var data = ClipboardEx.GetDataObject();
        // Returns false when the clipboard yields no data object.
        return data is not null && Paste(data, index, pasteFormatting);
    }

    bool Paste(IDataObject data, int index, PasteFormatting pasteFormatting)
    {
        return Paste(data, index, pasteFormatting, SubSlideClipboardData.XmlDataFormat, false);
    }

    IEnumerator<ISubSlide> IEnumerable<ISubSlide>.GetEnumerator()
    {
        var subSlides = AsReadOnly();
        // Yields from the highest index down to 0, so foreach sees the last layer first.
        for (int i = subSlides.Count; --i >= 0;)
        {
            yield return subSlides[i];
        }
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return ((IEnumerable<ISubSlide>)this).GetEnumerator();
    }

    public override IEnumerable<IProjectNode> GetNodes()
    {
        return base.GetNodes().Reverse();
    }

    IEnumerable<ITranslationTextUnit> ITranslationItemsProvider.GetTranslationTextItemsForTarget(TranslationTarget target, Translation.ILanguage language)
    {
        return this.GetNestedTranslationUnits(target, language);
    }

    #region ITriggerBranching
    bool ITriggerBranching.HasBranching(TriggerBranchingType triggerBranchingType)
    {
        // True if any layer's shapes report branching of the given type.
        return this.Any(subSlide => subSlide.Shapes.HasBranching(triggerBranchingType));
    }
    #endregion
}
