using Autofac;
using ElbeLia.AssetLibrary.Internal.Scope;
using ElbeLia.AssetLibrary.Scope;

namespace ElbeLia.AssetLibrary
{
    /// <summary>
    /// The media library's registrations (033's container registers this module). Written from its
    /// callers: the current slide and current scene scopes and the presenter that opens the library
    /// window take the <c>IProjectProvider</c> that the container holds.
    /// </summary>
    public sealed class Module : global::Autofac.Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<AssetLibraryCurrentSlideScope>()
                   .As<IAssetLibraryCurrentSlideScope>();

            builder.RegisterType<AssetLibraryCurrentSceneScope>()
                   .As<IAssetLibraryCurrentSceneScope>();

            builder.RegisterType<AssetLibraryPresenter>()
                   .As<Zaldaren.Design.IAssetLibraryPresenter>();
        }
    }
}
