/*
 * Builds the content library's IView in the static constructor, which runs once, before the first
 * use of any static member. It creates four views (characters, templates, stock media and team
 * slides) and wraps them in a ConsolidatedView. The character and template views take their
 * arguments in the same order: a cache factory, a facade factory, a usage tracker, a dependency
 * injector and a form factory for their content type.
 */
using Zaldaren.Configuration;
using Zaldaren.ContentLibrary.View.Internal;
using Zaldaren.ContentLibrary.ViewModel;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Facade;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Factories = Zaldaren.ContentLibrary.ViewModel.Factory;

namespace Zaldaren.ContentLibrary.View;

public static class Factory
{
    static Factory()
    {
        View = CreateView();
    }

    private static IView CreateView()
    {
        // Each view gets its own LinkMessageBoxWrapper and BuildConfigurationWrapper, while the
        // color table, URL handler and in-product content objects are shared. The trial check is
        // passed as a lambda, so the facade flag is read each time the view calls it rather than
        // once here.
        var characterView = new CharacterView(
            Factories.CharacterCacheFactory,
            MetroTheme.ColorTable,
            new LinkMessageBoxWrapper(),
            new BuildConfigurationWrapper(),
            ThreeSixty.Facade.Factory.CharacterFactory,
            ViewModel.Instances.CharacterUsages,
            new Zaldaren.ContentLibrary.ViewModel.Characters.DependencyInjector(),
            new CharacterFormFactory(),
            Instances.UrlHandler,
            Instances.InProductContent,
            () => ThreeSixty.Facade.Factory.IsUserInThreeSixtyTrial,
            ViewModel.Instances.CachedBitmapPrimitiveChecksumValidator
        );
        var templateView = new TemplateView(
            Factories.TemplateCacheFactory,
            MetroTheme.ColorTable,
            new LinkMessageBoxWrapper(),
            new BuildConfigurationWrapper(),
            ThreeSixty.Facade.Factory.TemplateFactory,
            ViewModel.Instances.SlideUsages,
            new ViewModel.Templates.DependencyInjector(),
            new TemplateFormFactory(),
            Instances.UrlHandler,
            Instances.InProductContent,
            () => ThreeSixty.Facade.Factory.IsUserInThreeSixtyTrial,
            ViewModel.Instances.CachedBitmapPrimitiveChecksumValidator
        );
        var stockMediaView = new StockMediaView(
            MetroTheme.ColorTable,
            new LinkMessageBoxWrapper(),
            new BuildConfigurationWrapper(),
            new ViewModel.StockMedia.DependencyInjector(Instances.Analytics),
            new StockMediaFormFactory(),
            Instances.UrlHandler,
            Instances.InProductContent);
        var teamSlidesView = new TeamSlidesView(
            MetroTheme.ColorTable,
            new LinkMessageBoxWrapper(),
            new BuildConfigurationWrapper(),
            new TeamSlidesFormFactory(),
            new ViewModel.TeamSlides.DependencyInjector());
        return new ConsolidatedView(characterView, templateView, stockMediaView, teamSlidesView);
    }

    /// <summary>
    /// The setter is internal, so code in this assembly can replace the view built by the static
    /// constructor.
    /// </summary>
    public static IView View { get; internal set; }
    /// <summary>
    /// Each read forwards to ViewModel.Instances, so these properties return whatever instance it
    /// holds at that moment.
    /// </summary>
    public static ICharacterUsages CharacterUsages => ViewModel.Instances.CharacterUsages;
    public static IUsages<ISlideMeta> SlideUsages => ViewModel.Instances.SlideUsages;
    public static IUsages<ITemplateMeta> TemplateUsages => ViewModel.Instances.TemplateUsages;
}
