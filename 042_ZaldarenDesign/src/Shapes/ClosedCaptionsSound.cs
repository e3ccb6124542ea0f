/*
 * Lets a sound hold a closed-captions asset aside while it is detached from the audio, so captions
 * can be removed and restored. ClosedCaptionsSound forwards to its ClosedCaptionsSoundProperties
 * and adds the held asset's Guid to asset listing, replacement and usage counting. The properties
 * class stores that asset as a Guid plus a lazily resolved reference. It records history and marks
 * the sound dirty on change, and writes the Guid to XML and binary serialization.
 * DisassociateClosedCaptions moves the audio's captions into this slot, and
 * AssociateClosedCaptions moves them back and clears the slot.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Collections;
using Zaldaren.Model;
using Zaldaren.Package;
using Zaldaren.QuizmakerImport.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Translation;

namespace Zaldaren.Design.Shapes;

public abstract class ClosedCaptionsSound :  Sound, IClosedCaptionsSound
{

    /// <summary>
    /// Every member below assumes Properties is a ClosedCaptionsSoundProperties, because any other
    /// type gives null here.
    /// </summary>
    private ClosedCaptionsSoundProperties ClosedCaptionsSoundProperties => Properties as ClosedCaptionsSoundProperties;

    public bool HasCaptions =>
        ClosedCaptionsSoundProperties.HasCaptions;

    public IAsset DisassociatedClosedCaptionsAsset
    {
        get => ClosedCaptionsSoundProperties.DisassociatedClosedCaptionsAsset;
        set => ClosedCaptionsSoundProperties.DisassociatedClosedCaptionsAsset = value;
    }

    private Guid DisassociatedClosedCaptionsGuid
    {
        get => ClosedCaptionsSoundProperties.DisassociatedClosedCaptionsAssetGuid;
        set => ClosedCaptionsSoundProperties.DisassociatedClosedCaptionsAssetGuid = value;
    }

    protected ClosedCaptionsSound(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    protected ClosedCaptionsSound()
    {
    }

    protected ClosedCaptionsSound(ClosedCaptionsSound other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    protected ClosedCaptionsSound(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
    
    // we need to add our assets
    public override List<Guid> GetAssetGuids()
    {
        // An empty Guid means no detached captions, so nothing is added to the base list.
        var guids = base.GetAssetGuids();
        if (DisassociatedClosedCaptionsGuid != Guid.Empty)
        {
            guids.Add(DisassociatedClosedCaptionsGuid);
        }

        return guids;
    }

    public override void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo)
    {
        base.ReplaceAsset(replacementAssetInfo);
        // The match is by Guid, so the replacement works even when the cached asset reference was
        // never resolved.
        if (DisassociatedClosedCaptionsGuid == replacementAssetInfo.OldAsset.Guid)
        {
            DisassociatedClosedCaptionsAsset = replacementAssetInfo.NewAsset;
        }
    }

    public override void AddAssetReference(IAssetUsageCalculator calculator)
    {
        base.AddAssetReference(calculator);
        // Records the detached asset as a weak reference on this sound, alongside the references
        // the base adds.
        calculator.AddWeakReference(this, DisassociatedClosedCaptionsGuid);
    }

    public void AssociateClosedCaptions()
    {
        ClosedCaptionsSoundProperties.AssociateClosedCaptions();
    }

    public void DisassociateClosedCaptions()
    {
        ClosedCaptionsSoundProperties.DisassociateClosedCaptions();
    }
}

[Serializable]
public abstract class ClosedCaptionsSoundProperties : SoundProperties
{
    /// <summary>
    /// Cache for the asset behind DisassociatedClosedCaptionsAssetGuid. The Guid is the stored
    /// value, and this field is filled on the first read.
    /// </summary>
    private IAsset disassociatedClosedCaptionsAsset;
  

    protected abstract void AddProperties(IXWriter writer, XElement propsElement);

    protected abstract void GetProperties(XElement propsElement, IXContext context);
    
    public bool HasCaptions =>
        Sound is IClosedCaptionedAudio {ClosedCaptionsAsset: not null};

    public IAsset DisassociatedClosedCaptionsAsset
    {
        get
        {
            // The lookup by Guid runs only once the asset is needed and the sound has an asset
            // store, so until then the getter can return null while the Guid is non-empty.
            if (disassociatedClosedCaptionsAsset == null
                && DisassociatedClosedCaptionsAssetGuid != Guid.Empty)
            {
                if (Sound?.Assets != null)
                {
                    disassociatedClosedCaptionsAsset =
                        Sound.Assets.FindAsset(DisassociatedClosedCaptionsAssetGuid);
                }
            }

            return disassociatedClosedCaptionsAsset;
        }
        set
        {
            // Reads through the getter so a pending Guid is resolved before comparing. A real
            // change is recorded to history before the field and Guid are updated, and then the
            // sound is marked dirty.
            if (!ReferenceEquals(DisassociatedClosedCaptionsAsset, value))
            {
                Sound.AddHistory("Disassociated CC Asset");

                disassociatedClosedCaptionsAsset = value;
                DisassociatedClosedCaptionsAssetGuid =
                    disassociatedClosedCaptionsAsset?.Guid ?? Guid.Empty;
                Sound.MakeDirty();
            }
            else if (DisassociatedClosedCaptionsAssetGuid != Guid.Empty && value == null)
            {
                // Reached when the Guid could not be resolved to an asset and null is set. The
                // leftover Guid is then cleared without a history entry.
                DisassociatedClosedCaptionsAssetGuid = Guid.Empty;
                disassociatedClosedCaptionsAsset = null;
                Sound.MakeDirty();
            } 
                
        }
    }

    /// <summary>
    /// Requires Sound to be an IClosedCaptionedAudio, or the cast throws InvalidCastException. The
    /// held asset becomes the audio's captions, and setting the slot to null records the change and
    /// empties the Guid.
    /// </summary>
    public void AssociateClosedCaptions()
    {
        ((IClosedCaptionedAudio) Sound).ClosedCaptionsAsset =
            DisassociatedClosedCaptionsAsset;
        this.DisassociatedClosedCaptionsAsset = null;
    }

    public void DisassociateClosedCaptions()
    {
        // The current captions are saved into the slot first, because clearing them on the next
        // line would lose the reference.
        DisassociatedClosedCaptionsAsset = ((IClosedCaptionedAudio) Sound).ClosedCaptionsAsset;
        ((IClosedCaptionedAudio) Sound).ClosedCaptionsAsset = null;
    }

    public Guid DisassociatedClosedCaptionsAssetGuid { get; set; } = Guid.Empty;

    protected ClosedCaptionsSoundProperties(ISound sound) : base(sound)
    {
    }

    protected ClosedCaptionsSoundProperties(ClosedCaptionsSoundProperties other, CopyOptions copyOptions) : base(other, copyOptions)
    {
        // Only the Guid is copied, and the copy resolves its asset reference lazily from its own
        // sound.
        DisassociatedClosedCaptionsAssetGuid = other.DisassociatedClosedCaptionsAssetGuid;
    }

    public virtual Guid GetDisassociatedClosedCaptionsAssetGuidForLanguage(ILanguage language)
    {
        return DisassociatedClosedCaptionsAssetGuid;
    }

    public override void CreateXElement(IXWriter writer, XElement parentElement)
    {
        base.CreateXElement(writer, parentElement);

        var propsElement = new XElement("ttsPrps");

        AddProperties(writer, propsElement);

        var closedCaptionAssetGuid = DisassociatedClosedCaptionsAssetGuid;
        // A writer with a language can receive a language-specific Guid through the virtual
        // override; otherwise the stored Guid is written.
        if (writer.Language != null)
        {
            closedCaptionAssetGuid =
                GetDisassociatedClosedCaptionsAssetGuidForLanguage(writer.Language);
        }

        if (closedCaptionAssetGuid != Guid.Empty)
        {
            propsElement.Add(new XAttribute("daccG", closedCaptionAssetGuid));
            // A written Guid is also registered with the writer as a media reference.
            writer.AddMediaReference(closedCaptionAssetGuid);
        }

        // The element is added only when a subclass or the Guid put something in it, so empty
        // properties leave nothing in the XML.
        if (propsElement.HasAttributes || propsElement.HasElements)
        {
            parentElement.Add(propsElement);
        }
    }

    /// <summary>
    /// These names are shared by reading and binary serialization. CreateXElement writes the same
    /// names as literals, so both must stay in step.
    /// </summary>
    private static class SerializationConstants
    {
        public const string SoundProperties = "ttsPrps";
        public const string DisassociatedClosedCaptionsAssetGuid = "daccG";
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        var propsElement = xelement.Element(SerializationConstants.SoundProperties);
        if (propsElement == null)
        {
            // An element without a properties child leaves the Guid unchanged.
            return;
        }

        GetProperties(propsElement, context);

        if (propsElement.HasAttribute(SerializationConstants.DisassociatedClosedCaptionsAssetGuid))
        {
            DisassociatedClosedCaptionsAssetGuid = (Guid)propsElement.Attribute(SerializationConstants.DisassociatedClosedCaptionsAssetGuid);
        }
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue(SerializationConstants.DisassociatedClosedCaptionsAssetGuid, DisassociatedClosedCaptionsAssetGuid);
    }

    public override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        // Entries the base recognises are used first. Only the remaining entries are checked for
        // the Guid, and false tells the caller this entry was not used.
        if (base.SetObjectData(entry, c, context))
        {
            return true;
        }

        if (Serialization.TryGetGuid(entry, c, SerializationConstants.DisassociatedClosedCaptionsAssetGuid, out var guid))
        {
            DisassociatedClosedCaptionsAssetGuid = guid;
            return true;
        }
       
        return false;
    }
}
