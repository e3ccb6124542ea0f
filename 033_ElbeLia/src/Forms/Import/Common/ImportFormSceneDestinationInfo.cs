/*
 * Extension method that turns an ImportFormSceneDestination value into its localized description
 * text.
 */
using System;
using ElbeLia.Properties;

namespace ElbeLia.Forms.Import.Common
{
    internal static class ImportFormSceneDestinationInfo
    {
        public static string GetDescription(this ImportFormSceneDestination importFormSceneDestination)
        {
            string str;
            switch (importFormSceneDestination)
            {
                case ImportFormSceneDestination.SameAsSource:
                    str = Properties.Resources.ImportFormSceneDestinationSameAsSource;
                    break;
                case ImportFormSceneDestination.NewScene:
                    str = Properties.Resources.ImportFormSceneDestinationNewScene;
                    break;
                case ImportFormSceneDestination.CurrentScene:
                    str = Properties.Resources.ImportFormSceneDestinationCurrentScene;
                    break;
                // Any value outside the three named members, such as one cast from an integer,
                // throws ArgumentOutOfRangeException instead of returning text.
                default:
                    throw new ArgumentOutOfRangeException("importFormSceneDestination");
            }
            return str;
        }
    }
}
