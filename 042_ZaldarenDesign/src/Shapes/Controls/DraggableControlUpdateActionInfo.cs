/*
 * Maps the two drag update actions, Release and Drag, to their localized description strings.
 */
using System;
using Zaldaren.Enums;
namespace Zaldaren.Design.Shapes.Controls;

using Resources = Zaldaren.Design.Properties.Resources;
public static class DraggableControlUpdateActionInfo
{
  public static string GetDescription(this DraggableControlUpdateAction updateAction)
  {
    // Any value other than Release or Drag throws ArgumentOutOfRangeException.
    return updateAction switch
    {
      DraggableControlUpdateAction.Release => Resources.DraggableControlUpdateActionRelease,
      DraggableControlUpdateAction.Drag => Resources.DraggableControlUpdateActionDrag,
      _ => throw new ArgumentOutOfRangeException(nameof(updateAction))
    };
  }
}
