using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.Design
{
    /// <summary>
    /// A project's typed properties, each kept under the integer id of its descriptor. Value types
    /// are held in wrappers; a change is announced before (with the undo name) and after, and an
    /// undo puts the whole store back through <see cref="IHistoryData"/>.
    /// </summary>
    [Serializable]
    public sealed class PropertyStore : IHistoryData, ISerializable
    {
        private Dictionary<int, object> values = new Dictionary<int, object>();

        public event EventHandler<EventArgs<Descriptor, object, string>> PropertyChanging;

        public event EventHandler<EventArgs<Descriptor, object>> PropertyChanged;

        public event RevertingEventHandler Reverting;

        public event RevertedEventHandler Reverted;

        /// <summary>
        /// True while an undo or redo puts the values back.
        /// </summary>
        public bool IsReverting { get; private set; }

        public PropertyStore() { }

        public PropertyStore(PropertyStore other, CopyOptions copyOptions)
        {
            values = ObjectCloner.CloneMember(other.values, copyOptions);
        }

        public static Descriptor CreateDescriptor(int id, string name = null) => new Descriptor(id, name);

        public bool Contains(Descriptor descriptor) => values.ContainsKey(descriptor.Id);

        public bool GetBool(Descriptor descriptor, bool defaultValue) => Get<bool, BoolWrapper>(descriptor, defaultValue);
        public void SetBool(Descriptor descriptor, bool value, string undoName = null) => Set(descriptor, new BoolWrapper(value), undoName);

        public int GetInteger(Descriptor descriptor, int defaultValue) => Get<int, Int32Wrapper>(descriptor, defaultValue);
        public void SetInteger(Descriptor descriptor, int value, string undoName = null) => Set(descriptor, new Int32Wrapper(value), undoName);

        public float GetSingle(Descriptor descriptor, float defaultValue) => Get<float, SingleWrapper>(descriptor, defaultValue);
        public void SetSingle(Descriptor descriptor, float value, string undoName = null) => Set(descriptor, new SingleWrapper(value), undoName);

        public Size GetSize(Descriptor descriptor, Size defaultValue) => Get<Size, SizeWrapper>(descriptor, defaultValue);
        public void SetSize(Descriptor descriptor, Size value, string undoName = null) => Set(descriptor, new SizeWrapper(value), undoName);

        public SizeF GetSizeF(Descriptor descriptor, SizeF defaultValue) => Get<SizeF, SizeFWrapper>(descriptor, defaultValue);
        public void SetSizeF(Descriptor descriptor, SizeF value, string undoName = null) => Set(descriptor, new SizeFWrapper(value), undoName);

        public Rectangle GetRectangle(Descriptor descriptor, Rectangle defaultValue) => Get<Rectangle, RectangleWrapper>(descriptor, defaultValue);
        public void SetRectangle(Descriptor descriptor, Rectangle value, string undoName = null) => Set(descriptor, new RectangleWrapper(value), undoName);

        public RectangleF GetRectangleF(Descriptor descriptor, RectangleF defaultValue) => Get<RectangleF, RectangleFWrapper>(descriptor, defaultValue);
        public void SetRectangleF(Descriptor descriptor, RectangleF value, string undoName = null) => Set(descriptor, new RectangleFWrapper(value), undoName);

        public Color GetColor(Descriptor descriptor, Color defaultValue) => Get<Color, ColorWrapper>(descriptor, defaultValue);
        public void SetColor(Descriptor descriptor, Color value, string undoName = null) => Set(descriptor, new ColorWrapper(value), undoName);

        public DateTime GetDateTime(Descriptor descriptor, DateTime defaultValue) => Get<DateTime, DateTimeWrapper>(descriptor, defaultValue);
        public void SetDateTime(Descriptor descriptor, DateTime value, string undoName = null) => Set(descriptor, new DateTimeWrapper(value), undoName);

        public Guid GetGuid(Descriptor descriptor, Guid defaultValue) => Get<Guid, GuidWrapper>(descriptor, defaultValue);
        public void SetGuid(Descriptor descriptor, Guid value, string undoName = null) => Set(descriptor, new GuidWrapper(value), undoName);

        public string GetString(Descriptor descriptor, string defaultValue)
        {
            return values.TryGetValue(descriptor.Id, out var value) && value is string s ? s : defaultValue;
        }

        public void SetString(Descriptor descriptor, string value, string undoName = null) => Set(descriptor, value, undoName);

        /// <summary>
        /// Removes the value, so the getters answer their default again.
        /// </summary>
        public void Remove(Descriptor descriptor, string undoName = null)
        {
            if (!values.ContainsKey(descriptor.Id)) return;
            PropertyChanging?.Invoke(this, new EventArgs<Descriptor, object, string>(descriptor, null, undoName ?? descriptor.Name));
            values.Remove(descriptor.Id);
            PropertyChanged?.Invoke(this, new EventArgs<Descriptor, object>(descriptor, null));
        }

        private T Get<T, TWrapper>(Descriptor descriptor, T defaultValue) where TWrapper : PropertyWrapper<T>
        {
            return values.TryGetValue(descriptor.Id, out var value) && value is TWrapper wrapper ? wrapper.Value : defaultValue;
        }

        /// <summary>
        /// Stores the value; an equal value is no change and raises nothing.
        /// </summary>
        private void Set(Descriptor descriptor, object value, string undoName)
        {
            if (values.TryGetValue(descriptor.Id, out var old) && Equals(old, value)) return;
            PropertyChanging?.Invoke(this, new EventArgs<Descriptor, object, string>(descriptor, value, undoName ?? descriptor.Name));
            values[descriptor.Id] = value;
            PropertyChanged?.Invoke(this, new EventArgs<Descriptor, object>(descriptor, value));
        }

        #region XML

        /// <summary>
        /// Writes the store as a property list: "prop" elements holding one typed value, "propa"
        /// elements holding a string, each with the property's id.
        /// </summary>
        public XElement CreateXElement(IXWriter writer, XName name)
        {
            var el = new XElement(name);
            foreach (var pair in values.OrderBy(p => p.Key))
            {
                if (pair.Value is string s)
                {
                    el.Add(new XElement("propa", new XAttribute("id", pair.Key), s));
                }
                else if (pair.Value is IWrapper wrapper)
                {
                    el.Add(new XElement("prop", new XAttribute("id", pair.Key), wrapper.CreateXElement()));
                }
            }
            return el;
        }

        public void ReadXElement(XElement element, IXContext context)
        {
            values.Clear();
            foreach (var child in element.Elements())
            {
                var id = (int)child.Attribute("id");
                if (child.Name == "propa")
                {
                    values[id] = child.Value;
                }
                else if (child.Name == "prop" && child.Elements().FirstOrDefault() is { } valueElement)
                {
                    var wrapper = CreateWrapper(valueElement.Name.LocalName);
                    if (wrapper == null) continue;
                    wrapper.ReadXElement(valueElement, context);
                    values[id] = wrapper;
                }
            }
        }

        private static IWrapper CreateWrapper(string name)
        {
            switch (name)
            {
                case BoolWrapper.ElementName: return new BoolWrapper();
                case Int32Wrapper.ElementName: return new Int32Wrapper();
                case SingleWrapper.ElementName: return new SingleWrapper();
                case SizeWrapper.ElementName: return new SizeWrapper();
                case SizeFWrapper.ElementName: return new SizeFWrapper();
                case RectangleWrapper.ElementName: return new RectangleWrapper();
                case RectangleFWrapper.ElementName: return new RectangleFWrapper();
                case ColorWrapper.ElementName: return new ColorWrapper();
                case DateTimeWrapper.ElementName: return new DateTimeWrapper();
                case GuidWrapper.ElementName: return new GuidWrapper();
                default: return null;
            }
        }

        #endregion

        #region serialization and history

        private PropertyStore(SerializationInfo info, StreamingContext context)
        {
            values = (Dictionary<int, object>)info.GetValue("values", typeof(Dictionary<int, object>)) ?? new Dictionary<int, object>();
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("values", new Dictionary<int, object>(values));
        }

        public IHistoryState Save()
        {
            return HistoryState.FromISerializable(this, true);
        }

        /// <summary>
        /// Puts the saved values back and announces each one that differs from the current value.
        /// </summary>
        public void Restore(IHistoryState state)
        {
            var args = new RevertEventArgs(state.Info);
            IsReverting = true;
            try
            {
                Reverting?.Invoke(this, args);
                var restored = (Dictionary<int, object>)state.Info.GetValue("values", typeof(Dictionary<int, object>));
                var old = values;
                values = new Dictionary<int, object>(restored);
                foreach (var id in old.Keys.Union(values.Keys).ToList())
                {
                    old.TryGetValue(id, out var before);
                    values.TryGetValue(id, out var after);
                    if (!Equals(before, after))
                    {
                        PropertyChanged?.Invoke(this, new EventArgs<Descriptor, object>(new Descriptor(id), after));
                    }
                }
                Reverted?.Invoke(this, args);
            }
            finally
            {
                IsReverting = false;
            }
        }

        #endregion

        /// <summary>
        /// The key of a property. Descriptors with the same id are equal, so one made while reverting
        /// matches the static descriptor of the property.
        /// </summary>
        [Serializable]
        public sealed class Descriptor : IEquatable<Descriptor>
        {
            public Descriptor(int id, string name = null)
            {
                Id = id;
                Name = name;
            }

            public int Id { get; }

            /// <summary>
            /// The property's display name; a change made without an undo name is recorded under it.
            /// </summary>
            public string Name { get; }

            public bool Equals(Descriptor other) => other is not null && other.Id == Id;

            public override bool Equals(object obj) => Equals(obj as Descriptor);

            public override int GetHashCode() => Id;

            public static bool operator ==(Descriptor left, Descriptor right) => left?.Equals(right) ?? right is null;

            public static bool operator !=(Descriptor left, Descriptor right) => !(left == right);

            public override string ToString() => Id.ToString(CultureInfo.InvariantCulture);
        }

        private interface IWrapper
        {
            XElement CreateXElement();

            void ReadXElement(XElement element, IXContext context);
        }

        /// <summary>
        /// A value-type property value; written as an element of its kind with a "val" attribute.
        /// </summary>
        [Serializable]
        public abstract class PropertyWrapper<T> : ISerializable, IWrapper
        {
            protected PropertyWrapper() { }

            protected PropertyWrapper(T value)
            {
                Value = value;
            }

            protected PropertyWrapper(PropertyWrapper<T> other, CopyOptions copyOptions)
            {
                Value = other.Value;
            }

            protected PropertyWrapper(SerializationInfo info, StreamingContext context)
            {
                SetObjectData(info, context);
            }

            public T Value { get; protected set; }

            protected abstract XName Name { get; }

            public virtual XElement CreateXElement(XName name)
            {
                return new XElement(name, new XAttribute("val", ToText(Value)));
            }

            XElement IWrapper.CreateXElement() => CreateXElement(Name);

            public virtual void ReadXElement(XElement element, IXContext context)
            {
                Value = FromText((string)element.Attribute("val"));
            }

            protected virtual string ToText(T value) => Convert.ToString(value, CultureInfo.InvariantCulture);

            protected virtual T FromText(string text) => (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);

            public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
            {
                info.AddValue("Value", Value, typeof(T));
            }

            protected virtual void SetObjectData(SerializationInfo info, StreamingContext context)
            {
                Value = (T)info.GetValue("Value", typeof(T));
            }

            public override bool Equals(object obj) => obj is PropertyWrapper<T> other && other.GetType() == GetType() && EqualityComparer<T>.Default.Equals(other.Value, Value);

            public override int GetHashCode() => EqualityComparer<T>.Default.GetHashCode(Value);
        }

        [Serializable]
        public sealed class BoolWrapper : PropertyWrapper<bool>
        {
            internal const string ElementName = "bool";
            public BoolWrapper() { }
            public BoolWrapper(bool value) : base(value) { }
            public BoolWrapper(BoolWrapper other, CopyOptions copyOptions) : base(other, copyOptions) { }
            private BoolWrapper(SerializationInfo info, StreamingContext context) : base(info, context) { }
            protected override XName Name => ElementName;
            public override void ReadXElement(XElement element, IXContext context) => Value = (bool)element.Attribute("val");
            protected override string ToText(bool value) => value ? "true" : "false";
        }

        [Serializable]
        public sealed class Int32Wrapper : PropertyWrapper<int>
        {
            internal const string ElementName = "int";
            public Int32Wrapper() { }
            public Int32Wrapper(int value) : base(value) { }
            public Int32Wrapper(Int32Wrapper other, CopyOptions copyOptions) : base(other, copyOptions) { }
            private Int32Wrapper(SerializationInfo info, StreamingContext context) : base(info, context) { }
            protected override XName Name => ElementName;
            public override void ReadXElement(XElement element, IXContext context) => Value = (int)element.Attribute("val");
        }

        [Serializable]
        public sealed class SingleWrapper : PropertyWrapper<float>
        {
            internal const string ElementName = "single";
            public SingleWrapper() { }
            public SingleWrapper(float value) : base(value) { }
            public SingleWrapper(SingleWrapper other, CopyOptions copyOptions) : base(other, copyOptions) { }
            private SingleWrapper(SerializationInfo info, StreamingContext context) : base(info, context) { }
            protected override XName Name => ElementName;
            public override void ReadXElement(XElement element, IXContext context) => Value = (float)element.Attribute("val");
        }

        [Serializable]
        public sealed class DateTimeWrapper : PropertyWrapper<DateTime>
        {
            internal const string ElementName = "dt";
            public DateTimeWrapper() { }
            public DateTimeWrapper(DateTime value) : base(value) { }
            public DateTimeWrapper(DateTimeWrapper other, CopyOptions copyOptions) : base(other, copyOptions) { }
            private DateTimeWrapper(SerializationInfo info, StreamingContext context) : base(info, context) { }
            protected override XName Name => ElementName;
            protected override string ToText(DateTime value) => value.ToString("o", CultureInfo.InvariantCulture);
            public override void ReadXElement(XElement element, IXContext context) => Value = DateTime.Parse((string)element.Attribute("val"), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        }

        [Serializable]
        public sealed class GuidWrapper : PropertyWrapper<Guid>
        {
            internal const string ElementName = "guid";
            public GuidWrapper() { }
            public GuidWrapper(Guid value) : base(value) { }
            public GuidWrapper(GuidWrapper other, CopyOptions copyOptions) : base(other, copyOptions) { }
            private GuidWrapper(SerializationInfo info, StreamingContext context) : base(info, context) { }
            protected override XName Name => ElementName;
            public override void ReadXElement(XElement element, IXContext context) => Value = (Guid)element.Attribute("val");
        }

        [Serializable]
        public sealed class ColorWrapper : PropertyWrapper<Color>
        {
            internal const string ElementName = "clr";
            public ColorWrapper() { }
            public ColorWrapper(Color value) : base(value) { }
            public ColorWrapper(ColorWrapper other, CopyOptions copyOptions) : base(other, copyOptions) { }
            private ColorWrapper(SerializationInfo info, StreamingContext context) : base(info, context) { }
            protected override XName Name => ElementName;

            public override XElement CreateXElement(XName name)
            {
                return new XElement(name, new XAttribute("val", Value.ToArgb().ToString("X8", CultureInfo.InvariantCulture)));
            }

            public override void ReadXElement(XElement element, IXContext context)
            {
                Value = Color.FromArgb(int.Parse((string)element.Attribute("val"), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
            }

            public override void GetObjectData(SerializationInfo info, StreamingContext context) => info.AddValue("Value", Value.ToArgb());

            protected override void SetObjectData(SerializationInfo info, StreamingContext context) => Value = Color.FromArgb(info.GetInt32("Value"));
        }

        [Serializable]
        public sealed class SizeWrapper : PropertyWrapper<Size>
        {
            internal const string ElementName = "sz";
            public SizeWrapper() { }
            public SizeWrapper(Size value) : base(value) { }
            public SizeWrapper(SizeWrapper other, CopyOptions copyOptions) : base(other, copyOptions) { }
            private SizeWrapper(SerializationInfo info, StreamingContext context) : base(info, context) { }
            protected override XName Name => ElementName;
            public override XElement CreateXElement(XName name) => new XElement(name, new XAttribute("w", Value.Width), new XAttribute("h", Value.Height));
            public override void ReadXElement(XElement element, IXContext context) => Value = new Size((int)element.Attribute("w"), (int)element.Attribute("h"));
        }

        [Serializable]
        public sealed class SizeFWrapper : PropertyWrapper<SizeF>
        {
            internal const string ElementName = "szF";
            public SizeFWrapper() { }
            public SizeFWrapper(SizeF value) : base(value) { }
            public SizeFWrapper(SizeFWrapper other, CopyOptions copyOptions) : base(other, copyOptions) { }
            private SizeFWrapper(SerializationInfo info, StreamingContext context) : base(info, context) { }
            protected override XName Name => ElementName;
            public override XElement CreateXElement(XName name) => new XElement(name, new XAttribute("w", Value.Width), new XAttribute("h", Value.Height));
            public override void ReadXElement(XElement element, IXContext context) => Value = new SizeF((float)element.Attribute("w"), (float)element.Attribute("h"));
        }

        [Serializable]
        public sealed class RectangleWrapper : PropertyWrapper<Rectangle>
        {
            internal const string ElementName = "rect";
            public RectangleWrapper() { }
            public RectangleWrapper(Rectangle value) : base(value) { }
            public RectangleWrapper(RectangleWrapper other, CopyOptions copyOptions) : base(other, copyOptions) { }
            private RectangleWrapper(SerializationInfo info, StreamingContext context) : base(info, context) { }
            protected override XName Name => ElementName;
            public override XElement CreateXElement(XName name) => new XElement(name, new XAttribute("x", Value.X), new XAttribute("y", Value.Y), new XAttribute("w", Value.Width), new XAttribute("h", Value.Height));
            public override void ReadXElement(XElement element, IXContext context) => Value = new Rectangle((int)element.Attribute("x"), (int)element.Attribute("y"), (int)element.Attribute("w"), (int)element.Attribute("h"));
        }

        [Serializable]
        public sealed class RectangleFWrapper : PropertyWrapper<RectangleF>
        {
            internal const string ElementName = "rectF";
            public RectangleFWrapper() { }
            public RectangleFWrapper(RectangleF value) : base(value) { }
            public RectangleFWrapper(RectangleFWrapper other, CopyOptions copyOptions) : base(other, copyOptions) { }
            private RectangleFWrapper(SerializationInfo info, StreamingContext context) : base(info, context) { }
            protected override XName Name => ElementName;
            public override XElement CreateXElement(XName name) => new XElement(name, new XAttribute("x", Value.X), new XAttribute("y", Value.Y), new XAttribute("w", Value.Width), new XAttribute("h", Value.Height));
            public override void ReadXElement(XElement element, IXContext context) => Value = new RectangleF((float)element.Attribute("x"), (float)element.Attribute("y"), (float)element.Attribute("w"), (float)element.Attribute("h"));
        }
    }
}
