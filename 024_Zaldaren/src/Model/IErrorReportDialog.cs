/*
 * A disposable dialog whose ShowAsync completes with a bool.
 */
using System;
using System.Threading.Tasks;

namespace Zaldaren.Model;

public interface IErrorReportDialog : IDisposable
{
    Task<bool> ShowAsync();
}
