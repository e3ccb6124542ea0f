/*
 * Pairs a Setup step with a TearDown step, each returning an optional object.
 */
namespace ElbeLia.Import.Common.Interfaces;

public interface IImportLifetime
{
    object? Setup();

    object? TearDown();
}
