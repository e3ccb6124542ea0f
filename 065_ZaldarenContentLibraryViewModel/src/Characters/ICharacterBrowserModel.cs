/*
 * Extends the content library browser with character pages. It re-declares Notifier, Notifications
 * and Preview with character-specific types, and adds the current page, navigation tabs,
 * expression and pose items, pose filters, crop type and selection.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Characters;

using System.Collections.Generic;
using ThreeSixty.Model;

public interface ICharacterBrowserModel : IContentLibraryBrowserModel<ICharacterMeta>
{
	new INotifier Notifier { get; }
	new INotifications Notifications { get; }
	Page Page { get; }
	ITab Navigation { get; }
	IEnumerable<IItem> IllustratedExpressions { get; }
	IEnumerable<IItem> IllustratedPoses { get; }
	IItems PhotographicPoses { get; }
	IEnumerable<IFilterItem> PoseFilterItems { get; }
	new IPreview Preview { get; }
	CropType CropType { get; }
	ISelection Selection { get; }
}
