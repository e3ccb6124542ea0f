/*
 * Maps an AdvanceMode value to its localized display text from the resources.
 */
using System;
using Zaldaren.Enums;

namespace Zaldaren.Design
{
    public static class AdvanceModeInfo
    {
        public static string GetDescription(this AdvanceMode advanceMode)
        {
            switch (advanceMode)
            {
                case AdvanceMode.Automatically:
                    return Properties.Resources.AdvanceModeAutomatically;
                case AdvanceMode.ByUser:
                    return Properties.Resources.AdvanceModeByUser;
                default:
                    // Any other value, such as an undefined integer cast to the enum, throws
                    // instead of returning text.
                    throw new ArgumentOutOfRangeException(nameof(advanceMode));
            }
        }
    }
}
