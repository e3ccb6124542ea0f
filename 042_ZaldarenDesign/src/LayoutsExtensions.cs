/*
 * Tells whether two layout collections hold corresponding layouts in the same order, matching each
 * pair by identity or by copy lineage.
 */
namespace Zaldaren.Design
{
    internal static class LayoutsExtensions
    {
        public static bool AreSame(this ILayouts newInstance, ILayouts oldInstance)
        {
            if (newInstance.Count != oldInstance.Count)
                return false;
            var newChildren = newInstance.AsReadOnly();
            var oldChildren = oldInstance.AsReadOnly();
            for (int i = 0; i < newChildren.Count; i++)
            {
                // A pair counts as different only if all four links fail: the new copy guid or own
                // guid against the old guid, or the new version guid or copy version guid against
                // the old version guid.
                if (newChildren[i].CopyGuid != oldChildren[i].Guid
                    && newChildren[i].Guid != oldChildren[i].Guid
                    && newChildren[i].VersionGuid != oldChildren[i].VersionGuid
                    && newChildren[i].CopyVersionGuid != oldChildren[i].VersionGuid)
                    return false;
            }
            return true;
        }
    }
}
