/*
 * Builds a command of type T by reflection, calling whichever public or non-public instance
 * constructor matches the given arguments. The new command goes through CommandFactory.Initialize
 * before it is returned.
 */
using System.Reflection;

namespace Zaldaren.Windows.Forms;

public static class CommandFactory<T>
    where T : CommandBase
{
    public static T Create(params object[] args)
    {
        var command = (T)typeof(T).InvokeMember(null,
            BindingFlags.Instance |
            BindingFlags.Public |
            BindingFlags.NonPublic |
            BindingFlags.CreateInstance,
            null,
            null,
            args);

        CommandFactory.Initialize(command);

        return command;
    }
}
