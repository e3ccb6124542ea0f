/*
 * Builds the Left, Front and Right perspective tabs for an illustrated character and passes a tab
 * click back to the selection. The constructor subscribes to the selection's Updated event and
 * Dispose unsubscribes, so each selection change runs Update again. Each update fills the items as
 * pairs of localized label and enabled flag, and marks the tab that matches the configuration's
 * perspective. Select compares labels against the localized strings, so the same localizer has to
 * produce both the items and those lookups.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal.Characters
{
    using System;
    using System.Drawing;
    using System.Linq;
    using System.Collections.Generic;
    using ThreeSixty.Model;
    using Windows.Forms.Metro;
    using ContentLibrary.ViewModel.Characters;

    internal sealed class PreviewConfigurationTabs : TabBase
    {
        private readonly ISelection selection;
        private readonly ILocalizer localizer;

        public override int FontSizePixels => 16;

        public override int HorizontalSpacingPixels => 25;

        public override ContentAlignment Alignment => ContentAlignment.MiddleCenter;

        public PreviewConfigurationTabs(ISelection selection, ILocalizer localizer, IMetroColorTable colorTable)
            : base(colorTable)
        {
            this.selection = selection;
            this.localizer = localizer;

            // UpdateCore adds to this list, so it is created before the subscription and before
            // the first Update call below.
            items = new List<Tuple<string, bool>>();

            RegisterForEvents();
            Update();
        }

        public override void Dispose() => UnregisterForEvents();

        protected override void UpdateCore()
        {
            IIllustratedCharacterConfiguration illustratedCharacterConfiguration = 
                selection.CharacterConfiguration as IIllustratedCharacterConfiguration;
            
            if (illustratedCharacterConfiguration != null)
            {
                // A perspective tab is enabled only when both the pose and the expression can be
                // rendered from that side. For example, a pose that renders Front but not Left
                // gives Left false and Front true.
                items.Add(new Tuple<string, bool>(
                    localizer.GetLocalization("PerspectiveLeft"), 
                    illustratedCharacterConfiguration.Pose.SupportsRendered(IllustratedCharacterPerspective.Left) 
                    && illustratedCharacterConfiguration.Expression.SupportsRendered(IllustratedCharacterPerspective.Left)));
                
                items.Add(new Tuple<string, bool>(
                    localizer.GetLocalization("PerspectiveFront"), 
                    illustratedCharacterConfiguration.Pose.SupportsRendered(IllustratedCharacterPerspective.Front)
                    && illustratedCharacterConfiguration.Expression.SupportsRendered(IllustratedCharacterPerspective.Front)));
                
                items.Add(new Tuple<string, bool>(
                    localizer.GetLocalization("PerspectiveRight"), 
                    illustratedCharacterConfiguration.Pose.SupportsRendered(IllustratedCharacterPerspective.Right)
                    && illustratedCharacterConfiguration.Expression.SupportsRendered(IllustratedCharacterPerspective.Right)));

                // Front and Right map to their own labels; any other perspective value, Left
                // included, selects the Left label.
                selectedItem = illustratedCharacterConfiguration.Perspective == IllustratedCharacterPerspective.Front 
                    ? localizer.GetLocalization("PerspectiveFront")
                    : (illustratedCharacterConfiguration.Perspective == IllustratedCharacterPerspective.Right 
                        ? localizer.GetLocalization("PerspectiveRight") 
                        : localizer.GetLocalization("PerspectiveLeft"));
            }
            else
            {
                // Without an illustrated configuration, no tab is selected.
                selectedItem = null;
            }
        }

        public override void Select(string item)
        {
            // The clicked label is found by ordinal match. First throws if the label is not among
            // the items, and a click on a disabled tab is ignored.
            if (!items.First(tabItem => tabItem.Item1.Equals(item, StringComparison.Ordinal)).Item2)
            {
                // This item is not selectable
                return;
            }

            // Turns the label back into a perspective with the same fallback as UpdateCore: Front,
            // then Right, otherwise Left.
            selection.SetPerspective(item.Equals(localizer.GetLocalization("PerspectiveFront"), StringComparison.Ordinal)
                ? IllustratedCharacterPerspective.Front
                : item.Equals(localizer.GetLocalization("PerspectiveRight"), StringComparison.Ordinal)
                    ? IllustratedCharacterPerspective.Right
                    : IllustratedCharacterPerspective.Left);
        }

        private void RegisterForEvents() => selection.Updated += SelectionOnUpdated;

        private void UnregisterForEvents() => selection.Updated -= SelectionOnUpdated;

        private void SelectionOnUpdated(object sender, EventArgs eventArgs) => Update();
    }
}
