/*
 * Stores the classic-view flag, and whether a group is collapsed for each object group key and
 * slide.
 */
namespace ElbeLia.Triggers.Internal.ViewModel
{
    internal interface ITriggerViewSettings
    {
        bool ClassicView { get; set; }
        void SaveCollapsed(bool collapsed, IObjectGroupKey groupKey, ISlide slide);
        bool GetCollapsed(IObjectGroupKey groupKey, ISlide slide);
    }
}
