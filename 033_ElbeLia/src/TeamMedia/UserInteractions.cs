/*
 * Confirmation and permission prompts for team media operations, shown over the browser dialog.
 * Each ShouldCancel method supplies a title, four message templates and an OK caption to a shared
 * helper. The helper picks one template from the item count and the kind of the first item,
 * formats it, and shows an OK/Cancel warning box. The answer is true unless the user pressed OK.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using ElbeLia.Properties;
using ElbeLia.Subscription;
using Zaldaren.Web;
using Zaldaren.Wpf;
using static System.Windows.Forms.MessageBoxIcon;
using Keys = System.Windows.Forms.Keys;
using static System.Windows.Forms.MessageBoxButtons;
using static ElbeLia.Properties.Resources;
using MessageBoxEx = Zaldaren.Windows.Forms.MessageBoxEx;

namespace ElbeLia.TeamMedia
{
    internal sealed class UserInteractions : IUserInteractions
    {
        private readonly ITeam team;
        private readonly TeamMediaBrowserDialog teamMediaBrowser;

        public UserInteractions
        (
            ITeam team,
            TeamMediaBrowserDialog teamMediaBrowser)
        {
            this.team = team;
            this.teamMediaBrowser = teamMediaBrowser;
        }

        /// <summary>
        /// Returns null when ShowShareDialog returns null; otherwise it returns the permissions
        /// from that result.
        /// </summary>
        public FolderPermission[] GetNewPermissions
        (
            string folderName,
            User ownerUser) =>
            PermissionsEditor.ShowShareDialog(team, folderName, ownerUser, teamMediaBrowser)?.Permissions;

        public bool ShouldCancelMoveSharedToShared(IReadOnlyCollection<IFolderContentItem> items) =>
            ShowWarning(
                items,
                Move,
                TeamMediaMoveSharedToSharedWarningSingleFolder,
                TeamMediaMoveSharedToSharedSingleFile,
                TeamMediaMoveSharedToSharedMultipleFolders,
                TeamMediaMoveSharedToSharedMultipleFiles,
                okButtonText: Move);

        public bool ShouldCancelMoveSharedToPrivate(IReadOnlyCollection<IFolderContentItem> items) =>
            ShowWarning(
                items,
                Move,
                TeamMediaMoveSharedToPrivateWarningSingleFolder,
                TeamMediaMoveSharedToPrivateSingleFile,
                TeamMediaMoveSharedToPrivateMultipleFolders,
                TeamMediaMoveSharedToPrivateMultipleFiles,
                okButtonText: Move);

        public bool ShouldCancelPermanentDeletion(IReadOnlyCollection<IFolderContentItem> items) =>
            ShowWarning(
                items,
                DeleteForever,
                TeamMediaPermanentlyDeleteWarningSingleFolder,
                TeamMediaPermanentlyDeleteWarningSingleFile,
                TeamMediaPermanentlyDeleteWarningMultipleFolders,
                TeamMediaPermanentlyDeleteWarningMultipleFiles,
                okButtonText: DeleteForever);

        /// <summary>
        /// Both multiple-item slots take the same template, so for several items the text is the
        /// same whether the first item is a folder or a file. Single items reuse the
        /// permanent-delete wording.
        /// </summary>
        public bool ShouldCancelEmpty(IReadOnlyCollection<IFolderContentItem> items) =>
            ShowWarning(
                items,
                DeleteForever,
                TeamMediaPermanentlyDeleteWarningSingleFolder,
                TeamMediaPermanentlyDeleteWarningSingleFile,
                TeamMediaEmptyWarningMultipleItems,
                TeamMediaEmptyWarningMultipleItems,
                okButtonText: DeleteForever);

        private bool ShowWarning(
            IReadOnlyCollection<IFolderContentItem> items,
            string title,
            string warningSingleFolder,
            string warningSingleFile,
            string warningMultipleFolders,
            string warningMultipleFiles,
            string okButtonText)
        {
            // An empty collection cancels without showing anything. For several items, only the
            // first item's type is checked. For example, three items whose first is a folder get
            // the multiple-folders template formatted with 3, even if the other two are files. A
            // first item that is neither view model throws ArgumentOutOfRangeException.
            switch (items.Count)
            {
                case 0:
                    return true;
                case 1:
                    // Single-item templates are formatted with the item's Name; the multiple-item
                    // ones below are formatted with the count.
                    switch (items.First())
                    {
                        case FolderViewModel folder:
                            return
                                ShowWarning(
                                    title,
                                    string.Format(warningSingleFolder, folder.Name),
                                    okButtonText);
                        case MediumViewModel medium:
                            return
                                ShowWarning(
                                    title,
                                    string.Format(warningSingleFile, medium.Name),
                                    okButtonText);
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                default:
                    switch (items.First())
                    {
                        case FolderViewModel _:
                            return
                                ShowWarning(
                                    title,
                                    string.Format(warningMultipleFolders, items.Count),
                                    okButtonText);
                        case MediumViewModel _:
                            return
                                ShowWarning(
                                    title,
                                    string.Format(warningMultipleFiles, items.Count),
                                    okButtonText);
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
            }
        }

        /// <summary>
        /// The box is owned by the browser window through AsLegacyWindow and receives okButtonText
        /// in the trailing string array. Any result other than OK counts as a cancel.
        /// </summary>
        private bool ShowWarning(string title, string message, string okButtonText) =>
            MessageBoxEx
                .Show(
                    teamMediaBrowser.AsLegacyWindow(),
                    message,
                    title,
                    OKCancel,
                    Exclamation,
                    new[] { okButtonText }) != System.Windows.Forms.DialogResult.OK;
    }
}
