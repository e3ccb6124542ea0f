/*
 * Defines the sequence drag-and-drop control, stored as "seqDragSL". It shows no display text,
 * uses a 12-point default font and does not allow text formatting. Initialize gives it the name
 * "Sequence Drag and Drop", sets it to resize to fit and clears the user-defined size flag. At
 * publish it creates a bwObjSequenceControl and adds two named colors: "number_text", taken from
 * the theme's Light1 color, and a "hover" gradient between two drag-item hover colors.
 */
using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Bridgewater.Common.Drawing;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Design;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;

namespace ElbeLia.Shapes.Interactions;

  public sealed class SequenceDragDropSL : Control
  {
    public new const string LocalName = "seqDragSL";
    protected override System.Xml.Linq.XName XName => LocalName;

    public SequenceDragDropSL()
    { 
    
    }

    public SequenceDragDropSL(System.Xml.Linq.XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    public override string GetDisplayText(IShapeStateInfo shapeState, Zaldaren.Drawing.Theme.DrawingTheme drawingTheme, Zaldaren.Translation.ILanguage language = null) { return string.Empty; }

    public override float GetDefaultFontSize() { return 12; }

    public override ThemeColor DefaultForeColor
    {
      get { return ThemeColor.FromColor(ZaldarenColors.ChoiceForeColor, 100_000); }
      set { base.DefaultForeColor = value; }
    }    
    public override bool CanFormatText
    {
      get { return false; }
    }    

    public override void Initialize(ISlideBase slide)
    {
      base.Initialize(slide);

      Name = "Sequence Drag and Drop";
      Autofit = Autofit.Resize;

      // Cleared after Autofit is set, so the control counts as automatically sized.
      UserDefinedSize = false;
    }

    protected override bwStageObject CreateStageObjectInstance(IPlayerService service, bwSlideBase slide)
    {
      return new bwObjSequenceControl();
    }

    protected override void InitializeStageObject(InitializeStageObjectArgs args)
    {
      base.InitializeStageObject(args);

      var numbergrid = (bwObjSequenceControl)args.StageObject;
      // Reuses the existing color list or creates and stores a new one, so the adds below never
      // target a null list.
      var colors = numbergrid.Colors ?? (numbergrid.Colors = new List<bwColor>());

      var numbertext = new bwColor("number_text", new bwFill(NumberTextColor));
      colors.Add(numbertext);

      var playercolors = new PlayerColors(ThemeColors);

      var grayscale = new bwFill();
      // Stops at 0 and 100 make the gradient run across its full span, from the first hover color
      // to the second.
      grayscale.AddColorStop(playercolors.DragItemHover1, 0);
      grayscale.AddColorStop(playercolors.DragItemHover2, 100);

      numbergrid.AddColor("hover", grayscale);
    }

    /// <summary>
    /// Looked up on each read from the current theme colors and color scheme.
    /// </summary>
    public Color NumberTextColor => ThemeColors.GetColor(ThemeColorType.Light1, ColorScheme);
  }
