using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Zaldaren.Configuration;
using JetBrains.Annotations;
using Microsoft.Extensions.Options;

namespace Zaldaren.UserSettings.PropertyWrappers {
    /// <summary>
    /// Factory and extension methods for ISettingProperty. Each extension wraps the given property
    /// in a new one, so calls chain and each wrapper sits outside the ones applied before it.
    /// </summary>
    public static class SettingProperty {
        /// <summary>
        /// Factory method for creating an instance of SimpleSettingProperty
        /// </summary>
        /// <param name="getter"></param>
        /// <param name="setter"></param>
        /// <typeparam name="TProperty"></typeparam>
        /// <returns></returns>
        public static ISettingProperty<TProperty> FromSimple<TProperty>(Func<TProperty> getter, Action<TProperty> setter) {
            return new SimpleSettingProperty<TProperty>(getter, setter);
        }

        /// <summary>
        /// Factory method for creating an instance of RegistryBackedStringSettingProperty
        /// </summary>
        /// <param name="registrySettings"></param>
        /// <param name="registryKey"></param>
        /// <param name="legacyTryParser"></param>
        /// <param name="defaultValue"></param>
        /// <param name="preferredRegistry"></param>
        /// <typeparam name="TProperty"></typeparam>
        /// <typeparam name="TLegacySettings"></typeparam>
        /// <returns></returns>
        public static ISettingProperty<TProperty> FromRegistry<TProperty, TLegacySettings>(
            this TLegacySettings registrySettings,
            string registryKey,
            LegacyRegistryTryParser<TProperty> legacyTryParser,
            TProperty defaultValue = default,
            PreferredRegistry preferredRegistry = PreferredRegistry.CurrentUser) where TLegacySettings : IReadOnlySettings {
            // The constructor takes preferredRegistry before the parser, which is not the order of
            // this method's parameters.
            return new RegistryBackedStringSettingProperty<TProperty, TLegacySettings>(registrySettings, registryKey, preferredRegistry, legacyTryParser, defaultValue);
        }

        /// <summary>
        /// Modernize a legacy property with a new settings system.
        /// </summary>
        /// <param name="legacyProperty"></param>
        /// <param name="settingsMonitor"></param>
        /// <param name="valueGetter"></param>
        /// <param name="settingsUpdater"></param>
        /// <param name="valueSetter"></param>
        /// <typeparam name="TProperty"></typeparam>
        /// <typeparam name="TSettings"></typeparam>
        /// <returns></returns>
        [PublicAPI]
        public static ISettingProperty<TProperty> Modernize<TProperty, TSettings>(this ISettingProperty<TProperty> legacyProperty,
                                                                                  IOptionsMonitor<TSettings> settingsMonitor,
                                                                                  ValueGetter<TProperty, TSettings> valueGetter,
                                                                                  ISettingsUpdater settingsUpdater,
                                                                                  ValueSetter<TProperty, TSettings> valueSetter)
            where TSettings : class, new() {
            return new ModernizedSettingProperty<TProperty, TSettings>(legacyProperty, settingsMonitor, valueGetter, settingsUpdater, valueSetter);
        }

        /// <summary>
        /// Modernize a legacy property with a new settings system, for reading only: writes go to
        /// the legacy property alone.
        /// </summary>
        [PublicAPI]
        public static ISettingProperty<TProperty> Modernize<TProperty, TSettings>(this ISettingProperty<TProperty> legacyProperty,
                                                                                  IOptionsMonitor<TSettings> settingsMonitor,
                                                                                  ValueGetter<TProperty, TSettings> valueGetter)
            where TSettings : class, new() {
            return legacyProperty.Modernize(settingsMonitor, valueGetter, (ISettingsUpdater)null, null);
        }

        /// <summary>
        /// Modernize a legacy property with a new settings system whose writes are saved at once
        /// through the settings persistence; without one, writes go to the legacy property alone.
        /// </summary>
        [PublicAPI]
        public static ISettingProperty<TProperty> Modernize<TProperty, TSettings>(this ISettingProperty<TProperty> legacyProperty,
                                                                                  IOptionsMonitor<TSettings> settingsMonitor,
                                                                                  ValueGetter<TProperty, TSettings> getFromStored,
                                                                                  ISettingsPersistence settingsPersistence,
                                                                                  ValueSetter<TProperty, TSettings> updatePartial)
            where TSettings : class, new() {
            return legacyProperty.Modernize(settingsMonitor, getFromStored,
                settingsPersistence == null ? null : new Internal.AlwaysPersistingSettingsUpdater(settingsPersistence), updatePartial);
        }

        /// <summary>
        /// Modernize a legacy property with a new settings system.
        /// </summary>
        /// <param name="legacyProperty"></param>
        /// <param name="settingsMonitor"></param>
        /// <param name="propertySelector"></param>
        /// <param name="settingsUpdater"></param>
        /// <param name="settingsCopier"></param>
        /// <typeparam name="TProperty"></typeparam>
        /// <typeparam name="TSettings"></typeparam>
        /// <returns></returns>
        /// <exception cref="ArgumentException"></exception>
        [PublicAPI]
        public static ISettingProperty<TProperty> Modernize<TProperty, TSettings>(this ISettingProperty<TProperty> legacyProperty,
                                                                                  IOptionsMonitor<TSettings> settingsMonitor,
                                                                                  ISettingsUpdater settingsUpdater,
                                                                                  Expression<Func<TSettings, TProperty>> propertySelector,
                                                                                  Func<TSettings, TSettings> settingsCopier) where TSettings : class, new() {
            // Only a direct member access such as s => s.Name is accepted. A lambda with a
            // conversion, a method call or a nested expression fails here.
            if (propertySelector.Body is not MemberExpression body) {
                throw new ArgumentException("propertySelector must be a member expression.", nameof(propertySelector));
            }

            var member = body.Member;
            // Fields are rejected because the lookup below searches properties only.
            if (member.MemberType != MemberTypes.Property) {
                throw new ArgumentException("propertySelector must be a property expression.", nameof(propertySelector));
            }

            return legacyProperty.Modernize(settingsMonitor: settingsMonitor,
                                                settingsUpdater: settingsUpdater,
                                                propName: member.Name,
                                                settingsCopier: settingsCopier);
        }

        [PublicAPI]
        private static ISettingProperty<TProperty> Modernize<TProperty, TSettings>( this ISettingProperty<TProperty> legacyProperty,
                                                                                    IOptionsMonitor<TSettings> settingsMonitor,
                                                                                    ISettingsUpdater settingsUpdater,
                                                                                    string propName,
                                                                                    Func<TSettings, TSettings> settingsCopier)
            where TSettings : class, new() {
            // Single throws InvalidOperationException unless exactly one public property matches
            // both the name and the exact type TProperty. A property whose type only converts to
            // TProperty is not found.
            var propInfo = typeof(TSettings).GetProperties().Single(p => p.Name == propName && p.PropertyType == typeof(TProperty));
            var getter   = propInfo.GetGetMethod();
            // nonPublic: true lets a non-public setter be used, so settings types whose setters
            // are not public can still be written by reflection. The getter must be public.
            var setter   = propInfo.GetSetMethod(nonPublic: true);

            if (getter == null || setter == null) {
                var exc = new ArgumentException("Could not find a getter or setter for requested property.", nameof(propName));
                exc.Data["propName"] = propName;
                throw exc;
            }

            TProperty ValueGetter(TSettings settings) {
                return (TProperty)propInfo.GetValue(settings);
            }

            // The value is written to a copy, so the instance passed in stays unchanged as long as
            // settingsCopier returns a distinct object.
            TSettings ValueSetter(TSettings settings, TProperty value) {
                var newSettings = settingsCopier(settings);
                propInfo.SetValue(newSettings, value);
                return newSettings;
            }

            // Delegates to the delegate-based overload, so both Modernize paths build the same
            // wrapper type.
            return legacyProperty.Modernize(settingsMonitor: settingsMonitor, valueGetter: s => ValueGetter(s), settingsUpdater: settingsUpdater, valueSetter: (s, value) => ValueSetter(s, value));
        }

        /// <summary>
        /// Invokes a side-effect action after this setting is written.
        /// </summary>
        /// <param name="property"></param>
        /// <param name="postSetAction"></param>
        /// <typeparam name="TProperty"></typeparam>
        /// <returns></returns>
        [PublicAPI]
        public static ISettingProperty<TProperty> AfterSetting<TProperty>(this ISettingProperty<TProperty> property, Action postSetAction) {
            // Every AfterSetting overload adapts its action to a PostSetAction, so
            // PostSetSettingProperty is the only wrapper involved.
            return property.AfterSetting((_, _) => postSetAction());
        }

        /// <summary>
        /// Invokes a side-effect action after this setting is written.
        /// postSetAction takes the changed value as a parameter.
        /// </summary>
        /// <param name="property"></param>
        /// <param name="postSetAction"></param>
        /// <typeparam name="TProperty"></typeparam>
        /// <returns></returns>
        [PublicAPI]
        public static ISettingProperty<TProperty> AfterSetting<TProperty>(this ISettingProperty<TProperty> property, Action<TProperty> postSetAction) {
            // The old value is dropped here, and only the new value reaches the caller's action.
            return property.AfterSetting((_, newValue) => postSetAction(newValue));
        }

        /// <summary>
        /// Invokes a side-effect action after this setting is written.
        /// postSetAction takes the old value and the new value as parameters.
        /// </summary>
        /// <param name="property"></param>
        /// <param name="postSetAction"></param>
        /// <typeparam name="TProperty"></typeparam>
        /// <returns></returns>
        [PublicAPI]
        public static ISettingProperty<TProperty> AfterSetting<TProperty>(this ISettingProperty<TProperty> property, PostSetAction<TProperty> postSetAction) {
            return new PostSetSettingProperty<TProperty>(property, postSetAction);
        }

        /// <summary>
        /// Skips a setting's set if the setting value is the same as the value being set.
        /// Helps prevent infinite recursion when having two settings mutually guarding each other.
        /// </summary>
        /// <param name="property"></param>
        /// <returns></returns>
        [PublicAPI]
        public static ISettingProperty<TProperty> SkipSettingEqualValue<TProperty>(this ISettingProperty<TProperty> property) {
            // Wrapping both sides of two mutually updating settings with this guard stops the loop
            // once the values agree.
            return new EqualityGuardedSettingProperty<TProperty>(property);
        }

        public delegate void PostSetAction<in TProperty>(TProperty oldValue, TProperty newValue);

        public delegate bool LegacyRegistryTryParser<TProperty>(string stringValue, out TProperty property);

        public delegate TProperty ValueGetter<out TProperty, in TSettings>(TSettings settings);

        public delegate TSettings ValueSetter<in TProperty, TSettings>(TSettings settings, TProperty newValue);
    }
}
