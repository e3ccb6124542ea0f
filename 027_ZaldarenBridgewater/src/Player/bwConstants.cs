using System.Globalization;

namespace Zaldaren.Bridgewater.Player
{
    /// <summary>
    /// Holds public constants for the Bridgewater Player
    /// </summary>
    public static class bwConstants
    {
        #region Trigger Constants

        /// <summary>
        /// Custom trigger
        /// </summary>
        public const string TRANS_CUSTOM = "custom";

        /// <summary>
        /// Appear trigger
        /// </summary>
        public const string TRANS_APPEAR = "appear";

        /// <summary>
        /// Fly trigger
        /// </summary>
        public const string TRANS_FLY = "fly";

        /// <summary>
        /// Fade trigger
        /// </summary>
        public const string TRANS_FADE = "fade";

        /// <summary>
        /// Grow trigger
        /// </summary>
        public const string TRANS_GROW = "grow";

        /// <summary>
        /// Spin trigger
        /// </summary>
        public const string TRANS_SPIN = "spin";

        /// <summary>
        /// Tween trigger
        /// </summary>
        public const string TRANS_TWEEN = "tween";

        #endregion

        #region Accessibility Constants

        /// <summary>
        /// Accessibility default state
        /// </summary>
        public const int ACC_STATE_DEFAULT = 0;

        /// <summary>
        /// Accessibility disabled state
        /// </summary>
        public const int ACC_STATE_DISABLED = 1;

        /// <summary>
        /// Accessibility pressed state
        /// </summary>
        public const int ACC_STATE_PRESSED = 8;

        /// <summary>
        /// Accessibility checked state
        /// </summary>
        public const int ACC_STATE_CHECKED = 16;

        #endregion

        /// <summary>
        /// The translatable id for common Windows keys like [CTRL], [SHIFT], ALT, etc
        /// </summary>
        public const string WINDOW_ID = "WindowId";

        #region Constants for some lesser known Player messages (under the CommonMsg collection)

        /// <summary>
        /// Id of the message (under CommonMsg) to use when notifying users about chrome
        /// security.
        /// </summary>
        public const string CHROME_SECURITY_MSG_ID = "chrome23";

        /// <summary>
        /// Title param
        /// </summary>
        public const string CHROME_SECURITY_MSG_TITLE = "title";

        /// <summary>
        /// Description param
        /// </summary>
        public const string CHROME_SECURITY_MSG_DESC = "description";

        /// <summary>
        /// Link text param
        /// </summary>
        public const string CHROME_SECURITY_MSG_LINKTEXT = "linkText";

        /// <summary>
        /// Link url param
        /// </summary>
        public const string CHROME_SECURITY_MSG_LINKURL = "linkUrl";
        #endregion

        /// <summary>
        /// Returns a string representation of the key code plus modifiers
        /// </summary>
        /// <param name="nKeyCode"></param>
        /// <param name="bCtrl"></param>
        /// <param name="bShift"></param>
        /// <param name="bAlt"></param>
        /// <returns></returns>
        /// <remarks>Based on 
        /// http://jqueryui.com/breakdown/0.8.0/demos/ui.core.js/ui.keycode.js.html
        /// </remarks>
        public static string GetKeyCodeString(int nKeyCode, bool bCtrl, bool bShift, bool bAlt)
        {
            // The key name and the modifier prefix are built separately, and the prefix is joined
            // in front of the key at the end.
            var strKey = "";
            var strMessage = "";

            // Codes 48 through 90 are written as their own character. For example, 65 gives "A"
            // and 49 gives "1". These are not wrapped in brackets because they are a single
            // character.
            if (nKeyCode >= 48 && nKeyCode <= 90)
            {
                strKey = ((char)nKeyCode).ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                // These are browser keyCode values. Leading zeros such as 035 are still decimal in
                // C#, so 035 is 35.
                switch (nKeyCode)
                {
                    case 8: strKey = "BACKSPACE"; break;
                    case 20: strKey = "CAPS_LOCK"; break;
                    case 46: strKey = "DELETE"; break;
                    case 40: strKey = "DOWN"; break;
                    case 035: strKey = "END"; break;
                    case 13: strKey = "ENTER"; break;
                    case 27: strKey = "ESCAPE"; break;
                    case 112: strKey = "F1"; break;
                    case 113: strKey = "F2"; break;
                    case 114: strKey = "F3"; break;
                    case 115: strKey = "F4"; break;
                    case 116: strKey = "F5"; break;
                    case 117: strKey = "F6"; break;
                    case 118: strKey = "F7"; break;
                    case 119: strKey = "F8"; break;
                    case 120: strKey = "F9"; break;
                    case 121: strKey = "F10"; break;
                    case 122: strKey = "F11"; break;
                    case 123: strKey = "F12"; break;
                    case 124: strKey = "F13"; break;
                    case 125: strKey = "F14"; break;
                    case 126: strKey = "F15"; break;
                    case 036: strKey = "HOME"; break;
                    case 045: strKey = "INSERT"; break;
                    case 037: strKey = "LEFT"; break;
                    case 034: strKey = "PAGE_DOWN"; break;
                    case 033: strKey = "PAGE_UP"; break;
                    case 039: strKey = "RIGHT"; break;
                    case 032: strKey = "SPACE"; break;
                    case 009: strKey = "TAB"; break;
                    case 038: strKey = "UP"; break;

                    // Numpad keys map to the same text as the main keyboard keys. For example, 97
                    // and 49 both produce "1", so the label does not reveal which key was pressed.
                    case 96: strKey = "0"; break;
                    case 97: strKey = "1"; break;
                    case 98: strKey = "2"; break;
                    case 99: strKey = "3"; break;
                    case 100: strKey = "4"; break;
                    case 101: strKey = "5"; break;
                    case 102: strKey = "6"; break;
                    case 103: strKey = "7"; break;
                    case 104: strKey = "8"; break;
                    case 105: strKey = "9"; break;
                    case 107: strKey = "+"; break;
                    case 110: strKey = "."; break;
                    case 111: strKey = "/"; break;
                    case 106: strKey = "*"; break;
                    case 109: strKey = "-"; break;

                    // Punctuation codes map to one character each, so they stay unbracketed. For
                    // example, 186 gives ";".
                    case 186: strKey = ";"; break;
                    case 187: strKey = "="; break;
                    case 188: strKey = ","; break;
                    case 189: strKey = "-"; break;
                    case 190: strKey = "."; break;
                    case 191: strKey = "/"; break;
                    case 192: strKey = "'"; break;
                    case 219: strKey = "["; break;
                    case 221: strKey = "]"; break;
                    case 222: strKey = "\\"; break;
                    case 223: strKey = "`"; break;

                    // Any unknown code is shown by its number. For example, 300 gives "#300",
                    // which then becomes "[#300]" below.
                    default: strKey = "#" + nKeyCode; break;
                } // switch

                // Named keys are wrapped in brackets so they read like the modifiers. For example,
                // 112 gives "[F1]" while 191 stays "/".
                if (strKey.Length > 1)
                {
                    strKey = "[" + strKey + "]";
                }
            } // if

            // Modifiers are always written in the order CTRL, SHIFT, ALT, whatever order they were
            // pressed in. For example, 65 with Ctrl and Shift gives "[CTRL] + [SHIFT] + A".
            if (bCtrl)
            {
                strMessage += "[CTRL] + ";
            }

            if (bShift)
            {
                strMessage += "[SHIFT] + ";
            }

            if (bAlt)
            {
                strMessage += "[ALT] + ";
            }

            strMessage += strKey;

            return strMessage;
        } // GetKeyCodeString
    }
}
