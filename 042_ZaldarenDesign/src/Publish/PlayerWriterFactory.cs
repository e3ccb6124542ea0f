/*
 * Creates player writers by passing the output folder, settings and optional user data straight to
 * PlayerWriter.Create.
 */
using Zaldaren.Player;

namespace Zaldaren.Design.Publish
{
    public class PlayerWriterFactory : IPlayerWriterFactory
    {
        public IPlayerWriter Create(string outputFolder, PlayerWriterSettings settings, object userData = null)
        {
            return PlayerWriter.Create(outputFolder, settings, userData);
        }
    }
}
