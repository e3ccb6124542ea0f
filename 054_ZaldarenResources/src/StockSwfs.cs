/*
 * Lists stock swf clips; every member but None names its file through Resource.
 */
namespace Zaldaren.Resources
{
    public enum StockSwfs
    {
        None = 0,
        [Resource("glow.swf")]
        Glow = 1,
        [Resource("swirl.swf")]
        Swirl = 2,
        [Resource("marker.swf")]
        Marker = 3,
    }
}
