/*
 * Joins the dial, drawing-shape and text-box contracts, and adds a style, a renderer that locates
 * the face, public and internal face appearances, a face selection flag, and separate quick-style
 * setters for the face and the pointer.
 */
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple;
using Zaldaren.Enums;

namespace ElbeLia.Shapes.Controls.Dials;

public interface IDialShape : IDial, IDrawingShape, ITextBox
{
    DialStyle Style { get; set; }

    IDialShapeRenderer DialShapeRenderer { get; }

    IAppearance FaceAppearance { get; }

    IAppearance InternalFaceAppearance { get; }

    bool IsFaceSelected { get; set; }

    void SetFaceQuickStyle(IQuickStyle quickStyle);

    void SetPointerQuickStyle(IQuickStyle quickStyle);
}
