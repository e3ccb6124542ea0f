/*
 * Gives static callers a way to create model factories through a creator that the container stores
 * here when Module loads.
 */
namespace Zaldaren.ThreeSixty.Remoting.Client
{
    public static class Instances
    {
        internal static Module.ClientFactoryCreator ClientFactoryCreator { get; set; }

        /// <summary>
        ///     Create factory.
        /// </summary>
        /// <returns>Factory.</returns>
        public static Zaldaren.ThreeSixty.Model.IFactory CreateFactory()
        {
            return ClientFactoryCreator.CreateFactory();
        }
    }
}
