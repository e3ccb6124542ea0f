/*
 * Adapts a getter and setter pair into an ISettingProperty, so every read or assignment of Value
 * calls those delegates directly and nothing is cached here.
 */
using System;

namespace Zaldaren.UserSettings.PropertyWrappers
{
        internal sealed class SimpleSettingProperty<TProperty> : ISettingProperty<TProperty>
    {
        private readonly Func<TProperty> _getter;
        private readonly Action<TProperty> _setter;

        internal SimpleSettingProperty(Func<TProperty> getter, Action<TProperty> setter)
        {
            _getter = getter;
            _setter = setter;
        }

        public TProperty Value
        {
            get => _getter();
            set => _setter(value);
        }
    }
}
