/*
 * Maps RightToLeft to bidi level 1 and every other flow direction to 0.
 */
using Zaldaren.Enums;

namespace Zaldaren.Text
{
    public static class FlowDirectionExtensions
    {
        public static int ToBidiLevel(this FlowDirection value)
        {
            return value == FlowDirection.RightToLeft ? 1 : 0;
        }
    }
}
