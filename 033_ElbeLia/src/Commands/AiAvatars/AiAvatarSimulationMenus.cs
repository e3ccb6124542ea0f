/*
 * Builds the diagnostic ribbon menus that simulate AI avatar insertion, replacement, regeneration,
 * failures and watermark removal. PopulateInsertMenu and PopulateEditMenu are the entry points,
 * and each fills a caller-owned RibbonMenu through private helpers. All of these helpers end in
 * CreateSubmenu, which wraps child items in a headed item that holds a nested RibbonMenu. Language
 * submenus get one entry per element of AvatarSimulationLanguage.All, while the failure and
 * watermark entries are fixed lists. AreSimulationsAvailable is a static gate that the force
 * commands read for their visibility.
 */
#nullable enable

using System.Collections.Generic;
using System.Linq;
using Zaldaren.Configuration;
using ElbeLia.Ai.Avatars;
using ElbeLia.Ai.Unwatermark;
using Zaldaren.Windows.Forms.Ribbon;
using ElbeLia.Commands.AiAvatars;

namespace ElbeLia.Commands.AiAvatars
{
    internal static class AiAvatarSimulationMenus
    {
        /// <summary>
        /// True only when all three feature flags report available; the &amp;&amp; chain stops at
        /// the first flag that is unavailable.
        /// </summary>
        public static bool AreSimulationsAvailable => Features.AiAvatarsAvailable.IsAvailable()
            && Features.AiAssistantSubscription.IsAvailable()
            && Features.DiagnosticCommands.IsAvailable();

        public static Zaldaren.Design.Shapes.AiAvatars.IAiAvatarShape? SelectedAvatar
        {
            get
            {
                var selectedShapes = Zaldaren.Design.UI.Ribbon.FormatterContext.Shapes;
                // Yields an avatar only for a single selection whose shape implements the avatar
                // interface. An empty selection, a multi-selection, a null collection (the
                // property pattern fails on null) or a non-avatar shape all give null.
                return selectedShapes is { Count: 1 }
                    ? selectedShapes[0] as Zaldaren.Design.Shapes.AiAvatars.IAiAvatarShape
                    : null;
            }
        }

        public static void PopulateInsertMenu(RibbonMenu menu)
        {
            // The insert menu gets three top-level groups in this order: per-language Insert, then
            // Misc with per-language Replace Single and the two force commands, then the UI test
            // groups.
            menu.Items.Add(CreateLanguageSubmenu("Insert", AvatarSimulationAction.Insert));
            menu.Items.Add(CreateSubmenu(
                "Misc",
                CreateLanguageSubmenu("Replace Single", AvatarSimulationAction.Replace),
                new RibbonMenuItem(new RibbonForceUnwatermarkAiAvatarCommand()),
                new RibbonMenuItem(new RibbonForceActiveSubscriptionCommand())));
            menu.Items.Add(CreateSubmenu(
                "UI tests",
                CreateFailuresSubmenu(),
                CreateWatermarkRemovalSubmenu()));
        }

        public static void PopulateEditMenu(RibbonMenu menu)
        {
            // The edit menu offers only per-language Regenerate.
            menu.Items.Add(CreateLanguageSubmenu("Regenerate", AvatarSimulationAction.Regenerate));
        }

        /// <summary>
        /// Each language in AvatarSimulationLanguage.All becomes one command labelled with its
        /// DisplayName and carrying the same action; ToArray feeds the params array of
        /// CreateSubmenu. If All is empty, the header still appears with an empty nested menu.
        /// </summary>
        private static RibbonMenuItem CreateLanguageSubmenu(
            string header,
            AvatarSimulationAction action)
            => CreateSubmenu(
                header,
                AvatarSimulationLanguage.All
                    .Select(language => new RibbonMenuItem(
                        new RibbonSimulateAiAvatarCommand(language.DisplayName, action, language)))
                    .ToArray());

        /// <summary>
        /// Each failure entry simulates an English insert that ends in the given failure kind. The
        /// last entry simulates resuming a generation that has no id.
        /// </summary>
        private static RibbonMenuItem CreateFailuresSubmenu()
            => CreateSubmenu(
                "Failures",
                CreateFailureItem(
                    "Connectivity",
                    Zaldaren.Design.Shapes.AiAvatars.AiAvatarFailureKind.Connectivity),
                CreateFailureItem(
                    "Unexpected",
                    Zaldaren.Design.Shapes.AiAvatars.AiAvatarFailureKind.Unexpected),
                CreateFailureItem(
                    "Validation Error",
                    Zaldaren.Design.Shapes.AiAvatars.AiAvatarFailureKind.ValidationError),
                CreateFailureItem(
                    "Audio Too Long",
                    Zaldaren.Design.Shapes.AiAvatars.AiAvatarFailureKind.AudioTooLong),
                CreateFailureItem(
                    "URL Expired",
                    Zaldaren.Design.Shapes.AiAvatars.AiAvatarFailureKind.UrlExpired),
                CreateFailureItem(
                    "Download Failed",
                    Zaldaren.Design.Shapes.AiAvatars.AiAvatarFailureKind.DownloadFailed),
                CreateFailureItem(
                    "Video Processing Failed",
                    Zaldaren.Design.Shapes.AiAvatars.AiAvatarFailureKind.VideoProcessingFailed),
                CreateFailureItem(
                    "Inactive AI Subscription",
                    Zaldaren.Design.Shapes.AiAvatars.AiAvatarFailureKind.InactiveSubscription),
                new RibbonMenuItem(new RibbonSimulateAiAvatarCommand(
                    "Resume: no generation id",
                    AvatarSimulationAction.UnresumableResume,
                    AvatarSimulationLanguage.English)));

        /// <summary>
        /// Every failure item shares the Insert action and English; only the label and the forced
        /// failure kind differ between them.
        /// </summary>
        private static RibbonMenuItem CreateFailureItem(
            string text,
            Zaldaren.Design.Shapes.AiAvatars.AiAvatarFailureKind failureKind)
        {
            return new RibbonMenuItem(new RibbonSimulateAiAvatarCommand(
                text,
                AvatarSimulationAction.Insert,
                AvatarSimulationLanguage.English,
                forcedFailure: failureKind));
        }

        /// <summary>
        /// Three entries, one per disposition kind given to the unwatermark simulation command:
        /// Proceed, Transient and Permanent.
        /// </summary>
        private static RibbonMenuItem CreateWatermarkRemovalSubmenu()
            => CreateSubmenu(
                "Watermark removal",
                new RibbonMenuItem(new RibbonSimulateAiAvatarUnwatermarkCommand(
                    "Success",
                    UnwatermarkDispositionKind.Proceed)),
                new RibbonMenuItem(new RibbonSimulateAiAvatarUnwatermarkCommand(
                    "Retryable failure",
                    UnwatermarkDispositionKind.Transient)),
                new RibbonMenuItem(new RibbonSimulateAiAvatarUnwatermarkCommand(
                    "Unrecoverable failure",
                    UnwatermarkDispositionKind.Permanent)));

        /// <summary>
        /// Produces the shape header item, then nested RibbonMenu, then items. The items go into
        /// the nested menu, not onto the header item, and keep the order in which they are passed.
        /// </summary>
        private static RibbonMenuItem CreateSubmenu(
            string header,
            params Zaldaren.Ribbon.Items.WidgetBase[] items)
        {
            var menuItem = new RibbonMenuItem(header);
            var subMenu = new RibbonMenu();
            subMenu.Items.AddRange(items);
            menuItem.Items.Add(subMenu);
            return menuItem;
        }
    }
}
