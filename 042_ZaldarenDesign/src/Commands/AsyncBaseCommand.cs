/*
 * Base for asynchronous commands. It seals IsAsync to true and seals the synchronous OnExecute to
 * throw NotSupportedException, so derived classes must do their work in OnExecuteAsync.
 */
using System;
using System.Threading.Tasks;
namespace Zaldaren.Design.Commands;

public abstract class AsyncBaseCommand : BaseCommand
{
    #region Properties

    protected sealed override bool IsAsync
    {
        get
        {
            return true;
        }
    }

    #endregion

    #region Methods

    protected sealed override void OnExecute(params object?[]? values)
    {
        throw new NotSupportedException();
    }

    protected abstract override Task OnExecuteAsync(params object?[]? values);

    #endregion
}
