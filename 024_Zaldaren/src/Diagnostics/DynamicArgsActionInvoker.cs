/*
 * Wraps an action together with a function that supplies its arguments, so the arguments are
 * computed when Invoke runs rather than when the invoker is built. There is one struct per arity,
 * from none to four, and all share the IDynamicArgsActionInvoker interface. Multiple arguments
 * come back from the function as a tuple and are spread into the action in order.
 */
using System;

namespace Zaldaren.Diagnostics
{
    /// <summary>
    /// A default instance has a null action, so Invoke on it throws; build it through the
    /// constructor. When stored as the interface, the struct is boxed.
    /// </summary>
    internal readonly struct DynamicArgsActionInvoker : IDynamicArgsActionInvoker
    {
        private readonly Action action;

        public DynamicArgsActionInvoker(Action action)
        {
            this.action = action;
        }

        public void Invoke()
        {
            action.Invoke();
        }
    }

    /// <summary>
    /// Each Invoke calls argFunc anew. Built with an action Log and () =&gt; count, an Invoke when
    /// count is 3 calls Log(3), and a later one after count becomes 5 calls Log(5).
    /// </summary>
    internal readonly struct DynamicArgsActionInvoker<T> : IDynamicArgsActionInvoker
    {
        private readonly Action<T> action;
        private readonly Func<T> argFunc;

        public DynamicArgsActionInvoker(Action<T> action, Func<T> argFunc)
        {
            this.action = action;
            this.argFunc = argFunc;
        }

        public void Invoke()
        {
            action.Invoke(argFunc.Invoke());
        }
    }

    internal readonly struct DynamicArgsActionInvoker<T1, T2> : IDynamicArgsActionInvoker
    {
        private readonly Action<T1, T2> action;
        private readonly Func<(T1 arg1, T2 arg2)> argsFunc;

        public DynamicArgsActionInvoker(Action<T1, T2> action, Func<(T1 arg1, T2 arg2)> argsFunc)
        {
            this.action = action;
            this.argsFunc = argsFunc;
        }

        public void Invoke()
        {
            var args = argsFunc.Invoke();
            action.Invoke(args.arg1, args.arg2);
        }
    }

    internal readonly struct DynamicArgsActionInvoker<T1, T2, T3> : IDynamicArgsActionInvoker
    {
        private readonly Action<T1, T2, T3> action;
        private readonly Func<(T1 arg1, T2 arg2, T3 arg3)> argsFunc;

        public DynamicArgsActionInvoker(Action<T1, T2, T3> action, Func<(T1 arg1, T2 arg2, T3 arg3)> argsFunc)
        {
            this.action = action;
            this.argsFunc = argsFunc;
        }

        public void Invoke()
        {
            var args = argsFunc.Invoke();
            action.Invoke(args.arg1, args.arg2, args.arg3);
        }
    }

    internal readonly struct DynamicArgsActionInvoker<T1, T2, T3, T4> : IDynamicArgsActionInvoker
    {
        private readonly Action<T1, T2, T3, T4> action;
        private readonly Func<(T1 arg1, T2 arg2, T3 arg3, T4 arg4)> argsFunc;

        public DynamicArgsActionInvoker(Action<T1, T2, T3, T4> action, Func<(T1 arg1, T2 arg2, T3 arg3, T4 arg4)> argsFunc)
        {
            this.action = action;
            this.argsFunc = argsFunc;
        }

        public void Invoke()
        {
            var args = argsFunc.Invoke();
            action.Invoke(args.arg1, args.arg2, args.arg3, args.arg4);
        }
    }
}
