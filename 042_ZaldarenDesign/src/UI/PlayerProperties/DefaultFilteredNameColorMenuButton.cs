/*
 * Named-colour menu button that uses the given colour group definitions, minus the info panel
 * groups.
 */
using System.Collections.Generic;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Resources.Properties;

namespace Zaldaren.Design.UI.PlayerProperties
{
    public sealed class DefaultFilteredNameColorMenuButton : FilteredNamedColorMenuButton
    {
        public DefaultFilteredNameColorMenuButton(List<PlayerColorGroupDef> colorGroupDefinitions) : base(colorGroupDefinitions)
        {
            
        }
        
        /// <summary>
        /// Excludes "infopanel" and "infopanelpopup" by name. The base class decides how these
        /// names are applied.
        /// </summary>
        protected override IList<string> GetColorGroupsToExclude()
        {
            return new List<string> {"infopanel", "infopanelpopup"};
        }
    }
}
