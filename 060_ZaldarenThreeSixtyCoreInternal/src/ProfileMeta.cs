/*
 * Holds a profile's first and last names, set once through the constructor.
 */
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class ProfileMeta : IProfileMeta
    {
        public string FirstName { get; private set; }
        public string LastName { get; private set; }

        public ProfileMeta(string firstName, string lastName)
        {
            FirstName = firstName;
            LastName = lastName;
        }
    }
}
