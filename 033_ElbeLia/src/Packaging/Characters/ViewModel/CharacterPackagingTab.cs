/*
 * Names the two packaging dialog tabs. CreatePackage is the default value.
 */
namespace ElbeLia.Packaging.Characters.ViewModel;

public enum CharacterPackagingTab
{
    CreatePackage,
    DecryptPackage
}
