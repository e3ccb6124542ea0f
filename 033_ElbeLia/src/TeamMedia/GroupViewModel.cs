namespace ElbeLia.TeamMedia
{
    using System;
    using ElbeLia.Subscription;

    /// <summary>
    /// A team group as a sharee of a folder in the permissions editor (the group counterpart of
    /// <see cref="UserViewModel"/>): its role on the folder and whether that role is inherited.
    /// </summary>
    public sealed class GroupViewModel : NotifyPropertyChangedSource, IPermissionViewModel
    {
        private PrincipalRole role = PrincipalRole.Viewer;
        private bool isInherited;
        private PrincipalRole initialRole;
        private bool initialIsInherited;

        public GroupViewModel(Group group)
        {
            BackingGroup = group;
            Name = group.Name ?? string.Empty;
            SearchString = Name.Trim();
        }

        internal Group BackingGroup { get; }

        public string Id => BackingGroup.GroupId;

        public string Name { get; }

        public string DisplayName => Name;

        public string SearchString { get; }

        /// <summary>A group has no picture.</summary>
        public Uri Avatar => null;

        public bool IsOwner => false;

        public bool IsGroup => true;

        public bool IsInherited
        {
            get => isInherited;
            set
            {
                if (isInherited == value)
                    return;

                isInherited = value;
                NotifyPropertyChanged(nameof(IsInherited));
                NotifyPropertyChanged(nameof(DisplayName));
            }
        }

        public PrincipalRole Role
        {
            get => role;
            set
            {
                if (role == value)
                    return;

                role = value;
                NotifyPropertyChanged(nameof(Role));
                // As for a user: a changed role is no longer inherited, unless it returns to the inherited start.
                IsInherited = initialRole == role && initialIsInherited;
            }
        }

        public bool HasChanges => initialIsInherited != IsInherited || initialRole != role;

        public void BeginMonitoringChanges()
        {
            initialRole = Role;
            initialIsInherited = IsInherited;
        }
    }
}
