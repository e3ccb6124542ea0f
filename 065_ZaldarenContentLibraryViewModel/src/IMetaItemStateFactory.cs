/*
 * Creates the state tracker for one package meta.
 */
namespace Zaldaren.ContentLibrary.ViewModel;

using ThreeSixty.Model;

public interface IMetaItemStateFactory
{
	IMetaItemState Create(IContentLibraryPackageMeta contentLibraryPackageMeta);
}
