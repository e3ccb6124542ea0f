namespace Zaldaren.Model.Player
{
    /// <summary>
    /// A slide that carries its own player-control layout: its navigation data, the one used in the
    /// LMS review mode, and the names of the layouts they are published under.
    /// </summary>
    public interface ISlideNavigationDataProvider
    {
        bool HasSlideNavigationData { get; }
        ISlideNavigationData SlideNavigationData { get; }
        ISlideNavigationData SlideReviewModeNavigationData { get; }
        string LayoutSlideType { get; }
        string PlayerLayoutName { get; }
        string ReviewModePlayerLayoutName { get; }
    }
}
