/*
 * Describes navigation to a URI, with a settable Cancel flag and an error flag.
 */
using System;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

internal interface INavigation
{
    Uri Uri { get; }
    bool Cancel { get; set; }
    bool IsError { get; }
}
