/*
 * Describes a hide action on a referenced object by reusing bwActDisplay with zeros for its first
 * two arguments. The new constant replaces the base node name with "hide".
 */
using System;
using Zaldaren.Bridgewater.Player.Objects;

namespace Zaldaren.Bridgewater.Player.Actions.Object
{
    /// <summary>
    /// Action: DisplayObject.Hide()
    /// </summary>
    public sealed class bwActHide
        : bwActDisplay
    {
        public bwActHide() { }
        public bwActHide(string strObjRef, eValueType vtType = eValueType.str)
            : base(0, 0, strObjRef, vtType)
        { }

        public new const string XML_NODE_NAME = "hide";
    }
}
