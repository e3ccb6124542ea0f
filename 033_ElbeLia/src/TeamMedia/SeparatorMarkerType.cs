/*
 * A permission entry with empty Id and DisplayName, no change tracking and a
 * BeginMonitoringChanges that does nothing, so it can sit in a permission list without naming any
 * principal.
 */
using System;
using System.ComponentModel;
using ElbeLia.Subscription;

namespace ElbeLia.TeamMedia
{
    public sealed class SeparatorMarkerType : NotifyPropertyChangedSource, IPermissionViewModel
    {
        public string Id { get; } = string.Empty;
        public string DisplayName { get; } = string.Empty;
        public PrincipalRole Role { get; set; }
        public bool IsInherited { get; set; }
        public bool HasChanges { get; }
        public Uri Avatar { get; }
        public bool IsOwner { get; }
        public bool IsGroup { get; }
        public void BeginMonitoringChanges()
        {
        }
    }
}
