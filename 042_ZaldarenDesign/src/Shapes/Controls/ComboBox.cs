/*
 * A drop-down list shape, stored in XML as the "combo" element, that adds a shuffle flag to its
 * list-control base. The flag defaults to true and is kept by copying, by XML through the
 * "shuffle" attribute, and by binary serialization under "includeInShuffle". For the player it
 * builds a droplist stage object with item and button hover colors. Painting goes through
 * ComboBoxLayer, which raises PaintingForPrint while text is drawn for print. GetRtf and
 * PlayerTemplateString are shared with ComboBoxMatching, which uses them to swap its displayed
 * text for the player's template text.
 */
using Zaldaren.Bridgewater.Common.Drawing;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Design.Ai;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Localization;
using Zaldaren.Design.Localization.Properties;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Text;
using Zaldaren.Timeline.Model;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Spelling;
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Xml.Linq;
using HorizontalAlign = Zaldaren.Enums.HorizontalAlign;
using VerticalAlign = Zaldaren.Enums.VerticalAlign;

namespace Zaldaren.Design.Shapes.Controls;

using Resources = Zaldaren.Design.Properties.Resources;

[Serializable]
public class ComboBox : ListControl, IComboBoxShape, IChoice
{
    /// <summary>
    /// Hides the base constant; XName returns it, so both writing and reading use the "combo"
    /// element name.
    /// </summary>
    public new const string LocalName = "combo";

    protected override XName XName => LocalName;

    public override Size DefaultSize => new Size(ShapeDefaults.ButtonWidth, ShapeDefaults.ButtonHeight);

    protected override Autofit LegacyDefaultAutofit => Autofit.Text;

    protected override Autofit DefaultAutofit => Autofit.Off;

    public override ThemeColor DefaultForeColor
    {
        get => ThemeColor.FromColor(ZaldarenColors.ChoiceForeColor);
        // The setter reaches the base, but the getter always returns the fixed choice fore color,
        // so a value set here never comes back through this property.
        set => base.DefaultForeColor = value;
    }

    public override HorizontalAlign DefaultHorizontalAlign => HorizontalAlign.Left;

    public override VerticalAlign DefaultVerticalAlign => VerticalAlign.Middle;

    /// <summary>
    /// The layer paints the combo box frame and raises PaintingForPrint around text painting during
    /// print.
    /// </summary>
    protected override Type LayerType => typeof(ComboBoxLayer);

    public override void Initialize(ISlideBase slide)
    {
        base.Initialize(slide);

        // Runs after base initialization so the resource name and slide fill replace whatever the
        // base assigned.
        name = Resources.ComboBox;
        Appearance.FillType = FillType.Slide;
    }

    /// <summary>
    /// Only includeInShuffle is copied and serialized by this class; correct is held in memory
    /// through Correct.
    /// </summary>
    private bool includeInShuffle = true;
    private bool correct;

    public ComboBox()
    {
    }

    public ComboBox(ComboBox other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
        // The base copy constructor copies the rest; only the shuffle flag is added here.
        this.includeInShuffle = other.includeInShuffle;
    }

    public ComboBox(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    /// <summary>
    /// Reads the combo template text from the current project's player data on each access, so a
    /// change there shows up on the next read.
    /// </summary>
    protected string PlayerTemplateString => ProjectProvider.Current.PlayerData.GetKnownString(KnownPlayerString.ComboBoxTemplateText);

    /// <summary>
    /// Loads richText into a throwaway editor, selects everything and replaces it with plainText,
    /// returning the editor's state; for example, plainText "Select" gives a state whose text is
    /// "Select". The editor is disposed when the method returns.
    /// </summary>
    protected string GetRtf(string plainText, string richText)
    {
        using TextEditor ed = new TextEditor();
        ed.LoadRtfOrState(richText);
        ed.Control.SelectAll();
        ed.Control.Document.Selection.Text = plainText;
        return ed.Control.Document.State;
    }

    /// <summary>
    /// True only while ComboBoxLayer paints text for print; the layer resets it in a finally block.
    /// </summary>
    public bool PaintingForPrint { get; set; }

    protected override bwStageObject CreateStageObjectInstance(IPlayerService service, bwSlideBase slide)
    {
        // Hover colors come from player colors derived from the theme colors, and both fills are
        // given the same second value, 90.
        var pc = new PlayerColors(ThemeColors);
        var z = new bwObjDroplist(DrawingTheme);
        z.AddColor("item_hover", new bwFill(pc.ListItemHover, 90));
        z.AddColor("button_hover", new bwFill(pc.ListButtonHover, 90));
        return z;
    }

    protected override bool ExportText => false;


    public bool Correct {
        get => correct;
        set
        {
            correct = value;
        }
    }

    public int Points {
        get {
            return 0; 
        }
        set
        {
        }
    }

    public string FeedbackText {
        get
        {
            return null;
        }
        set
        {
        }
    }


    /// <summary>
    /// Explicit IChoice mapping to the shape's own Text; ComboBoxMatching maps it to its correct
    /// answer instead.
    /// </summary>
    string IChoice.Text
    {
        get => Text;
        set => Text = value;
    }

    public bool IncludeInShuffle {
        get
        {
            return includeInShuffle;
        }
        set
        {
            includeInShuffle = value;
        }
    }

    public virtual AnswerCollection Answers
    {
        get
        {
            return null;
        }
    }

    public override XElement CreateXElement(IXWriter writer)
    {
        var e = base.CreateXElement(writer);
        // Written on every save; ReadXElement treats a missing attribute as true.
        e.Add(new XAttribute("shuffle", includeInShuffle));
        return e;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);

        // A combo saved without "shuffle" keeps the default of true.
        includeInShuffle = (bool?)xelement.Attribute("shuffle") ?? true;
    }
      

    protected ComboBox(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        // The key must match the one SetObjectData looks for, or the flag resets to true on load.
        info.AddValue("includeInShuffle", this.includeInShuffle);
    }    

    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        // The base gets each entry first; true means the entry was consumed, false lets the caller
        // know nothing here matched.
        if (base.SetObjectData(entry, c, context)) return true;

        if (Serialization.GetBoolean(entry, c, "includeInShuffle", ref this.includeInShuffle)) return true;            
            
            return false;
    }

}
