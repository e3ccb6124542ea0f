/*
 * Pairs a name with a display name. ToString and the public Name return the name, while
 * DisplayName is visible only inside the assembly.
 */
namespace Dalretro.Audio
{
    /// <summary>
    /// Description of DsName.
    /// </summary>
    internal class DsName
    {
        string name;
        string displayName;

        internal DsName(string name, string displayName)
        {
            this.name = name;
            this.displayName = displayName;
        }
        public string Name
        {
            get
            {
                return this.name;
            }
        }
        internal string DisplayName
        {
            get
            {
                return this.displayName;
            }
        }
        public override string ToString()
        {
            return this.name;
        }
    }
}
