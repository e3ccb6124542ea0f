/*
 * Binding converter between PrincipalRole values and their localized display strings, in both
 * directions and for single values or sequences. Convert shows Unknown as the Remove text.
 * ConvertBack maps both the RoleUnknown and Remove texts back to Unknown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;

using ElbeLia.Properties;
using Zaldaren.Wpf.Converters;

namespace ElbeLia.TeamMedia
{
    internal sealed class PrincipalRoleLocalizingConverter : MarkupExtensionConverter, IValueConverter
    {
        /// <summary>
        /// Sequences are mapped lazily with Select. Any input that is neither a role nor a sequence
        /// of roles throws ArgumentException.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) =>
            value switch
            {
                PrincipalRole role                     => Convert(role),
                IEnumerable<PrincipalRole> roles       => roles.Select(Convert),
                _                                      => throw new ArgumentException()
            };

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) =>
            value switch
            {
                string localizedRole                   => ConvertBack(localizedRole),
                IEnumerable<string> localizedRoles     => localizedRoles.Select(ConvertBack),
                _                                      => throw new ArgumentException()
            };

        private string Convert(PrincipalRole role) =>
            role switch
            {
                PrincipalRole.Unknown => Resources.Remove,
                PrincipalRole.Owner   => Resources.RoleOwner,
                PrincipalRole.Manager => Resources.RoleManager,
                PrincipalRole.Editor  => Resources.RoleEditor,
                PrincipalRole.Viewer  => Resources.RoleViewer,
                _                     => throw new ArgumentOutOfRangeException()
            };


        /// <summary>
        /// Strings are compared exactly with ==, in the order listed, so the first resource that
        /// matches wins. Text that matches no resource throws ArgumentOutOfRangeException.
        /// </summary>
        private PrincipalRole ConvertBack(string localizedRole) =>
            localizedRole switch
            {
                _ when localizedRole == Resources.RoleUnknown => PrincipalRole.Unknown,
                _ when localizedRole == Resources.Remove      => PrincipalRole.Unknown,
                _ when localizedRole == Resources.RoleOwner   => PrincipalRole.Owner,
                _ when localizedRole == Resources.RoleManager => PrincipalRole.Manager,
                _ when localizedRole == Resources.RoleEditor  => PrincipalRole.Editor,
                _ when localizedRole == Resources.RoleViewer  => PrincipalRole.Viewer,
                _                                             => throw new ArgumentOutOfRangeException(nameof(localizedRole))
            };
    }
}
