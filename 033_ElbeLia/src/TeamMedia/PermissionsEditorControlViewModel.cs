/*
 * View model for a folder-permissions editor that splits a team's groups and users into a shared
 * list and a list without permissions. The constructor loads the team's groups and users, applies
 * the initial permissions, and builds sorted, filtered views over both lists. Changes to either
 * list, or to any item's properties, raise HasChanges. A role change to Unknown moves an item from
 * the shared list back to the other list. FilterText and RefreshPermissionlessUsersView recompute
 * which entries without permissions stay visible. GetNewPermissions turns the shared list back
 * into folder permissions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;

using Zaldaren.Collections.ObjectModel;
using ElbeLia.Properties;
using ElbeLia.Subscription;

using ITeam = ElbeLia.Subscription.ITeam;

namespace ElbeLia.TeamMedia
{
    public sealed class PermissionsEditorControlViewModel : NotifyPropertyChangedSource
    {
        public PermissionsEditorControlViewModel(ITeam team, IEnumerable<FolderPermission> initialPermissions, PermissionsEditorMode mode)
        {
            this.mode = mode;

            var getGroups = team.GetGroupsAsync();
            var getUsers = team.GetUsersAsync();

            // Blocks the calling thread until both fetches finish, so the constructor returns with
            // every group and user already loaded.
            Task.WaitAll(getGroups, getUsers);

            var groups = getGroups.Result;
            var users = getUsers.Result;

            var initialSharedUsers = new HashSet<IPermissionViewModel>();
            // Groups and users share one id space, and ToDictionary throws if two principals have
            // the same id.
            var lookup = groups.Select(group => (IPermissionViewModel)new GroupViewModel(group))
                               .Concat(users.Select(user => (IPermissionViewModel)new UserViewModel(user)))
                               .ToDictionary(viewModel => viewModel.Id, viewModel => viewModel);

            foreach (var permission in initialPermissions)
            {
                // Each initial permission must name a loaded group or user, or the indexer throws.
                // The role and inherited flag are set on the item before it is sorted into a list.
                var sharee = lookup[permission.PrincipalId];
                sharee.Role = permission.Role;
                sharee.IsInherited = permission.Inherited;

                // The item is cast to UserViewModel, so an Owner permission has to name a user.
                // The owner goes into neither list.
                if (permission.Role == PrincipalRole.Owner)
                {
                    Owner = (UserViewModel)sharee;
                }
                else
                {
                    // Only Viewer, Editor and Manager count as shared. Principals with any other
                    // role keep that role but stay without permissions.
                    switch (permission.Role)
                    {
                        case PrincipalRole.Viewer:
                        case PrincipalRole.Editor:
                        case PrincipalRole.Manager:
                            initialSharedUsers.Add(sharee);
                            break;
                    }
                }
            }

            // A user built from a new User is used when no Owner permission exists, so Owner is
            // never null when it is read below.
            if (Owner == null)
            {
                Owner = new UserViewModel(new User());
            }

            // Everyone who is neither the owner (matched by id) nor shared. The separator is added
            // afterwards and is part of the baseline that HasChanges compares against.
            PermissionlessUsers = new ObservableCollection<IPermissionViewModel>(lookup.Values.Where(model => model.Id != Owner.Id).Except(initialSharedUsers));
            PermissionlessUsers.Add(Separator);
            initialPermissionlessUsers = new HashSet<IPermissionViewModel>(PermissionlessUsers);
            // Gives the filter a set before the view is created. The call to
            // RefreshPermissionlessUsersView further down replaces it with the entries that match
            // the current filter text.
            filterPassers          = initialPermissionlessUsers;

            PermissionlessUsersView = CollectionViewSource.GetDefaultView(PermissionlessUsers);
            ((ListCollectionView)PermissionlessUsersView).CustomSort = ShareeComparer.Instance;

            // Any add or remove reruns the filter, because hasGroups, hasUsers and the passer set
            // depend on what the list contains.
            PermissionlessUsers.CollectionChanged += (_, _) =>
            {
                NotifyPropertyChanged(nameof(HasChanges));
                RefreshPermissionlessUsersView();
                NotifyPropertyChanged(nameof(IsPermissionlessUsersViewEmpty));
            };

            // The separator is visible only when at least one group and one user pass the filter.
            // Every other entry must be in the last computed passer set.
            PermissionlessUsersView.Filter = o => o is SeparatorMarkerType
                ? hasGroups && hasUsers
                : filterPassers.Contains<object>(o);

            RefreshPermissionlessUsersView();

            // Live sorting re-sorts the shared view when a property of an item changes, not only
            // when the list itself changes.
            SharedUsers = new ObservableCollection<IPermissionViewModel>(initialSharedUsers);
            SharedUsersView = CollectionViewSource.GetDefaultView(SharedUsers);
            ((ListCollectionView)SharedUsersView).CustomSort = ShareeComparer.Instance;
            ((ICollectionViewLiveShaping)SharedUsersView).IsLiveSorting = true;

            this.initialSharedUsers = new HashSet<IPermissionViewModel>(SharedUsers);
            SharedUsers.CollectionChanged += (_, _) => NotifyPropertyChanged(nameof(HasChanges));

            foreach (var viewModel in lookup.Values)
            {
                viewModel.BeginMonitoringChanges();
                // A role set to Unknown acts as removal. If the item was shared, it moves to the
                // other list, and that list's change handler refreshes the filter.
                viewModel.PropertyChanged += (sender, args) =>
                {
                    NotifyPropertyChanged(nameof(HasChanges));
                    if (args.PropertyName == nameof(IPermissionViewModel.Role))
                    {
                        if (sender is IPermissionViewModel { Role: PrincipalRole.Unknown } &&
                            SharedUsers.Remove((IPermissionViewModel)sender))
                        {
                            PermissionlessUsers.Add((IPermissionViewModel)sender);
                        }
                    }
                };
            }
        }

        internal bool            IgnoreNextChange { get; set; }
        public   bool            IsEditable       => mode != PermissionsEditorMode.Viewing;

        public ObservableCollection<IPermissionViewModel> SharedUsers { get; }

        public ICollectionView SharedUsersView { get; }

        public ObservableCollection<IPermissionViewModel> PermissionlessUsers { get; }

        public ICollectionView PermissionlessUsersView { get; set; }

        public string FilterText
        {
            get => filterText;
            // If IgnoreNextChange is set, the next value that differs is dropped unless it is null
            // or empty, and the flag is cleared in either case. For example, with the flag set,
            // "ab" is ignored and the flag cleared, while "" is applied.
            set
            {
                if (filterText != value)
                {
                    if (IgnoreNextChange)
                    {
                        IgnoreNextChange = false;
                        if (!string.IsNullOrEmpty(value))
                        {
                            return;
                        }
                    }
                    filterText = value;
                    RefreshPermissionlessUsersView();
                    NotifyPropertyChanged(nameof(IsPermissionlessUsersViewEmpty));
                    NotifyPropertyChanged(nameof(FilterText));
                }
            }
        }

        /// <summary>
        /// Rebuilds the passer set and both kind flags from scratch, then refreshes the view so the
        /// filter predicate reads the new values.
        /// </summary>
        private void RefreshPermissionlessUsersView()
        {
            hasUsers = false;
            hasGroups = false;
            var passers = new HashSet<IPermissionViewModel>();
            foreach (var viewModel in PermissionlessUsers)
            {
                if (viewModel is UserViewModel user && user.FilterMatches(filterText))
                {
                    passers.Add(user);
                    hasUsers = true;
                }

                // A group matches when its SearchString starts with the filter text, compared
                // case-insensitively in the current culture. An empty filter matches every group.
                if (viewModel is GroupViewModel group && group.SearchString.StartsWith(filterText, StringComparison.CurrentCultureIgnoreCase))
                {
                    passers.Add(group);
                    hasGroups = true;
                }
            }

            filterPassers    = passers;
            PermissionlessUsersView.Refresh();
        }

        private string filterText = String.Empty;

        public string GroupTitle =>
            mode switch
            {
                PermissionsEditorMode.Sharing => Resources.ShareFolderGroupTitle,
                PermissionsEditorMode.Editing => Resources.ShareFolderGroupTitle,
                PermissionsEditorMode.Viewing => string.Empty,
                _                             => throw new ArgumentOutOfRangeException()
            };

        /// <summary>
        /// The count is taken after filtering. The separator is hidden unless both kinds pass, so
        /// an empty result means no group or user matches.
        /// </summary>
        public bool IsPermissionlessUsersViewEmpty => ((ListCollectionView)PermissionlessUsersView).Count == 0;

        public UserViewModel Owner { get; }

        /// <summary>
        /// True when either list's membership differs from its baseline, or when any shared item
        /// reports changes of its own, such as a new role.
        /// </summary>
        public bool HasChanges => !initialSharedUsers.SetEquals(SharedUsers) ||
                                  !initialPermissionlessUsers.SetEquals(PermissionlessUsers) ||
                                  SharedUsers.Any(user => user.HasChanges);

        private          HashSet<IPermissionViewModel> filterPassers;
        public ObservableCollection<PrincipalRole>     PrincipalRoles { get; } = new ObservableCollection<PrincipalRole> { PrincipalRole.Viewer, PrincipalRole.Editor, PrincipalRole.Manager };
        /// <summary>
        /// Holds a single element, the default PrincipalRole value.
        /// </summary>
        public ObservableCollection<PrincipalRole>     Remove         { get; } = new(new PrincipalRole[1]);
        public SeparatorMarkerType                     Separator      { get; } = new();

        /// <summary>
        /// Only shared entries are written out. The owner is not included, and the principal type
        /// follows the item's view model type.
        /// </summary>
        public UpdateFolderPermissionsArgs GetNewPermissions() =>
            new()
            {
                Permissions = SharedUsers.Select(sharee => new FolderPermission
                {
                    PrincipalId   = sharee.Id,
                    PrincipalType = sharee is UserViewModel ? PrincipalType.User : PrincipalType.Group,
                    Role          = sharee.Role,
                    Inherited     = sharee.IsInherited
                }).ToArray()
            };

        private bool hasUsers;
        private bool hasGroups;

        private readonly HashSet<IPermissionViewModel> initialSharedUsers;
        private readonly HashSet<IPermissionViewModel> initialPermissionlessUsers;
        private readonly PermissionsEditorMode         mode;

        /// <summary>
        /// Sorts groups first, then the separator, then users. Groups and users are each ordered by
        /// SearchString in the current culture, and nulls come before everything else.
        /// </summary>
        private sealed class ShareeComparer : IComparer
        {
            public int Compare(object x, object y)
            {
                switch ((x, y))
                {
                    case (null, null): return 0;
                    case (null, _): return -1;
                    case (_, null): return 1;
                    case (GroupViewModel, _) when y is not GroupViewModel:  return -1;
                    case (_, GroupViewModel) when x is not GroupViewModel:  return 1;
                    case (SeparatorMarkerType, _):                          return -1;
                    case (_, SeparatorMarkerType):                          return 1;
                    case (GroupViewModel groupX, GroupViewModel groupY): return string.Compare(groupX.SearchString, groupY.SearchString, StringComparison.CurrentCulture);
                    case (UserViewModel userX, UserViewModel userY):     return string.Compare(userX.SearchString, userY.SearchString, StringComparison.CurrentCulture);
                    default:                                             return 0;
                }
            }

            public static IComparer Instance { get; } = new ShareeComparer();
        }
    }
}
