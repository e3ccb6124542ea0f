/*
 * Splits a path point byte into a type (low four bits) and flags (high four bits). Flag 0x8 adds
 * CloseSubpath when Type is read, so byte 0x81 yields Line with CloseSubpath.
 */
using System;
using System.Drawing.Drawing2D;

namespace Zaldaren.Drawing.Imaging.Shapes.Records;

public class EmfPlusPathPointType
{
    private const int CloseSubpathFlag = 0x8;
    private PathPointType type;
    public int Flags { get; internal set; }

    public PathPointType Type
    {
        get
        {
            if ((this.Flags & CloseSubpathFlag) != CloseSubpathFlag)
                return type;

            return type | PathPointType.CloseSubpath;
        }
        internal set => this.type = value;
    }

    public EmfPlusPathPointType()
    {
    }

    public EmfPlusPathPointType(byte toRead)
    {
        this.Type = (PathPointType)(toRead & 0xF);
        this.Flags = toRead >> 4;
    }
}
