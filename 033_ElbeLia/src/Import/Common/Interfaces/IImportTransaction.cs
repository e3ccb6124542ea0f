/*
 * Disposable transaction that exposes Commit and Abort.
 */
using System;
namespace ElbeLia.Import.Common.Interfaces;

public interface IImportTransaction : IDisposable
{
    void Commit();

    void Abort();
}
