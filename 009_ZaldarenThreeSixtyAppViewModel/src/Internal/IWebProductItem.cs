/*
 * Product item variant that adds a WPF Visibility value for showing or hiding it.
 */
using System.Windows;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

internal interface IWebProductItem : IProductItem
{
    Visibility Visibility { get; }
}
