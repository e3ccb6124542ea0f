/*
 * Fail-safe readers for ISerializable deserialization, in two families. The SerializationInfo
 * readers look a member up by name. The Try* forms first call ValueExists, so an absent member
 * returns the default without throwing or logging. The Get* forms wrap the framework getter in a
 * catch-all that logs at Information level and returns the caller's default. The
 * SerializationEntry readers suit a loop over the info's entries: each compares the entry name
 * ordinally, converts only on a match through the IFormatterConverter from GetConverter, and
 * returns whether the name matched.
 */
#nullable enable
using System;
using System.Drawing;
using System.Reflection;
using System.Runtime.Serialization;
using Zaldaren.Configuration;
using Zaldaren.Diagnostics;
using Microsoft.Extensions.Logging;

namespace Zaldaren.Runtime.Serialization
{
    /// <summary>
    /// https://www.codeproject.com/Articles/836199/Fail-safe-Deserialization-for-NET
    /// </summary>
    public static partial class Serialization
    {
        /// <summary>
        /// With the feature on, each call gets a new ZaldarenFormatterConverter. Otherwise
        /// reflection reads the converter the SerializationInfo holds in its non-public field. That
        /// way the entry readers convert with the same converter as the info itself. If that field
        /// is absent, InvokeMember throws MissingFieldException.
        /// </summary>
        public static IFormatterConverter GetConverter(this SerializationInfo info)
        {
            // The flag is read on every call, so with it on, two calls return two distinct
            // converter instances.
            if (Features.EnableCustomFormatterSerialization.IsAvailable())
                return new ZaldarenFormatterConverter();
            return (IFormatterConverter)info.GetType().InvokeMember("m_converter" , BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetField , null , info , null);
        }

        #region String

        /// <summary>
        /// An absent member returns defaultValue with no log. A present member goes through
        /// GetString, so a stored null becomes an empty string rather than the default. Example:
        /// with default "x", a member stored as null gives "" and a missing member gives "x".
        /// </summary>
        public static string ? TryGetString( this SerializationInfo info , string name , string ? defaultValue = null)
        {
            return ValueExists(info , name , typeof(string)) ? GetString(info , name , defaultValue) : defaultValue;
        }

        public static string ? GetString( this SerializationInfo info , string name , string? defaultValue)
        {
            try
            {
                // The coalesce means a successful read never yields null; only a thrown exception
                // reaches defaultValue.
                return info.GetString(name) ?? string.Empty;
            }
            catch
            {
                // The catch takes every exception, including a missing member or a failed
                // conversion. `name ?? string.Empty` keeps a null name passed at runtime out of
                // the log arguments.
                Diagnostics.Loggers.Serialization.LogInformation("GetString() failed on {MemberName}" , name ?? string.Empty);
            }
            return defaultValue;
        }

        /// <summary>
        /// Unlike the info readers, a stored null stays null here. On a name mismatch value is left
        /// untouched, so several calls with different names can run against the same entry, each
        /// filling its own variable only when its name matches.
        /// </summary>
        public static bool GetString( this SerializationEntry entry , IFormatterConverter converter , string name , ref string? value)
        {
            if (entry.Name.Equals(name , StringComparison.Ordinal))
            {
                value = entry.Value == null ? null : converter.ToString(entry.Value);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Matches the same way as the ref form, but the out parameter forces a write: a mismatch
        /// resets value to null. A variable filled by an earlier entry is overwritten if it is
        /// passed again.
        /// </summary>
        public static bool TryGetString( this SerializationEntry entry , IFormatterConverter converter , string name , out string ? value)
        {
            if (entry.Name.Equals(name , StringComparison.Ordinal))
            {
                value = (entry.Value == null) ? null : converter.ToString(entry.Value);
                return true;
            }
            value = default;
            return false;
        }

        #endregion

        #region Object

        /// <summary>
        /// Returns null both for an absent member and for any read failure, so a null result does
        /// not tell the two apart.
        /// </summary>
        public static Object? TryGetValue(this SerializationInfo info, string name , Type? type)
        {
            // See http://msdn.microsoft.com/en-us/library/system.runtime.serialization.serializationinfo.getvalue.aspx

            return ValueExists(info, name, type) ? GetValue(info, name, type!) : null;
        }

        /// <summary>
        /// Presence is checked, but the read itself is not wrapped: info.GetValue is called
        /// directly and cast to T, so a conversion failure reaches the caller instead of being
        /// logged and replaced by defaultValue.
        /// </summary>
        public static T? TryGetValue<T>( this SerializationInfo info , string name , T? defaultValue = default)
        {
            // See http://msdn.microsoft.com/en-us/library/system.runtime.serialization.serializationinfo.getvalue.aspx
            
            return ValueExists(info, name, null) ? (T?)info.GetValue(name, typeof(T)) : defaultValue;
        }

        public static Object? GetValue(this SerializationInfo info, string name, Type type)
        {
            try
            {
                // info.GetValue runs the stored object through the info's converter when its
                // runtime type is not assignable to type.
                return info.GetValue(name , type);
            }
            catch
            {
                // Every failure ends here and the method yields null, which the overloads below
                // replace with their default.
                Diagnostics.Loggers.Serialization.LogInformation("GetValue() failed on {MemberName}" , name ?? string.Empty);
            }
            return null;
        }

        public static Object? GetValue(this SerializationInfo info, string name, Object defaultValue)
        {
            // defaultValue must be non-null, because its runtime type picks the target type;
            // passing 3, for example, reads the member as Int32. A read failure and a stored null
            // both return defaultValue.
            var t = defaultValue.GetType();
            return GetValue(info, name , t) ?? defaultValue;
        }

        public static T? GetValue<T>( this SerializationInfo info , string name , T? defaultValue = default)
        {
            // A failed read and a stored null both give defaultValue. Example: with T = int and
            // default 5, a missing member is caught and logged, GetValue returns null, and the
            // result is 5.
            return (T?)(GetValue(info, name, typeof(T)) ?? defaultValue);
        }

        public static Object? GetValue(this SerializationEntry entry, string name)
        {
            // Returns null for a name mismatch and for a stored null alike, so the result alone
            // cannot tell them apart.
            return (entry.Name.Equals(name , StringComparison.Ordinal)) ? entry.Value : null;
        }

        // Preferred
        public static bool TryGetValue<T>( this SerializationEntry entry , string name , out T ? value)
        {
            if (entry.Name.Equals(name , StringComparison.Ordinal))
            {
                // A plain cast with no converter, so the stored object must already be a T. Any
                // other type throws InvalidCastException, and a null entry throws when T is a
                // non-nullable value type.
                value = (T)entry.Value;
                return true;
            }
            value = default;
            return false;
        }

        public static bool GetValue<T>( this SerializationEntry entry , string name , out T? val)
        {
            // val is reset before the name test, so a mismatch leaves it at default, just as
            // TryGetValue<T> does.
            val = default;
            if (entry.Name.Equals(name , StringComparison.Ordinal))
            {
                val = (T)entry.Value;
                return true;
            }
            return false;
        }

        #endregion

        #region Boolean

        // Preferred
        public static bool TryGetBoolean( this SerializationInfo info , string name , bool defaultValue)
        {
            // An absent member gives defaultValue silently; a present but unreadable member is
            // logged and also gives defaultValue.
            return ValueExists(info , name , typeof(bool)) ? GetBoolean(info , name , defaultValue) : defaultValue;
        }

        /// <summary>The stored boolean, or false when the member is absent.</summary>
        public static bool TryGetBoolean( this SerializationInfo info , string name) => TryGetBoolean(info , name , false);

        /// <summary>
        /// The ref value doubles as the fallback: on a failed read it keeps its previous content.
        /// The return value reports presence, not success. Example: with value true and a member
        /// holding an unconvertible object, the failure is logged, value stays true, and the method
        /// returns true.
        /// </summary>
        public static bool TryGetBoolean( this SerializationInfo info , string name , ref bool value)
        {
            if (ValueExists(info , name , typeof(bool)))
            {
                value = GetBoolean(info , name , value);
                return true;
            }
            return false;
        }

        public static bool GetBoolean( this SerializationInfo info , string name , bool defaultValue)
        {
            try
            {
                // info.GetBoolean converts non-bool stored values through the info's converter; a
                // stored Int32 1, for example, reads as true.
                return info.GetBoolean(name);
            }
            catch
            {
                Diagnostics.Loggers.Serialization.LogInformation("GetBoolean() failed on {MemberName}" , name ?? string.Empty);
            }
            return defaultValue;
        }

        public static bool GetBoolean( this SerializationEntry entry , IFormatterConverter converter , string name , ref bool? value)
        {
            if (entry.Name.Equals(name , StringComparison.Ordinal))
            {
                // A null entry maps to a null bool? without reaching the converter, so a stored
                // null stays distinct from false.
                value = entry.Value != null ? converter.ToBoolean(entry.Value) : default(bool?);
                return true;
            }
            return false;
        }

        public static bool GetBoolean( this SerializationEntry entry , IFormatterConverter converter , string name , ref bool value)
        {
            if (entry.Name.Equals(name , StringComparison.Ordinal))
            {
                // entry.Value goes to the converter unchecked, so what happens with a null entry
                // is left to the converter.
                value = converter.ToBoolean(entry.Value);
                return true;
            }
            return false;
        }

        public static bool TryGetBoolean( this SerializationEntry entry , IFormatterConverter converter , string name , out bool value)
        {
            if (entry.Name.Equals(name , StringComparison.Ordinal))
            {
                // On a mismatch value is false, the same as a stored false, so only the return
                // value shows whether the name matched.
                value = converter.ToBoolean(entry.Value);
                return true;
            }
            value = false;
            return false;
        }

        #endregion

        #region Byte

        // Preferred
        public static byte TryGetByte( this SerializationInfo info , string name , byte defaultValue)
        {
            // Example: TryGetByte(info, "Level", 1) returns 1 with no log when "Level" is missing.
            // When "Level" holds the Int32 300, the narrowing conversion overflows, the failure is
            // logged, and the result is 1.
            return ValueExists(info , name , typeof(byte)) ? GetByte(info , name , defaultValue) : defaultValue;
        }

        public static byte GetByte( this SerializationInfo info , string name , byte defaultValue)
        {
            try
            {
                return info.GetByte(name);
            }
            catch
            {
                Diagnostics.Loggers.Serialization.LogInformation("GetByte() failed on {MemberName}" , name ?? string.Empty);
            }
            return defaultValue;
        }

        public static bool GetByte( this SerializationEntry entry , IFormatterConverter converter , string name , ref byte value)
        {
            if (entry.Name.Equals(name , StringComparison.Ordinal))
            {
                // No catch here. An out-of-range stored number makes the converter throw, which
                // leaves value unchanged and propagates to the caller's loop.
                value = converter.ToByte(entry.Value);
                return true;
            }
            return false;
        }

        #endregion

        #region Single

        // Preferred
        public static Single TryGetSingle(this SerializationInfo info, string name, Single defaultValue)
        {
            return ValueExists(info, name, typeof(Single)) ? GetSingle(info, name, defaultValue) : defaultValue;
        }

        /// <summary>
        /// info.GetSingle converts other numeric stored types; a stored Double 1.5 reads as 1.5f.
        /// </summary>
        public static Single GetSingle(this SerializationInfo info, string name, Single defaultValue)
        {
            try
            {
                return info.GetSingle(name);
            }
            catch
            {
                Diagnostics.Loggers.Serialization.LogInformation("GetSingle() failed on {MemberName}" , name ?? string.Empty);
            }
            return defaultValue;
        }

        public static bool GetSingle(this SerializationEntry entry, IFormatterConverter converter, string name, ref Single value)
        {
            if (entry.Name.Equals(name, StringComparison.Ordinal))
            {
                value = converter.ToSingle(entry.Value);
                return true;
            }
            return false;
        }

        #endregion

        #region Double

        // Preferred
        public static Double TryGetDouble(this SerializationInfo info, string name, Double defaultValue)
        {
            return ValueExists(info, name, typeof(Double)) ? GetDouble(info, name, defaultValue) : defaultValue;
        }

        public static Double GetDouble(this SerializationInfo info, string name, Double defaultValue)
        {
            try
            {
                return info.GetDouble(name);
            }
            catch
            {
                Diagnostics.Loggers.Serialization.LogInformation("GetDouble() failed on {MemberName}" , name ?? string.Empty);
            }
            return defaultValue;
        }

        public static bool GetDouble(this SerializationEntry entry, IFormatterConverter converter, string name, ref Double value)
        {
            if (entry.Name.Equals(name, StringComparison.Ordinal))
            {
                // Like every entry reader for numbers, this does not catch, so a converter
                // exception escapes the enumeration loop.
                value = converter.ToDouble(entry.Value);
                return true;
            }
            return false;
        }

        #endregion

        #region UInt16

        public static UInt16 GetUInt16(this SerializationInfo info, string name,UInt16 defaultValue)
        {
            try
            {
                // UInt16 and Int16 have only this catching form, with no presence check, so a
                // missing member is logged on every read before the default is returned.
                return info.GetUInt16(name);
            }
            catch
            {
                Diagnostics.Loggers.Serialization.LogInformation("GetUInt16() failed on {MemberName}" , name ?? string.Empty);
            }
            return defaultValue;
        }

        #endregion

        #region UInt32

        /// <summary>
        /// A stored negative Int32 such as -1 cannot convert to UInt32; the overflow is caught and
        /// logged, and defaultValue is returned.
        /// </summary>
        public static UInt32 GetUInt32(this SerializationInfo info, string name, UInt32 defaultValue)
        {
            try
            {
                return info.GetUInt32(name);
            }
            catch
            {
                Diagnostics.Loggers.Serialization.LogInformation("GetUInt32() failed on {MemberName}" , name ?? string.Empty);
            }
            return defaultValue;
        }

        public static bool GetUInt32(this SerializationEntry entry, IFormatterConverter converter, string name, ref UInt32 value)
        {
            if (entry.Name.Equals(name, StringComparison.Ordinal))
            {
                value = converter.ToUInt32(entry.Value);
                return true;
            }
            return false;
        }

        #endregion

        #region UInt64

        public static UInt64 GetUInt64(this SerializationInfo info, string name, UInt32 defaultValue)
        {
            try
            {
                return info.GetUInt64(name);
            }
            catch
            {
                Diagnostics.Loggers.Serialization.LogInformation("GetUInt64() failed on {MemberName}" , name ?? string.Empty);
            }
            return defaultValue;
        }

        public static bool GetUInt64(this SerializationEntry entry, IFormatterConverter converter, string name, ref UInt64 value)
        {
            if (entry.Name.Equals(name, StringComparison.Ordinal))
            {
                value = converter.ToUInt64(entry.Value);
                return true;
            }
            return false;
        }

        #endregion

        #region Int16

        public static Int16 GetInt16(this SerializationInfo info, string name, Int16 defaultValue)
        {
            try
            {
                return info.GetInt16(name);
            }
            catch
            {
                Diagnostics.Loggers.Serialization.LogInformation("GetInt16() failed on {MemberName}" , name ?? string.Empty);
            }
            return defaultValue;
        }

        #endregion

        #region Int32

        // Preferred
        public static Int32 TryGetInt32(this SerializationInfo info, string name, Int32 defaultValue)
        {
            // Example: TryGetInt32(info, "Count", 7) gives 7 with no log when "Count" is missing.
            // A stored Int64 5 converts to 5. A stored non-numeric string fails to convert, is
            // logged, and gives 7.
            return ValueExists(info , name , typeof(Int32)) ? GetInt32(info , name , defaultValue) : defaultValue;
        }

        public static Int32 GetInt32(this SerializationInfo info, string name, Int32 defaultValue)
        {
            try
            {
                return info.GetInt32(name);
            }
            catch
            {
                Diagnostics.Loggers.Serialization.LogInformation("GetInt32() failed on {MemberName}" , name ?? string.Empty);
            }
            return defaultValue;
        }

        public static bool GetInt32(this SerializationEntry entry, IFormatterConverter converter, string name, ref Int32 value)
        {
            if (entry.Name.Equals(name, StringComparison.Ordinal))
            {
                value = converter.ToInt32(entry.Value);
                return true;
            }
            return false;
        }

        public static bool TryGetInt32( this SerializationEntry entry , IFormatterConverter converter , string name , out Int32 value)
        {
            if (entry.Name.Equals(name , StringComparison.Ordinal))
            {
                // On a mismatch value is 0, the same as a stored 0, so check the return value.
                value = converter.ToInt32(entry.Value);
                return true;
            }
            value = default;
            return false;
        }

        #endregion

        #region Int64

        public static Int64 TryGetInt64( this SerializationInfo info , string name , Int64 defaultValue)
        {
             return ValueExists(info , name , typeof(Int64)) ? GetInt64(info , name , defaultValue) : defaultValue;
        }

        public static Int64 GetInt64(this SerializationInfo info, string name, Int64 defaultValue)
        {
            try
            {
                return info.GetInt64(name);
            }
            catch
            {
                Diagnostics.Loggers.Serialization.LogInformation("GetInt64() failed on {MemberName}" , name ?? string.Empty);
            }
            return defaultValue;
        }

        public static bool GetInt64(this SerializationEntry entry, IFormatterConverter converter, string name, ref Int64 value)
        {
            if (entry.Name.Equals(name, StringComparison.Ordinal))
            {
                value = converter.ToInt64(entry.Value);
                return true;
            }
            return false;
        }

        #endregion

        #region Size

        public static Size TryGetSize(this SerializationInfo info, string name, Size defaultValue)
        {
             return ValueExists(info , name , typeof(Size)) ? GetSize(info , name , defaultValue) : defaultValue;
        }

        public static Size GetSize(this SerializationInfo info, string name, Size defaultValue)
        {
            try
            {
                // Size has no dedicated SerializationInfo getter, so the boxed result of GetValue
                // is unboxed. A stored null makes the unboxing throw, and the catch turns that
                // into defaultValue.
                return (Size)info.GetValue(name , typeof(Size));
            }
            catch
            {
                Diagnostics.Loggers.Serialization.LogInformation("GetSize() failed on {MemberName}" , name ?? string.Empty);
            }
            return defaultValue;
        }

        public static bool GetSize(this SerializationEntry entry, IFormatterConverter converter, string name, ref Size value)
        {
            if (entry.Name.Equals(name, StringComparison.Ordinal))
            {
                // converter.Convert must return a boxed Size. A null or any other type makes the
                // cast throw, and this method does not catch it.
                value = (Size)converter.Convert(entry.Value , typeof(Size));
                return true;
            }
            return false;
        }

        #endregion

        #region SizeF

        // Preferred
        public static SizeF TryGetSizeF(this SerializationInfo info, string name, SizeF defaultValue)
        {
            return ValueExists(info, name, typeof(SizeF)) ? GetSizeF(info, name, defaultValue) : defaultValue;
        }

        public static SizeF GetSizeF(this SerializationInfo info, string name, SizeF defaultValue)
        {
            try
            {
                return (SizeF)info.GetValue(name , typeof(SizeF));
            }
            catch
            {
                Diagnostics.Loggers.Serialization.LogInformation("GetSizeF() failed on {MemberName}" , name ?? string.Empty);
            }
            return defaultValue;
        }

        public static bool GetSizeF(this SerializationEntry entry, IFormatterConverter converter, string name, ref SizeF value)
        {
            if (entry.Name.Equals(name, StringComparison.Ordinal))
            {
                // Same unboxing rule as Size: a result that is not a boxed SizeF throws out of
                // this method.
                value = (SizeF)converter.Convert(entry.Value , typeof(SizeF));
                return true;
            }
            return false;
        }

        #endregion

        #region Point

        public static Point TryGetPoint(this SerializationInfo info, string name, Point defaultValue)
        {
             return ValueExists(info , name , typeof(Point)) ? GetPoint(info , name , defaultValue) : defaultValue;
        }

        public static Point GetPoint(this SerializationInfo info, string name, Point defaultValue)
        {
            try
            {
                return (Point)info.GetValue(name , typeof(Point));
            }
            catch
            {
                Diagnostics.Loggers.Serialization.LogInformation("GetPoint() failed on {MemberName}" , name ?? string.Empty);
            }
            return defaultValue;
        }

        public static bool GetPoint(this SerializationEntry entry, IFormatterConverter converter, string name, ref Point value)
        {
            if (entry.Name.Equals(name, StringComparison.Ordinal))
            {
                value = (Point)converter.Convert(entry.Value , typeof(Point));
                return true;
            }
            return false;
        }

        #endregion

        #region PointF

        // Preferred
        public static PointF TryGetPointF(this SerializationInfo info, string name, PointF defaultValue)
        {
             return ValueExists(info , name , typeof(PointF)) ? GetPointF(info , name , defaultValue) : defaultValue;
        }

        public static PointF GetPointF(this SerializationInfo info, string name, PointF defaultValue)
        {
            try
            {
                return (PointF)info.GetValue(name , typeof(PointF));
            }
            catch
            {
                Diagnostics.Loggers.Serialization.LogInformation("GetPointF() failed on {MemberName}" , name ?? string.Empty);
            }
            return defaultValue;
        }

        public static bool GetPointF(this SerializationEntry entry, IFormatterConverter converter, string name, ref PointF value)
        {
            if (entry.Name.Equals(name, StringComparison.Ordinal))
            {
                // The converter result is unboxed, so the converter must return a boxed PointF for
                // the entry's value.
                value = (PointF)converter.Convert(entry.Value , typeof(PointF));
                return true;
            }
            return false;
        }

        #endregion

        #region RectangleF

        public static RectangleF TryGetRectangleF(this SerializationInfo info, string name, RectangleF defaultValue)
        {
             return ValueExists(info , name ,typeof(RectangleF)) ? GetRectangleF(info , name , defaultValue) : defaultValue;
        }

        public static RectangleF GetRectangleF(this SerializationInfo info, string name, RectangleF defaultValue)
        {
            try
            {
                // Read through GetValue and unboxed. A stored null or an incompatible object fails
                // inside the try and yields defaultValue.
                return (RectangleF)info.GetValue(name , typeof(RectangleF));
            }
            catch
            {
                Diagnostics.Loggers.Serialization.LogInformation("GetRectangleF() failed on {MemberName}" , name ?? string.Empty);
            }
            return defaultValue;
        }

        public static bool GetRectangleF(this SerializationEntry entry, IFormatterConverter converter, string name, ref RectangleF value)
        {
            if (entry.Name.Equals(name, StringComparison.Ordinal))
            {
                value = (RectangleF)converter.Convert(entry.Value, typeof(RectangleF));
                return true;
            }
            return false;
        }
        #endregion

        #region Rectangle

        // Preferred
        public static Rectangle TryGetRectangle(this SerializationInfo info, string name, Rectangle defaultValue)
        {
             return ValueExists(info , name ,typeof(RectangleF)) ? GetRectangle(info , name , defaultValue) : defaultValue;
        }

        public static Rectangle GetRectangle(this SerializationInfo info, string name, Rectangle defaultValue)
        {
            try
            {
                return (Rectangle)info.GetValue(name , typeof(Rectangle));
            }
            catch
            {
                Diagnostics.Loggers.Serialization.LogInformation("GetRectangle() failed on {MemberName}" , name ?? string.Empty);
            }
            return defaultValue;
        }

        public static bool GetRectangle(this SerializationEntry entry, IFormatterConverter converter, string name, ref Rectangle value)
        {
            if (entry.Name.Equals(name, StringComparison.Ordinal))
            {
                value = (Rectangle)converter.Convert(entry.Value, typeof(Rectangle));
                return true;
            }
            return false;
        }
        #endregion

        #region Guid

        // Preferred
        public static Guid TryGetGuid(this SerializationInfo info, string name, Guid defaultValue)
        {
            return ValueExists(info, name, typeof(Guid)) ? GetGuid(info, name, defaultValue) : defaultValue;
        }

        public static Guid GetGuid(this SerializationInfo info, string name, Guid defaultValue)
        {
            try
            {
                // A stored null fails at the unboxing and is caught, so the result is defaultValue
                // rather than an empty Guid.
                return (Guid)info.GetValue(name , typeof(Guid));
            }
            catch
            {
                Diagnostics.Loggers.Serialization.LogInformation("GetGuid() failed on {MemberName}" , name ?? string.Empty);
            }
            return defaultValue;
        }

        public static bool GetGuid(this SerializationEntry entry, IFormatterConverter converter, string name, ref Guid value)
        {
            if (entry.Name.Equals(name, StringComparison.Ordinal))
            {
                value = (Guid)converter.Convert(entry.Value, typeof(Guid)) ;
                return true;
            }
            return false;
        }

        // Preferred
        public static bool TryGetGuid( this SerializationEntry entry , IFormatterConverter converter , string name , out Guid value)
        {
            if (entry.Name.Equals(name , StringComparison.Ordinal))
            {
                value = (Guid)converter.Convert(entry.Value , typeof(Guid));
                return true;
            }
            // A mismatch yields Guid.Empty, which cannot be told from a stored empty Guid without
            // the return value.
            value = Guid.Empty;
            return false;
        }

        public static bool GetGuid(this SerializationEntry entry, IFormatterConverter converter, string name, ref Guid ? value)
        {
            if (entry.Name.Equals(name, StringComparison.Ordinal))
            {
                // A stored null gives a null Guid? without calling the converter; otherwise the
                // converter result is unboxed.
                value = entry.Value == null ? null : (Guid)converter.Convert(entry.Value, typeof(Guid));
                return true;
            }
            return false;
        }

        #endregion

        #region Color

        // Preferred
        public static Color TryGetColor(this SerializationInfo info, string name, Color defaultValue)
        {
             return ValueExists(info , name , typeof(Color)) ? GetColor(info , name , defaultValue) : defaultValue;
        }

        public static Color GetColor(this SerializationInfo info, string name, Color defaultValue)
        {
            try
            {
                return (Color)info.GetValue(name , typeof(Color));
            }
            catch
            {
                Diagnostics.Loggers.Serialization.LogInformation("GetColor() failed on {MemberName}" , name ?? string.Empty);
            }
            return defaultValue;
        }

        public static bool GetColor(this SerializationEntry entry, IFormatterConverter converter, string name, ref Color value)
        {
            if (entry.Name.Equals(name, StringComparison.Ordinal))
            {
                value = (Color)converter.Convert(entry.Value, typeof(Color));
                return true;
            }
            return false;
        }
        #endregion

        #region DateTime

        public static bool GetDateTime( this SerializationEntry entry , IFormatterConverter converter , string name , ref DateTime value)
        {
            if (entry.Name.Equals(name , StringComparison.Ordinal))
            {
                // The stored value is read as an Int64 tick count and rebuilt with DateTime(long),
                // so the result has DateTimeKind.Unspecified whatever kind was saved. A count of 0
                // gives DateTime.MinValue. A negative or too large count throws
                // ArgumentOutOfRangeException, which is not caught here.
                value = new DateTime(converter.ToInt64(entry.Value));        // See http://msdn.microsoft.com/en-us/library/system.datetime.ticks.aspx
                return true;
            }
            return false;
        }

        #endregion

        #region TimeSpan

        public static TimeSpan TryGetTimeSpan(this SerializationInfo info, string name, TimeSpan defaultValue)
        {
             return ValueExists(info , name , typeof(TimeSpan)) ? GetTimeSpan(info , name , defaultValue) : defaultValue;
        }

        public static TimeSpan GetTimeSpan(this SerializationInfo info, string name, TimeSpan defaultValue)
        {
            try
            {
                return (TimeSpan)info.GetValue(name, typeof(TimeSpan));
            }
            catch
            {
                Diagnostics.Loggers.Serialization.LogInformation("GetTimeSpan() failed on {MemberName}" , name ?? string.Empty);
            }
            return defaultValue;
        }

        public static bool GetTimeSpan(this SerializationEntry entry, IFormatterConverter converter, string name, ref TimeSpan value)
        {
            if (entry.Name.Equals(name, StringComparison.Ordinal))
            {
                // Goes through the converter and unboxes, unlike the nullable overload below,
                // which casts entry.Value directly.
                value = (TimeSpan)converter.Convert(entry.Value, typeof(TimeSpan));
                return true;
            }
            return false;
        }

        #endregion

        #region Nullable TimeSpan

        public static TimeSpan? TryGetTimeSpan( this SerializationInfo info , string name , TimeSpan? defaultValue)
        {
            return ValueExists(info , name , typeof(TimeSpan?)) ? GetTimeSpan(info , name , defaultValue) : defaultValue;
        }

        public static TimeSpan? GetTimeSpan(this SerializationInfo info, string name, TimeSpan? defaultValue)
        {
            try
            {
                // info.GetValue passes a stored null through, and the cast to TimeSpan? accepts
                // it, so the result is null rather than defaultValue; only an exception reaches
                // the default.
                return (TimeSpan?)info.GetValue(name, typeof(TimeSpan?));
            }
            catch
            {
                Diagnostics.Loggers.Serialization.LogInformation("GetTimeSpan() failed on {MemberName}" , name ?? string.Empty);
            }
            return defaultValue;
        }

        public static bool GetTimeSpan(this SerializationEntry entry, IFormatterConverter converter, string name, ref TimeSpan? value)
        {
            if (entry.Name.Equals(name, StringComparison.Ordinal))
            {
                // A direct cast without the converter. A stored null gives null, a boxed TimeSpan
                // unboxes, and any other type throws InvalidCastException out of this method.
                value = (TimeSpan?)entry.Value;
                return true;
            }
            return false;
        }
        #endregion
        
        /// <summary>
        /// A linear scan over all entries with an ordinal, case-sensitive comparison. The type
        /// argument is not consulted, so a member counts as present whatever its stored type.
        /// Example: with entries "Width" and "Height", the name "width" returns false. Each Try*
        /// call rescans, so reading n members this way costs on the order of n² comparisons.
        /// </summary>
        private static bool ValueExists(SerializationInfo info, string name, Type? type)                  // See http://stackoverflow.com/questions/18150206/how-to-tell-serializationinfo-contains-a-name
        {
            var iterator = info.GetEnumerator();
            while (iterator.MoveNext())
            {
                if (iterator.Name.Equals(name , StringComparison.Ordinal))
                {
                    // SerializationInfo.AddValue rejects duplicate names, so the first match is
                    // the only one.
                    return true;
                }
            }
            return false;
        }
    }
}
