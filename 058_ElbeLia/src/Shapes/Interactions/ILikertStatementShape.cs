/*
 * Declares one Likert statement row as a text box. It keeps its radio guids as strings, a button
 * appearance and a radio style, and it can lay itself out and report radio rectangles.
 */
using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Enums;
using ElbeLia.Shapes.Controls;
using Zaldaren.Design.Ai;

namespace ElbeLia.Shapes.Interactions;

public interface ILikertStatementShape : ITextBox
{
    string[] RadioGuids { get; }
    IAppearance ButtonAppearance { get; }
    RadioButtonStyle Style { get; set; }
    IList<RectangleF> GetRadioRects();
    void DoLayout();
}
