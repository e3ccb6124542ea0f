/*
 * Exposes the selected culture name and a bindable, possibly null, collection of cultures.
 */
using System.Windows.Data;

namespace ElbeLia.Bootstrapper.Application.ViewModels;

internal interface ICultureViewModel
{
    string Culture { get; set; }

    CollectionView? Cultures { get; }
}
