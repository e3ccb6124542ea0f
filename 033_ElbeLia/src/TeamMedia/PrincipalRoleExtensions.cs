/*
 * Combines several optional roles into the single strongest one.
 */
namespace ElbeLia.TeamMedia
{
    public static class PrincipalRoleExtensions
    {
        /// <summary>
        /// Returns Owner as soon as it appears. Otherwise Manager beats Editor and Editor beats
        /// Viewer, while nulls and other values change nothing. For example, (Viewer, null, Editor)
        /// gives Viewer and then Editor. An empty argument list gives Unknown.
        /// </summary>
        public static PrincipalRole EffectiveRole(params PrincipalRole?[] roles)
        {
            var effectiveRole = PrincipalRole.Unknown;

            foreach (var role in roles)
            {
                if (role == PrincipalRole.Owner)
                {
                    return PrincipalRole.Owner;
                }

                if (role == PrincipalRole.Manager || effectiveRole == PrincipalRole.Manager)
                {
                    effectiveRole = PrincipalRole.Manager;
                }

                else if (role == PrincipalRole.Editor || effectiveRole == PrincipalRole.Editor)
                {
                    effectiveRole = PrincipalRole.Editor;
                }

                else if (role == PrincipalRole.Viewer || effectiveRole == PrincipalRole.Viewer)
                {
                    effectiveRole = PrincipalRole.Viewer;
                }
            }

            return effectiveRole;
        }
    }
}
