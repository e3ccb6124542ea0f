using System.Collections.Generic;
using Zaldaren.ThreeSixty.Common.Deployment;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

/// <summary>
/// The installed products that have an update.
/// </summary>
internal interface IOutOfDateProducts : IEnumerable<IInstallableProduct>
{
}
