/*
 * Extension method that turns a ResetMode value into display text from this assembly's resources.
 * Values other than the three named cases throw instead of returning text.
 */
using System;
using Zaldaren.Enums;

namespace Zaldaren.Design
{
    public static class ResetModeInfo
    {
        public static string GetDescription(this ResetMode resetMode)
        {
            string result;
            switch (resetMode)
            {
                case ResetMode.Automatically: result = Properties.Resources.ResetModeAuto; break;
                case ResetMode.Yes: result = Properties.Resources.ResetModeYes; break;
                case ResetMode.No: result = Properties.Resources.ResetModeNo; break;
                default: throw new ArgumentOutOfRangeException("resetMode");
            }
            return result;
        }
    }
}
