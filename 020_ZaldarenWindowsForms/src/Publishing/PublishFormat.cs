/*
 * Publish output formats; HTML5 is the only member, value 0.
 */
namespace Zaldaren.Windows.Forms.Publishing
{
    public enum PublishFormat
    {
        HTML5
    }
}
