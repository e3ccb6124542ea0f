/*
 * User prompts for team media. One method collects permissions for a new folder from its name and
 * owner. Four methods return whether the user cancels a move, a permanent deletion or an empty.
 */
using System.Collections.Generic;
using ElbeLia.Subscription;

namespace ElbeLia.TeamMedia
{
	public interface IUserInteractions
	{
		FolderPermission[] GetNewPermissions(string folderName, User ownerUser);
		bool ShouldCancelMoveSharedToShared(IReadOnlyCollection<IFolderContentItem> items);
		bool ShouldCancelMoveSharedToPrivate(IReadOnlyCollection<IFolderContentItem> items);
		bool ShouldCancelPermanentDeletion(IReadOnlyCollection<IFolderContentItem> items);
		bool ShouldCancelEmpty(IReadOnlyCollection<IFolderContentItem> items);
	}
}
