/*
 * Forwards localization lookups to a model localizer from a MarshalByRefObject, reading IsValid
 * live from the inner object on each access.
 */
using ILocalizer = Zaldaren.ThreeSixty.Model.ILocalizer;
using MarshalByRefObject = System.MarshalByRefObject;

namespace Zaldaren.ThreeSixty.Remoting.Server.Internal
{
    internal sealed class Localizer : MarshalByRefObject, ILocalizer
    {
        private readonly ILocalizer localizer;

        public bool IsValid => localizer.IsValid;

        public Localizer(ILocalizer localizer)
        {
            this.localizer = localizer;
        }

        public bool HasLocalization(string name) => localizer.HasLocalization(name);
        public string GetLocalization(string name) => localizer.GetLocalization(name);
    }
}
