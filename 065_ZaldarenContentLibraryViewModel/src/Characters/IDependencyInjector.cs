/*
 * Declares three ways to build a character browser model: a fresh browse, and two that open on an
 * existing configuration, one of which also says whether a character is being replaced.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Characters;

using Zaldaren.Windows.Forms.Metro;
using ThreeSixty.Model;

public interface IDependencyInjector
{
	/// <summary>
	/// Starts with no configuration, and the browser opens on the Character page.
	/// </summary>
	ICharacterBrowserModel Create(
		ICharacterFactory characterFactory, ICharacterUsages characterUsages,
		ICacheFactory cacheFactory, ConnectionStatus connectionStatus, IMetroColorTable colorTable, CropType cropType, IUrlHandler urlHandler, IInProductContent inProductContent,
		bool isUserInTrial, ICachedBitmapPrimitiveChecksumValidator checksumValidator);

	/// <summary>
	/// Opens on the given configuration with replacing off. The shown implementation reads its
	/// CharacterId to pick the start page.
	/// </summary>
	ICharacterBrowserModel Create(
		ICharacterFactory characterFactory, ICharacterUsages characterUsages,
		ICacheFactory cacheFactory, ConnectionStatus connectionStatus, IMetroColorTable colorTable, CropType cropType, IUrlHandler urlHandler, IInProductContent inProductContent,
		bool isUserInTrial, ICharacterConfiguration initialConfiguration, Page desiredStartPage, ICachedBitmapPrimitiveChecksumValidator checksumValidator);

	/// <summary>
	/// Callers must pass a configuration even though the type is nullable, because the shown
	/// implementation reads its CharacterId to pick the start page.
	/// </summary>
	ICharacterBrowserModel Create(
		ICharacterFactory characterFactory, ICharacterUsages characterUsages,
		ICacheFactory cacheFactory, ConnectionStatus connectionStatus, IMetroColorTable colorTable, CropType cropType, IUrlHandler urlHandler, IInProductContent inProductContent,
		bool isUserInTrial, bool isReplacingCharacter,
		ICharacterConfiguration? initialConfiguration, Page desiredStartPage, ICachedBitmapPrimitiveChecksumValidator checksumValidator);
}
