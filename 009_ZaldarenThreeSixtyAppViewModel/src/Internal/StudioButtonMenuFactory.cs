/*
 * Builds the drop-down menu for a studio product button. It has three entries, for Presenter,
 * Quizmaker and Engage, and each wraps a command that asks the injected product launcher to start
 * that product. The injected factory delegate turns the array of menu commands into the
 * ButtonMenuItems instance.
 */
using Zaldaren.ThreeSixty.Common.Deployment;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Wpf;
using System.Runtime.InteropServices;
using Product = Zaldaren.Model.Product;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

internal sealed class StudioButtonMenuFactory
{
    private readonly IProductLauncher productLauncher;
    private readonly ButtonMenuItems.Factory buttonMenuItemFactory;

    public StudioButtonMenuFactory(IProductLauncher productLauncher, ButtonMenuItems.Factory buttonMenuItemFactory)
    {
        this.productLauncher = productLauncher;
        this.buttonMenuItemFactory = buttonMenuItemFactory;
    }

    /// <summary>
    /// Every entry launches the X86 architecture on the given channel. The lambdas capture the
    /// channel and turn it into a string only when a command runs.
    /// </summary>
    public ButtonMenuItems Create(ProductChannel productChannel)
    {
        return buttonMenuItemFactory(new[]
        {
            new MenuCommand(Properties.Resources.Presenter360,
                new Command(() => productLauncher.Launch(Product.Presenter, productChannel.ToString(), Architecture.X86))),
            new MenuCommand(Properties.Resources.Quizmaker360,
                new Command(() => productLauncher.Launch(Product.Quizmaker, productChannel.ToString(), Architecture.X86))),
            new MenuCommand(Properties.Resources.Engage360,
                new Command(() => productLauncher.Launch(Product.Engage, productChannel.ToString(), Architecture.X86)))
        });
    }
}
