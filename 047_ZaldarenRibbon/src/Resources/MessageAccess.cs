/*
 * Looks up localized message strings by name in the assembly's embedded Messages resource set,
 * using one shared ResourceManager; the class cannot be instantiated.
 */
using System.Resources;

namespace Zaldaren.Ribbon.Resources
{
    internal class MessageAccess
    {
        private static ResourceManager manager = new ResourceManager("Zaldaren.Ribbon.Resources.Messages", typeof(MessageAccess).Assembly);

        private MessageAccess()
        {
        }

        public static string GetMessage(string messageName)
        {
            return manager.GetString(messageName);
        }
    }
}
