using System.Windows.Data;

namespace Zaldaren.Bootstrapper.Application.ViewModels;

internal interface ICultureViewModel
{
    string Culture { get; set; }

    CollectionView Cultures { get; }
}
