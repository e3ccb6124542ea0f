/*
 * Localizer that always reports itself valid, claims a localization for every name and returns
 * each name unchanged.
 */
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Packaging.Characters.ViewModel
{
    internal sealed class DummyLocalizer : ILocalizer
    {
        public bool IsValid
        {
            get { return true; }
        }

        public bool HasLocalization(string name)
        {
            return true;
        }

        public string GetLocalization(string name)
        {
            return name;
        }
    }
}
