namespace Zaldaren.ThreeSixty.Model
{
    public enum StockMediaType
    {
        Photo,
        Illustration,
        Icon,
        Video
    }
}
