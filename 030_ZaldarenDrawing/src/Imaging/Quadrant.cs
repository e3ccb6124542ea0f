/*
 * Eight compass sectors in clockwise order, starting at NNW with value 0.
 */
namespace Zaldaren.Drawing.Imaging
{
    public enum Quadrant
    {
        NNW,
        NNE,
        ENE,
        ESE,
        SSE,
        SSW,
        WSW,
        WNW
    }
}
