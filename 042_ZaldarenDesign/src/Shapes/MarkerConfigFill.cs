/*
 * Holds a fill as three parallel lists, where entry i of Stops, Alphas and Colors together form
 * one color stop, plus a rotation. The lists start empty, and replacing one list through its
 * setter leaves the others unchanged.
 */
using Zaldaren.Bridgewater.Common.Drawing;
using System.Collections.Generic;

namespace Zaldaren.Design.Shapes;

public sealed class MarkerConfigFill
{
    private List<int> stops = new List<int>();

    public eFillType Type
    {
        get;
        set;
    }

    public List<int> Stops
    {
        get { return stops; }
        set { stops = value; }
    }

    public List<int> Alphas
    {
        get { return alphas; }
        set { alphas = value; }
    }

    private List<int> alphas = new List<int>();

    public List<string> Colors
    {
        get { return colors; }
        set { colors = value; }
    }

    private List<string> colors = new List<string>();

    public int Rotation
    {
        get;
        set;
    }
}
