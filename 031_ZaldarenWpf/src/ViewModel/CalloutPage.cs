/*
 * Immutable data for one callout page: title, content and an optional int callback.
 */
using System;

namespace Zaldaren.Wpf.ViewModel;

public sealed record CalloutPage(string? Title, string? Content, Action<int>? OnContentAction = null);
