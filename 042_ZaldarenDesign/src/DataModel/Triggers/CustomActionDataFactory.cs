/*
 * Creates CustomActionData objects, either empty or seeded with a GUID and enum name through the
 * constructor, and runs an optional initializer on the new object before returning it; a null
 * initializer is skipped.
 */
using System;
using Zaldaren.Design.Triggers;

namespace Zaldaren.Design.DataModel.Triggers
{
    public sealed class CustomActionDataFactory : ICustomActionDataFactory
    {
        public ICustomActionData Create(Action<ICustomActionData> initializeCustomActionData = null)
        {
            var newCustomActionData = new CustomActionData();
            initializeCustomActionData?.Invoke(newCustomActionData);
            return newCustomActionData;
        }

        public ICustomActionData Create(Guid guid, string enumName, Action<ICustomActionData> initializeCustomActionData = null)
        {
            var newCustomActionData = new CustomActionData(guid, enumName);
            initializeCustomActionData?.Invoke(newCustomActionData);
            return newCustomActionData;
        }
    }
}
