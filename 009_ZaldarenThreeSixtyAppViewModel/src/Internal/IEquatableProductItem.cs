using System;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

/// <summary>
/// A product row that can be matched with the product it shows.
/// </summary>
internal interface IEquatableProductItem : IDesktopProductItem, IEquatable<IProduct>
{
}
