/*
 * Implements one label child of a Likert scale: a text box that shows either a point number or an
 * end caption, and carries a tooltip and a slot position. Its font size can be pinned by the
 * parent, it only offers a centre size handle, and it stays out of the timeline. A change of
 * reading direction, a copy or a deserialization is reported to the parent scale. At publish time
 * it takes its group key, alt text and start time from the parent.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Bridgewater;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Windows.Forms.Publishing;
using Zaldaren.Windows.Forms.Spelling;

namespace Zaldaren.Design.Shapes.Controls;

[Serializable]
public sealed class LikertScaleLabel : TextBox, ILikertScaleLabelShape
{
    #region ·  Constants  ·

    public new const string LocalName = "likertScaleLabel";

    #endregion

    #region ·  Variables  ·

    /// <summary>
    /// The position slot set by the parent's UpdateScale, or −1 while the label is hidden. The
    /// parent's layout multiplies it by the slot width.
    /// </summary>
    private int scaleIndex;
    
    #endregion

    #region ·  Properties  ·

    protected override XName XName => LocalName;

    public int ScaleIndex
    {
        get { return scaleIndex; }
        set { scaleIndex = value; }
    }
    private string tiptext = string.Empty;

    /// <summary>
    /// Holds the item's rich text shown as a tooltip. A real change is recorded for undo and marks
    /// the label dirty.
    /// </summary>
    public string TipText
    {
        get { return tiptext; }
        set
        {
            if (tiptext != value)
            {
                AddHistory(Design.Properties.Resources.ScaleTextTransactionName);
                tiptext = value;
                MakeDirty();
            }
        }
    }

    /// <summary>
    /// Both alignment defaults are fixed, center and top. Assignments pass to the base, but these
    /// getters do not return them.
    /// </summary>
    public override HorizontalAlign DefaultHorizontalAlign
    {
        get { return HorizontalAlign.Center; }
        set { base.DefaultHorizontalAlign = value; }
    }


    public override VerticalAlign DefaultVerticalAlign
    {
        get { return VerticalAlign.Top; }
        set { base.DefaultVerticalAlign = value; }
    }

    /// <summary>
    /// With the newer autofit defaults the bottom margin is 0; otherwise the base value applies.
    /// </summary>
    public override int DefaultTextMarginBottom
    {
        get
        {
            if (!UseNewAutofitDefaults)
            {
                return base.DefaultTextMarginBottom;
            }

            return 0;
        }
    }

    protected override bool UsesTimeline => false;

    /// <summary>
    /// Applies the label defaults in order: the layer offers only the centre handle, the label is
    /// hidden from the timeline, and the text wraps with the height growing to fit.
    /// </summary>
    public override void Initialize( ISlideBase slide)
    {
        base.Initialize(slide);

        Layer.SizeHandles = Handles.Center;

        ShowInTimeline = false;
        Autofit = Autofit.WrapHeight;
    }

    
    /// <summary>
    /// Values of −1 or less mean no size is pinned and the base default font size applies.
    /// UpdateScale passes −1 in number mode and 10 in caption mode.
    /// </summary>
    private float setsize = -1;
    
    /// <summary>
    /// This only stores the value; GetDefaultFontSize reads it back.
    /// </summary>
    public override void SetDefaultFontSize(float size)
    {
        setsize = size;
    }

    public override float GetDefaultFontSize()
    {
        if (setsize > -1f)
        {
            return setsize;
        }

        return base.GetDefaultFontSize();
    }

    /// <summary>
    /// A pinned size is scaled directly, so 10 scaled by 1.5 becomes 15. Without a pinned size, the
    /// base size is scaled.
    /// </summary>
    public override void ScaleDefaultFontSize(float scale)
    {
        if (setsize > -1f)
        {
            setsize *= scale;
        }
        else
        {
            base.ScaleDefaultFontSize(scale);
        }
    }

    #endregion
    
    #region ·  Constructors  ·


    public LikertScaleLabel()
    {
    }


    /// <summary>
    /// The slot position, tooltip and pinned size are copied along with the base text box state.
    /// </summary>
    public LikertScaleLabel( LikertScaleLabel other, CopyOptions copyOptions) : base(other, copyOptions)
    {
        scaleIndex = other.scaleIndex;
        tiptext = other.tiptext;
        setsize = other.setsize;
    }

    public LikertScaleLabel( XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    #endregion
    
    #region ·  Additional/Overridden  Methods  ·
    
    public override void UpdateAfterCopy()
    {
        base.UpdateAfterCopy();

        InitAfterClone();
    }

    public override bool DeleteIfEmpty
    {
        get { return false; }
    }

    /// <summary>
    /// This adds nothing, so labels are never spell checked on their own.
    /// </summary>
    public override void AddBlocksToSpellCheck( BlockCollection blocks)
    {
        
    }

    /// <summary>
    /// The parent scale relabels in the new direction, reversing the item order when reading right
    /// to left.
    /// </summary>
    protected override void OnRightToLeftChanged( EventArgs e)
    {
        base.OnRightToLeftChanged(e);

        if( this.Parent is ILikertScaleShape likert)
        {
            likert.NotifyRightToLeftChanged();
        }
    }

    protected override Type LayerType
    {
        get { return typeof(LikertScaleLabelLayer); }
    }

    public override System.Collections.Generic.IList<object> GetDefaultShapeAppearanceKeys()
    {
        return null;
    }

    /// <summary>
    /// Adds scale data to the base stage object: the parent's unique key as the group id, and the
    /// parent's alt text. A combined language output also attaches a per-language reference with
    /// encoded text. A single-language output replaces the text with the alt text for the publish
    /// language. Any other output keeps the default alt text and no reference.
    /// </summary>
    public override bwStageObject GetStageObject(Zaldaren.Player.IPlayerService service, bwSlideBase slide)
    {
        var so = base.GetStageObject(service, slide);

        if (so != null)
        {
            var shape = Parent;
            if (shape is ILikertScaleShape likertScale)
            {
                string text = null;


                so.ScaleGroupId = (likertScale.UniqueKey);


                text = likertScale.GetAltText(service, out var isEmpty);
                bwLanguageTextReference reference = null;
                if (service.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder)
                {
                    reference = LanguageReferenceHelper.CreateLanguageTextReference(service, (bwSlide)slide, (lang) =>
                    {
                        return JsonUtils.EncodeVarText(likertScale.GetAltTextForLanguage(service, lang));
                    });
                }
                else if (service.LanguageOutputType == LanguageOutputType.SingleLanguageFolder)
                {
                    text = likertScale.GetAltTextForLanguage(service, service.PublishSettings.Language);
                }
                
                so.ScaleAltText = text;
                so.ScaleAltTextRef = reference;
            }
        }
        

        return so;
    }

    /// <summary>
    /// Shows the label at the parent's ActualStartTime, addressed by its unique key. A label
    /// without a scale parent gets no action.
    /// </summary>
    protected override void AddPlayerEventsCore(Zaldaren.Player.IPlayerService service, IPlayerTimeline timeLine, bwStageObject stageObj)
    {
        if (this.Parent is ILikertScaleShape likert)
        {
            timeLine.AddAction(likert.ActualStartTime, PlayerUtils.GetShowAction(GetPublishPath(), ""), null);
        }
    }

    public override string GetPublishPath()
    {
        return this.UniqueKey;

    }

    #endregion

    #region Serialization

    /// <summary>
    /// Creates an <see cref="XElement"/> from this <see cref="Element"/>.
    /// </summary>
    /// <param name="writer">
    /// A writer than can can create a member <see cref="XElement"/> from this
    /// instance.
    /// </param>
    /// <returns>
    /// An <see cref="XElement"/> representing the current state of
    /// this instance.
    /// </returns>
    public override XElement CreateXElement(IXWriter writer)
    {
        var xelement = base.CreateXElement(writer);

        // The values are saved as the scaleIdx, tipText and setSz attributes.
        xelement.Add(new XAttribute("scaleIdx", this.scaleIndex), new XAttribute("tipText", this.tiptext),
                     new XAttribute("setSz", this.setsize));
        return xelement;
    }

    /// <summary>
    /// Reads an <see cref="XElement"/> into this <see cref="Element"/>.
    /// </summary>
    /// <param name="xelement">
    /// An <see cref="XElement"/> containing the data from which this instance
    /// can load its state.
    /// </param>
    /// <param name="context">
    /// Provides access to additional information about this instance,
    /// provided by the <see cref="IXReader"/> that called this method.
    /// </param>
    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        // The int and float casts throw if their attribute is missing. The string cast gives null
        // for a missing tipText.
        this.scaleIndex = (int) xelement.Attribute("scaleIdx");
        this.tiptext = (string) xelement.Attribute("tipText");
        this.setsize = (float) xelement.Attribute("setSz");
    }

    #endregion
    
    #region Serialization

    private LikertScaleLabel(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue(nameof(scaleIndex), this.scaleIndex);
        info.AddValue(nameof(tiptext), this.tiptext);
        info.AddValue(nameof(setsize), this.setsize);
    }

    /// <summary>
    /// Performs the work necessary to get an value from a <see cref="SerializationEntry"/>
    /// </summary>
    /// <param name="entry">The <see cref="SerializationEntry"/> to consider.</param>
    /// <param name="c">A converting object used to convert Types.</param>
    /// <param name="context">An ambient object that can be inspected for information about the current serialization operation</param>
    /// <returns><see langword="true"/> if <paramref name="entry"/> is handled; otherwise, <see langword="false"/>.</returns>
    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        if (base.SetObjectData(entry, c, context))
        {
            return true;
        }

        // Each field is matched by its own name, after the base has had the first chance to claim
        // the entry.
        if (Serialization.GetInt32(entry, c, nameof(scaleIndex), ref this.scaleIndex))
        {
            return true;
        }

        if (Serialization.GetString(entry, c, nameof(tiptext), ref this.tiptext))
        {
            return true;
        }
        if (Serialization.GetSingle(entry, c, nameof(setsize), ref this.setsize))
        {
            return true;
        }

        return false;
    }

    public override void OnDeserialization( object sender)
    {
        base.OnDeserialization(sender);
        InitAfterClone();
    }

    #endregion
    
    /// <summary>
    /// Restores the centre-only size handle when a layer exists, since the handle setting is not
    /// stored with the label. It then tells the parent scale so its owner refreshes.
    /// </summary>
    private void InitAfterClone()
    {
        if (this.Layer != null)
        {
            this.Layer.SizeHandles = Handles.Center;
        }

        if( this.Parent is ILikertScaleShape likert)
        {
            likert.NotifyChildChanged();
        }
    }
}
