/*
 * Observable entry for one principal's role that raises PropertyChanged. It carries inherited,
 * owner, group and pending-change flags and a method that begins monitoring changes.
 */
using System;
using System.ComponentModel;

namespace ElbeLia.TeamMedia
{
    public interface IPermissionViewModel : INotifyPropertyChanged
    {
        PrincipalRole Role { get; set; }
        string Id { get; }
        string DisplayName { get; }
        bool IsInherited { get; set; }
        bool HasChanges { get; }
        Uri Avatar { get; }
        bool IsOwner { get; }
        bool IsGroup { get; }

        void BeginMonitoringChanges();
    }
}
