/*
 * Pass-through localizer that is always valid, claims every name is localized, and returns the
 * name itself as its localization.
 */
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Packaging.Templates.Model
{
    internal sealed class DummyLocalizer : ILocalizer
    {
        public bool IsValid => true;

        public bool HasLocalization(string name) => true;

        public string GetLocalization(string name) => name;
    }
}
