/*
 * Creates a scene from an id alone and flags it as a singleton.
 */
namespace Zaldaren.Bridgewater.Player.Objects
{
    public static class SingletonSceneFactory
    {
        public static bwScene Create(string strId)
        {
            return new bwScene(strId, string.Empty, false) { IsSingleton = true };
        }
    }
}
