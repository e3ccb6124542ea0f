/*
 * Carries the Direction picked in AnimationDirectionComboBox to AnimationDirectionSelected
 * handlers, and the constructor sets it once.
 */
using System;
using Zaldaren.Enums;

namespace Zaldaren.Design.UI.Ribbon.Widgets
{
    public sealed class AnimationDirectionSelectedEventArgs : EventArgs
    {
        public Direction Direction { get; }
        public AnimationDirectionSelectedEventArgs(Direction direction)
        {
            Direction = direction;
        }
    }
}
