/*
 * Lists stock sounds; each member except None carries a Resource attribute naming its mp3 file.
 */
namespace Zaldaren.Resources
{
    public enum StockSounds
    {
        None = 0,
        [Resource("ding.mp3")]
        Ding = 1,
        [Resource("blank.mp3")]
        Blank = 2,
        [Resource("mousedown.mp3")]
        MouseClick = 3,
        [Resource("mousedoubleclick.mp3")]
        MouseDoubleClick = 4,        
    }
}
