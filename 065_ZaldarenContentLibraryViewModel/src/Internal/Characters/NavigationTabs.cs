/*
 * Drives the navigation tab strip with three tabs (Character, Expression, Pose), each held as a
 * tuple of localized text and an enabled flag. The constructor subscribes to selection updates and
 * page changes, then calls Update once so the tabs are filled before any event arrives; Dispose
 * unsubscribes. UpdateCore marks the tab for the current page and rebuilds the tuples from the
 * selected character's download state and type. Select maps a clicked text back to a page.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal.Characters
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using Zaldaren.ThreeSixty.Model;
    using INotifications = Zaldaren.ContentLibrary.ViewModel.Characters.INotifications;
    using ViewModel.Characters;
    using Windows.Forms.Metro;

    internal sealed class NavigationTabs : TabBase
    {
        private readonly ICharacterBrowserModel characterBrowserModel;
        private readonly ICharacterLibrary characterLibrary;
        private readonly INotifications notifications;
        private readonly INotifier notifier;
        private readonly ILocalizer localizer;
        /// <summary>
        /// Pages this strip may show. The set decides both which tab can be marked selected and
        /// which tabs are enabled for a downloaded character.
        /// </summary>
        private readonly IEnumerable<Page> availablePages;

        public override int FontSizePixels => 20;

        public override int HorizontalSpacingPixels => 10;

        public override ContentAlignment Alignment => ContentAlignment.MiddleLeft;

        public NavigationTabs(
            ICharacterBrowserModel characterBrowserModel,
            ICharacterLibrary characterLibrary,
            INotifications notifications,
            INotifier notifier,
            ILocalizer localizer,
            IMetroColorTable colorTable,
            IEnumerable<Page> availablePages) : base(colorTable)
        {
            this.characterBrowserModel = characterBrowserModel;
            this.characterLibrary = characterLibrary;
            this.notifications = notifications;
            this.notifier = notifier;
            this.localizer = localizer;
            this.availablePages = availablePages;
            // The handlers are attached before the first Update, and the first Update fills the
            // tabs so they are not empty until an event fires.
            RegisterForEvents();
            Update();
        }

        public override void Dispose()
        {
            // Detaching the handlers stops the selection and notifications from calling into this
            // instance, and from holding it through their delegates, after disposal.
            UnregisterForEvents();
        }

        private void RegisterForEvents()
        {
            characterBrowserModel.Selection.Updated += SelectionOnUpdated;
            notifications.PageChanged += NotificationsOnPageChanged;
        }

        private void UnregisterForEvents()
        {
            characterBrowserModel.Selection.Updated -= SelectionOnUpdated;
            notifications.PageChanged -= NotificationsOnPageChanged;
        }

        private void NotificationsOnPageChanged(
            object sender,
            EventArgs<Page> eventArgs)
        {
            Update();
        }

        private void SelectionOnUpdated(
            object sender,
            EventArgs eventArgs)
        {
            Update();
        }

        public override void Select(string item)
        {
            // First throws if the text is not among the current tabs. A click on a disabled tab
            // does nothing.
            var selectable = Items.First(tuple => tuple.Item1.Equals(item, StringComparison.Ordinal)).Item2;
            if (!selectable)
            {
                return;
            }
            // Tabs are matched by localized text, so these lookups must give the same strings
            // UpdateCore placed in the tuples.
            if (item.Equals(localizer.GetLocalization("Character"), StringComparison.Ordinal))
            {
                notifier.ChangePage(Page.Character);
            }
            else if (item.Equals(localizer.GetLocalization("Expression"), StringComparison.Ordinal))
            {
                notifier.ChangePage(Page.IllustratedExpression);
            }
            else if (item.Equals(localizer.GetLocalization("Pose"), StringComparison.Ordinal))
            {
                // The single Pose tab leads to the pose page that matches the selected character's
                // type.
                switch (characterBrowserModel.Selection.CharacterConfiguration.CharacterType)
                {
                    case CharacterType.Illustrated:
                        notifier.ChangePage(Page.IllustratedPose);
                        break;
                    case CharacterType.Photographic:
                        notifier.ChangePage(Page.PhotographicPose);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("Invalid Character Type");
                }
            }
            else
            {
                // Reached only when the text is a tab whose text matches none of the three
                // localized names.
                throw new ArgumentException("item");
            }
        }

        protected override void UpdateCore()
        {
            // When the current page is not in availablePages, selectedItem keeps whatever value it
            // had before.
            if (IsPageVisible(characterBrowserModel.Page))
            {
                switch (characterBrowserModel.Page)
                {
                    case Page.Character:
                        selectedItem = localizer.GetLocalization("Character");
                        break;
                    case Page.IllustratedExpression:
                        selectedItem = localizer.GetLocalization("Expression");
                        break;
                    // Both pose pages map to the one Pose tab.
                    case Page.IllustratedPose:
                    case Page.PhotographicPose:
                        selectedItem = localizer.GetLocalization("Pose");
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("Invalid Page Type");
                } 
            }
            
            // The download check uses the selection's current character id.
            if (characterLibrary.IsDownloaded(characterBrowserModel.Selection.Current.Id)) 
            {
                ShowAvailableCharacter();
            }
            else 
            {
                ShowUnavailableCharacter();
            }
        }

        private bool IsPageVisible(Page page)
        {
            return availablePages.Contains(page);
        }

        private void ShowUnavailableCharacter()
        {
            // For a character that is not downloaded, only Character is enabled. This holds even
            // when the Character page is not in availablePages.
            items = new List<Tuple<string, bool>>
            {
                Tuple.Create(
                    localizer.GetLocalization("Character"),
                    true),
                Tuple.Create(
                    localizer.GetLocalization("Expression"),
                    false),
                Tuple.Create(
                    localizer.GetLocalization("Pose"),
                    false)
            };
        }

        private void ShowAvailableCharacter()
        {
            // For an illustrated character, each tab is enabled by its page's availability. For a
            // photographic character, Expression is always disabled. For example, with pages
            // {Character, PhotographicPose}, a photographic character gets Character and Pose
            // enabled and Expression disabled.
            switch (characterBrowserModel.Selection.CharacterConfiguration.CharacterType)
            {
                case CharacterType.Illustrated:
                    items = new List<Tuple<string, bool>>
                    {
                        Tuple.Create(
                            localizer.GetLocalization("Character"),
                            IsPageVisible(Page.Character)),
                        Tuple.Create(
                            localizer.GetLocalization("Expression"),
                            IsPageVisible(Page.IllustratedExpression)),
                        Tuple.Create(
                            localizer.GetLocalization("Pose"),
                            IsPageVisible(Page.IllustratedPose))
                    };
                    break;
                case CharacterType.Photographic:
                    items = new List<Tuple<string, bool>>
                    {
                        Tuple.Create(
                            localizer.GetLocalization("Character"),
                            IsPageVisible(Page.Character)),
                        Tuple.Create(
                            localizer.GetLocalization("Expression"),
                            false),
                        Tuple.Create(
                            localizer.GetLocalization("Pose"),
                            IsPageVisible(Page.PhotographicPose))
                    };
                    break;
                default:
                    // Any character type other than illustrated or photographic is rejected.
                    throw new ArgumentOutOfRangeException("Invalid Character Type");
            }
        }
    }
}
