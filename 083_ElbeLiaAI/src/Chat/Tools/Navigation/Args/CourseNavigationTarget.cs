/*
 * Places in the course a navigation tool can move the view to.
 */
namespace ElbeLia.AI.Chat.Tools.Navigation.Args;

internal enum CourseNavigationTarget
{
   Scene,
   Slide,
   StoryView,
   MasterView
}
