/*
 * Supplies the URIs the app links to as read-only properties, plus About and What's New links
 * looked up per product family through read-only dictionaries.
 */
using System;
using Zaldaren.Model;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

internal interface IUrls
{
    Uri CreateZaldarenId { get; }
    Uri ForgotPassword { get; }
    Uri ProfileAndAccount { get; }
    Uri ProfileAndAccountEu { get; }
    Uri Subscribe { get; }
    Uri Renew { get; }
    Uri InvalidSubscription { get; }
    Uri ProxyHelp { get; }
    System.Collections.Generic.IReadOnlyDictionary<ProductFamily, Uri> About { get; }
    System.Collections.Generic.IReadOnlyDictionary<ProductFamily, Uri> WhatsNew { get; }
}
