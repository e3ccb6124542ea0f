using System;
using System.Collections.Generic;

namespace Zaldaren.ContentLibrary.ViewModel;

/// <summary>
/// The items a browser shows, telling when the list has changed.
/// </summary>
public interface IItems : IEnumerable<IItem>, IUpdateable, IDisposable
{
}
