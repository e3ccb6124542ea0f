/*
 * Describes an embedded SWF stage object that adds no data of its own; its constructors only
 * forward to the base stage object, either bare, with a drawing theme, or with id, position, size
 * and depth.
 */
using System;
using Zaldaren.Drawing.Theme;

namespace Zaldaren.Bridgewater.Player.Objects.StageObjects
{
    /// <summary>
    /// Object for embedding a Flash SWF into your slide.
    /// </summary>
    public sealed class bwObjSwf : bwStageObject
    {
        public const string XML_NODE_NAME = "swf";

        public bwObjSwf()
        {
        }

        public bwObjSwf(DrawingTheme drawingTheme) : base(drawingTheme)
        {
        }

        public bwObjSwf(string strId,
            int nXPos,
            int nYPos,
            int nWidth,
            int nHeight,
            int nDepth,
            bool bResume = false) : base(strId, nXPos, nYPos, nWidth, nHeight, nDepth, bResume)
        {
            // Do nothing
        }
    }
}
