namespace Zaldaren.Design.Publish
{
    /// <summary>A publish failure on one slide, which the error report names.</summary>
    public interface IPublishSlideException
    {
        ISlide SlideReference { get; set; }
    }
}
