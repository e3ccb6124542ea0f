/*
 * Declares a results-slide button as a string table button that also reports which ResultButtons
 * value it stands for.
 */
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.ProjectVisitor;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Shapes.Simple.Buttons;
using Zaldaren.Design.ErrorList;
using Zaldaren.Design.Ai;

namespace ElbeLia.Shapes.Interactions;

public interface IResultButtonShape : IStringTableButtonShape
{
    /// <summary>
    /// Get-only, so the interface offers no way to change the button kind after creation.
    /// </summary>
    ResultButtons ResultButtonType { get; }
}
