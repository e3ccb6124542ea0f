/*
 * Represents one user in a permission list and tracks whether that user's role or inheritance has
 * changed since the baseline captured by BeginMonitoringChanges. Role changes recompute
 * IsInherited from that baseline, and HasChanges compares both current values against it.
 * FilterMatches does a case-insensitive, current-culture prefix search over the first name, last
 * name, email and combined search text.
 */
namespace ElbeLia.TeamMedia
{
    using System;
    using ElbeLia.Subscription;

    public sealed class UserViewModel : NotifyPropertyChangedSource, IPermissionViewModel
    {
        private readonly string firstName;
        private readonly string lastName;
        private PrincipalRole initialRole;
        private bool initialIsInherited;

        public string Id => BackingUser.UserId;

        public string DisplayName => FullName;

        private PrincipalRole role = PrincipalRole.Viewer;

        private bool isInherited;

        public bool IsInherited
        {
            get => this.isInherited;
            set
            {
                if (this.isInherited == value)
                    return;

                this.isInherited = value;
                this.NotifyPropertyChanged(nameof(this.IsInherited));
                NotifyPropertyChanged(nameof(this.DisplayName));
            }
        }

        public bool HasChanges => (this.initialIsInherited != this.IsInherited) || this.initialRole != this.role;

        public string FullName { get; }

        public string Email { get; }

        public string SearchString { get; }

        public Uri Avatar { get; }

        internal User BackingUser { get; }

        public PrincipalRole Role
        {
            get => this.role;
            set
            {
                if (role == value)
                    return;

                role = value;
                NotifyPropertyChanged(nameof(this.Role));
                // Inheritance survives only while the role equals the baseline. With a baseline of
                // Viewer and inherited, choosing another role clears IsInherited, and choosing
                // Viewer again restores it, which leaves HasChanges false. Before
                // BeginMonitoringChanges the baseline holds default values, so any role change
                // clears inheritance.
                this.IsInherited = this.initialRole == this.role && this.initialIsInherited;
            }
        }

        public bool IsOwner => this.Role == PrincipalRole.Owner;

        public bool IsGroup => false;

        public UserViewModel(User user)
        {
            this.BackingUser = user;
            this.firstName = user.FirstName ?? string.Empty;
            this.lastName = user.LastName ?? string.Empty;
            // FullName uses the raw, possibly null name parts, so a null first name with last name
            // B gives " B". SearchString trims that to "B (email)". The normalized firstName and
            // lastName fields keep FilterMatches from calling StartsWith on null.
            this.FullName = user.FirstName + " " + user.LastName;
            this.Email = user.Email ?? string.Empty;
            this.SearchString = this.FullName.Trim() + " (" + this.Email + ")";
            this.Avatar = user.Avatars.Medium;
        }

        public void BeginMonitoringChanges()
        {
            this.initialRole = this.Role;
            this.initialIsInherited = this.IsInherited;
        }

        public bool FilterMatches(string filterText)
        {
            var comparison = StringComparison.CurrentCultureIgnoreCase;
            return this.firstName.StartsWith(filterText, comparison)
                   || this.lastName.StartsWith(filterText, comparison)
                   || this.SearchString.StartsWith(filterText, comparison)
                   || this.Email.StartsWith(filterText, comparison);
        }
    }
}
