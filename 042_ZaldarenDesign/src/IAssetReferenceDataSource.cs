/*
 * An asset consumer that also exposes its slide.
 */
using Zaldaren.Model;
namespace Zaldaren.Design;

public interface IAssetReferenceDataSource : IAssetConsumer
{
    ISlideBase Slide { get; }
}
