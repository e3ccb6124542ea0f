/*
 * Extends IProductInformationBase with product name strings for several uses, a friendly version
 * string, a Product value and a trademarks array.
 */
using Zaldaren.Configuration;

namespace Zaldaren.Model;

public interface IProductInformation : IProductInformationBase
{
    string AboutCommandProductName { get; }

    string FriendlyVersion { get; }

    string LmsPublishingProductName { get; }

    string MonikeredProductName { get; }

    Product Product { get; }

    string TitleBarProductName { get; }

    string[] Trademarks { get; }
}
