namespace Zaldaren.Timeline.View
{
   using System.Diagnostics.CodeAnalysis;
   using System.Windows.Forms;

   using Zaldaren.Windows.Forms;
   using Zaldaren.Windows.Forms.Controls;

   /// <summary>
   /// A specialized <see cref="FloatableTabPage"/> for the timeline tab
   /// that uses a <see cref="TimelineFloatingWindow"/> for the timeline tab command.
   /// </summary>
   /// <remarks>
   /// Instantiate with <c>new TimelineTabPage(text, control, command, floatingStateSetting, timelineTabCommand)</c>.
   /// Unlike the base <see cref="FloatableTabPage"/>, this class creates a <see cref="TimelineFloatingWindow"/>
   /// when floated and a timeline tab command was supplied.
   /// </remarks>
   public sealed class TimelineTabPage : FloatableTabPage
   {
      /// <summary>
      /// Duration in milliseconds that tooltips remain visible.
      /// </summary>
      public const int ToolTipAutoPopDelay = 10000;

      /// <summary>
      /// Gets a value indicating whether a timeline-specific tab command was supplied.
      /// </summary>
      /// <remarks>
      /// When <c>true</c>, the associated <see cref="FloatableTabPage"/> will create a <see cref="TimelineFloatingWindow"/> if floated.
      /// </remarks>
      internal bool HasTimelineTabCommand => this.customCaptionButtonCommand != null;

      /// <summary>
      /// Initializes a new instance of the <see cref="TimelineTabPage"/> class.
      /// </summary>
      /// <remarks>
      /// Constructs a tab page intended for a timeline. The provided <paramref name="timelineTabCommand"/>
      /// is passed as the custom caption button command so that any floating created by this instance will use
      /// the timeline-specific floating window.
      /// </remarks>
      /// <param name="text">
      /// The tab's display text.
      /// </param>
      /// <param name="control">
      /// The control to host inside the tab.
      /// </param>
      /// <param name="command">
      /// The command to associate with the tab.
      /// </param>
      /// <param name="floatingStateSetting">
      /// The settings key used to persist the floating window state.
      /// </param>
      /// <param name="timelineTabCommand">
      /// The timeline-specific command that will be used as the custom caption button command for floating windows.
      /// </param>
      public TimelineTabPage(string text, Control control, ICommand command, string floatingStateSetting, ICommand timelineTabCommand)
         : base(text, control, command, floatingStateSetting, timelineTabCommand)
      {
      }

      /// <summary>
      /// Creates the floating window for this tab page, choosing a timeline-specific window when appropriate.
      /// </summary>
      /// <remarks>
      /// If no timeline-specific command is configured, this method returns the base class's floating window.
      /// Otherwise it delegates to <see cref="TimelineFloatingWindow.CreateTimelineFloatingWindow"/>.
      /// </remarks>
      /// <returns>A newly created <see cref="FloatingWindow"/> instance.</returns>
      protected override FloatingWindow CreateBasicFloatingWindow()
      {
         // When no timeline command is configured, defer to the base-class behavior.
         if (this.customCaptionButtonCommand == null)
         {
            // A null timelineTabCommand given to the constructor ends up here, so that page floats
            // in the standard window. HasTimelineTabCommand tests the same field, so it reports
            // false in exactly this case. If either check changes, change the other too, or
            // callers will expect a window type they never get.
            return base.CreateBasicFloatingWindow();
         }

         // For timeline tabs, use the specialized TimelineFloatingWindow.
         return TimelineFloatingWindow.CreateTimelineFloatingWindow(this.FindForm(), this.Text, this.customCaptionButtonCommand);
      }
   }
}
