using System;

namespace Zaldaren.Model;

/// <summary>
/// A window that tells when its view (story view, slide view ...) changes, so that callouts
/// anchored in it can show or hide.
/// </summary>
public interface IViewChangedSource
{
    event EventHandler ViewChanged;
}
