/*
 * Builds a resizable gallery popup of shape buttons grouped under headings, each bound to a named
 * command and to the popup's action. The Insert action adds a Lines section and a text box button
 * and uses a taller viewport (244 by 342 rather than 302).
 */
using System.Drawing;
using System.Resources;

using Zaldaren.Design.Commands;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Windows.Forms.Ribbon;

using Gallery = Zaldaren.Ribbon.Items.Containers.Gallery;

namespace Zaldaren.Design.UI.Ribbon.Popups;

public sealed class ShapesRibbonPopup : RibbonPopup, IRibbonGalleryPopup
{
    private RibbonPopupGallery gallery;
    private readonly ShapeButtonAction action;

    /// <summary>
    /// Looks up the command by name. Items appear in the order they are added, so each heading must
    /// be added before its buttons.
    /// </summary>
    private void AddButton(string commandName)
    {
        gallery.Items.Add(new ShapeGalleryButton(Command.GetCommand(commandName), Action));
    }

    private void InitializeComponent()
    {
        HideAnimation = PopupAnimation.Fade;
        gallery = new RibbonPopupGallery();
        Items.Add(gallery);
        ResizableGallery = gallery;
        ResizeType = PopupResizeType.BothDirections;

        if (Action == ShapeButtonAction.Insert)
        {
            gallery.ViewportSize = new Size(244, 342);
            gallery.Items.Add(new RibbonPopupHeading(Zaldaren.Design.Properties.Resources.InsertShapePopuHeadingLines));
            AddButton("NewLine");
            AddButton("NewArrow");
            AddButton("NewDoubleArrow");
            AddButton("NewCurve");
            AddButton("NewFreeform");
            AddButton("NewScribble");
        }
        else
        {
            gallery.ViewportSize = new Size(244, 302);
        }

        gallery.Items.Add(new RibbonPopupHeading(Zaldaren.Design.Properties.Resources.InsertShapePopuHeadingRectangles));
        AddButton("NewRectangle");
        AddButton("NewRoundedRectangle");
        AddButton("NewSnipSingleCornerRectangle");
        AddButton("NewSnipSameSideCornerRectangle");
        AddButton("NewSnipDiagonalCornerRectangle");
        AddButton("NewSnipAndRoundSingleCornerRectangle");
        AddButton("NewRoundSingleCornerRectangle");
        AddButton("NewRoundSameSideCornerRectangle");
        AddButton("NewRoundDiagonalCornerRectangle");

        gallery.Items.Add(new RibbonPopupHeading(Zaldaren.Design.Properties.Resources.InsertShapePopuHeadingBasicShapes));
        if (Action == ShapeButtonAction.Insert)
        {
            AddButton("NewTextBox");
        }

        AddButton("NewOval");
        AddButton("NewTriangle");
        AddButton("NewRightTriangle");
        AddButton("NewParallelogram");
        AddButton("NewTrapezoid");
        AddButton("NewDiamond");
        AddButton("NewPentagon");
        AddButton("NewHexagon");
        AddButton("NewHeptagon");
        AddButton("NewOctagon");
        AddButton("NewDecagon");
        AddButton("NewDodecagon");
        AddButton("NewPie");
        AddButton("NewChord");
        AddButton("NewFrame");
        AddButton("NewHalfFrame");
        AddButton("NewLShape");
        AddButton("NewDiagonalStripe");
        AddButton("NewCross");
        AddButton("NewPlaque");
        AddButton("NewCan");
        AddButton("NewCube");
        AddButton("NewBevel");
        AddButton("NewDonut");
        AddButton("NewNoSymbol");
        AddButton("NewBlockArc");
        AddButton("NewFoldedCorner");
        AddButton("NewSmileyFace");
        AddButton("NewLightningBolt");
        AddButton("NewMoon");
        AddButton("NewArc");
        AddButton("NewCheckMarkShape");

        gallery.Items.Add(new RibbonPopupHeading(Zaldaren.Design.Properties.Resources.InsertShapePopuHeadingBlockArrows));
        AddButton("NewRightArrow");
        AddButton("NewLeftArrow");
        AddButton("NewUpArrow");
        AddButton("NewDownArrow");
        AddButton("NewLeftRightArrow");
        AddButton("NewUpDownArrow");
        AddButton("NewStripedRightArrow");
        AddButton("NewNotchedRightArrow");
        AddButton("NewPentagonArrow");
        AddButton("NewChevron");

        gallery.Items.Add(new RibbonPopupHeading(Zaldaren.Design.Properties.Resources.InsertShapePopuHeadingEquationShapes));
        AddButton("NewPlus");
        AddButton("NewMinus");
        AddButton("NewMultiply");
        AddButton("NewDivision");
        AddButton("NewEqual");
        AddButton("NewNotEqual");

        gallery.Items.Add(new RibbonPopupHeading(Zaldaren.Design.Properties.Resources.InsertShapePopuHeadingStars));

        AddButton("NewExplosion1");
        AddButton("NewExplosion2");
        AddButton("New4PointStar");
        AddButton("New5PointStar");
        AddButton("New6PointStar");
        AddButton("New7PointStar");
        AddButton("New8PointStar");
        AddButton("New10PointStar");
        AddButton("New12PointStar");
        AddButton("New16PointStar");
        AddButton("New24PointStar");
        AddButton("New32PointStar");

        // Callouts

        gallery.Items.Add(new RibbonPopupHeading(Zaldaren.Design.Properties.Resources.InsertShapePopuHeadingCallouts));

        AddButton("NewLegacyRectangularCallout");
        AddButton("NewLegacyRoundedRectangularCallout");
        AddButton("NewLegacyOvalCallout");
        AddButton("NewLineCallout1");
        AddButton("NewLineCallout2");
        AddButton("NewLineCallout3");
        AddButton("NewLineCallout1AccentBar");
        AddButton("NewLineCallout2AccentBar");
        AddButton("NewLineCallout3AccentBar");
        AddButton("NewLineCallout1NoBorder");
        AddButton("NewLineCallout2NoBorder");
        AddButton("NewLineCallout3NoBorder");
        AddButton("NewLineCallout1BorderAndAccentBar");
        AddButton("NewLineCallout2BorderAndAccentBar");
        AddButton("NewLineCallout3BorderAndAccentBar");
    }

    public RibbonPopupGallery Gallery => gallery;

    protected internal override void OnBeforePopup(BeforePopupEventArgs e)
    {
        base.OnBeforePopup(e);
        PopulateGallery();
    }

    public void PopulateGallery()
    {
    }

    public ShapeButtonAction Action => action;

    public ShapesRibbonPopup(ShapeButtonAction action)
    {
        this.action = action;
        InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (disposing && gallery != null)
        {
            gallery.Dispose();
            gallery = null;
        }
    }
}
