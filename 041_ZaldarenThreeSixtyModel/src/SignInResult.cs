using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using MessagePack;
using MessagePack.Resolvers;

namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// Represents the result of signing into 360.
    /// </summary>
    [Serializable]
    public sealed class SignInResult : ISerializable
    {
        /// <summary>
        /// The key used to serialize and deserialize the name value.
        /// </summary>
        private const string NameSerializationKey = "5EF6B51D008D44F9814F758FEBD6C74E";

        /// <summary>
        /// The key used to serialize and deserialize the isSignedIn value.
        /// </summary>
        private const string IsSignedInSerializationKey = "C1E4F7FEC6A8487FA5F59E54B8ABBA8D";

        /// <summary>
        /// Signed out.
        /// </summary>
        private static SignInResult signedOut;

        /// <summary>
        /// Signed out due to our session being closed when the user opened the provider app.
        /// </summary>
        private static SignInResult signedOutSessionClosed;

        /// <summary>
        /// No connection to server.
        /// </summary>
        private static SignInResult signedOutNoConnection;

        /// <summary>
        /// Signed out due to a proxy that requires authentication.
        /// </summary>
        private static SignInResult signedOutProxyAuthenticationRequired;

        /// <summary>
        /// Signed out due to invalid credentials.
        /// </summary>
        private static SignInResult signedOutInvalidCredentials;

        /// <summary>
        /// Signed out as the account is not authorized - like when they have no licences.
        /// </summary>
        private static SignInResult signedOutUnauthorized;

        /// <summary>
        /// Invalid subscription.
        /// </summary>
        private static SignInResult signedOutInvalidSubscription;

        /// <summary>
        /// Signed out because the client clock is too far out of sync.
        /// </summary>
        private static SignInResult signedOutInvalidClock;

        /// <summary>
        /// Signed out because off line use is not allowed.
        /// </summary>
        private static SignInResult signedOutOfflineUseNotAllowed;

        /// <summary>
        /// Signed out because the subscription has been cancelled.
        /// </summary>
        private static SignInResult signedOutSubscriptionCanceled;

        /// <summary>
        /// Signed out because the trial has expired.
        /// </summary>
        private static SignInResult signedOutTrialExpired;

        /// <summary>
        /// Signed out because the account has been locked.
        /// </summary>
        private static SignInResult signedOutAccountLocked;

        /// <summary>
        /// Signed out because they are being rate limited - triggered by too many failed signin attempts for example.
        /// </summary>
        private static SignInResult signedOutRateLimited;

        /// <summary>
        /// Signed out because of an error.
        /// </summary>
        private static SignInResult signedOutError;

        /// <summary>
        /// Signed in.
        /// </summary>
        private static SignInResult signedIn;

        /// <summary>
        /// The collection of all the sign in results.
        /// </summary>
        private static IEnumerable<SignInResult> all;

        /// <summary>
        /// Indicates whether or not this sign in result represents a successful or unsuccessful sign in.
        /// </summary>
        private readonly bool isSignedIn;

        /// <summary>
        /// The name of this operator result.
        /// </summary>
        private readonly string name;

        /// <summary>
        /// Gets a SignInResult indicating signed out.
        /// </summary>
        public static SignInResult SignedOut => signedOut ??= new SignInResult(false);

        /// <summary>
        /// Gets a SignInResult indicating the user has been automatically signed out because their session was closed.
        /// </summary>
        public static SignInResult SignedOutSessionClosed =>
            signedOutSessionClosed ??= new SignInResult(false);

        /// <summary>
        /// Gets a sign in result representing a network connectivity error.
        /// </summary>
        public static SignInResult SignedOutNoConnection => signedOutNoConnection ??= new SignInResult(false);

        /// <summary>
        /// Gets a sign in result representing an error caused by a proxy that requires authentication.
        /// </summary>
        public static SignInResult SignedOutProxyAuthenticationRequired =>
            signedOutProxyAuthenticationRequired ??= new SignInResult(false);

        /// <summary>
        /// Gets a SignInResult indicating the user's sign-in failed due to invalid credentials.
        /// </summary>
        public static SignInResult SignedOutInvalidCredentials =>
            signedOutInvalidCredentials ??= new SignInResult(false);

        /// <summary>
        /// Gets a SignInResult indicating the user is not authorized and should be signed out - occurs when someone has no licences to sign in.
        /// </summary>
        public static SignInResult SignedOutUnauthorized => signedOutUnauthorized ??= new SignInResult(false);

        /// <summary>
        /// Gets the SignInResult for an invalid subscription.
        /// </summary>
        public static SignInResult SignedOutInvalidSubscription =>
            signedOutInvalidSubscription ??= new SignInResult(false);

        /// <summary>
        /// Gets the SignInResult for an invalid clock.
        /// </summary>
        public static SignInResult SignedOutInvalidClock => signedOutInvalidClock ??= new SignInResult(false);

        /// <summary>
        /// Gets the SignInResult for off line use not being allowed.
        /// </summary>
        public static SignInResult SignedOutOfflineUseNotAllowed =>
            signedOutOfflineUseNotAllowed ??= new SignInResult(false);

        /// <summary>
        /// Gets the SignInResult for a cancelled subscription.
        /// </summary>
        public static SignInResult SignedOutSubscriptionCanceled =>
            signedOutSubscriptionCanceled ??= new SignInResult(false);

        /// <summary>
        /// Gets the SignInResult for an expired trial.
        /// </summary>
        public static SignInResult SignedOutTrialExpired => signedOutTrialExpired ??= new SignInResult(false);

        /// <summary>
        /// Gets the SignInResult for a locked account.
        /// </summary>
        public static SignInResult SignedOutAccountLocked => signedOutAccountLocked ??= new SignInResult(false);

        /// <summary>
        /// Gets the SignInResult for being rate limited.
        /// </summary>
        public static SignInResult SignedOutRateLimited => signedOutRateLimited ??= new SignInResult(false);

        /// <summary>
        /// Gets a SignInResult indicating the user has been automatically signed out because of an internal server error.
        /// </summary>
        public static SignInResult SignedOutError => signedOutError ??= new SignInResult(false);

        /// <summary>
        /// Gets a SignInResult indicating the user was signed in successfully.
        /// </summary>
        public static SignInResult SignedIn => signedIn ??= new SignInResult(true);

        /// <summary>
        /// Gets all the sign in results.
        /// </summary>
        public static IEnumerable<SignInResult> All =>
            all ?? (all = typeof(SignInResult).GetProperties()
                       .Where(propertyInfo => propertyInfo.PropertyType == typeof(SignInResult))
                       .Select(propertyInfo => propertyInfo.GetValue(null))
                       .Cast<SignInResult>());

        /// <summary>
        /// Gets a value indicating whether or not this <see cref = "SignInResult"/> represents a successful or unsuccessful sign in attempt.
        /// </summary>
        public bool IsSignedIn => this.isSignedIn;

        /// <summary>
        /// Tests two <see cref = "SignInResult"/> instances for equality using the == operator.
        /// </summary>
        /// <param name = "first">The first sign in result to test.</param>
        /// <param name = "second">The second sign in result to test.</param>
        /// <returns>True if the two operators are equal; otherwise false.</returns>
        public static bool operator ==(SignInResult first, SignInResult second)
        {
            // object.Equals returns true when both are null, false when only one is, and otherwise
            // calls the overridden Equals, so results compare by name and not by reference.
            return object.Equals(first, second);
        }

        /// <summary>
        /// Tests two <see cref = "SignInResult"/> instances for inequality using the != operator.
        /// </summary>
        /// <param name = "first">The first sign in result to test.</param>
        /// <param name = "second">The second sign in result to test.</param>
        /// <returns>True if the two operators are not equal; otherwise false.</returns>
        public static bool operator !=(SignInResult first, SignInResult second)
        {
            // Defined through == so that the null handling and the name comparison stay in one
            // place.
            return !(first == second);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SignInResult"/> class.
        /// </summary>
        /// <param name="isSignedIn">Indicates whether or not the <see cref="SignInResult"/> was sign in successfully or not.</param>
        /// <param name="name">The value of this result (defaults to the decorated name propert).</param>
        private SignInResult(bool isSignedIn, [CallerMemberName] string name = null)
        {
            // The name comes from CallerMemberName, so each static property passes its own name,
            // for example "SignedOutNoConnection"; a null only reaches here when a caller passes
            // one explicitly, such as a deserialized tuple with no name.
            if (name == null)
            {
                throw new ArgumentException("name must be set to a value");
            }

            // The name is the identity of the result: equality, hashing, ToString and
            // serialization all use it, so renaming a static property changes the value that is
            // stored and compared.
            this.isSignedIn = isSignedIn;
            this.name = name;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SignInResult"/> class.
        /// </summary>
        /// <param name="info">The object to populate with data.</param>
        /// <param name="context">The destination for this serialization.</param>
        private SignInResult(SerializationInfo info, StreamingContext context)
        {
            // Both values are read with the same keys GetObjectData writes; changing either key
            // constant stops older serialized data from being read.
            this.name = (string)info.GetValue(SignInResult.NameSerializationKey, typeof(string));
            // This path skips the null-name check in the other constructor, so a stream without a
            // name yields a result whose GetHashCode would throw.
            this.isSignedIn = (bool)info.GetValue(SignInResult.IsSignedInSerializationKey, typeof(bool));
        }

        /// <summary>
        /// Populates the supplied <see cref="SerializationInfo"/> with the data to serialize.
        /// </summary>
        /// <param name="info">The object to populate with data.</param>
        /// <param name="context">The destination for this serialization.</param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Only the name and the flag are written; the receiver rebuilds a new instance, which
            // is equal to the static one by name but is not the same reference.
            info.AddValue(SignInResult.NameSerializationKey, this.name);
            info.AddValue(SignInResult.IsSignedInSerializationKey, this.isSignedIn);
        }

        /// <summary>
        /// Determines whether the specified <see cref="object"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">The object to test.</param>
        /// <returns>True if the specified <see cref="object"/> is equal to this instance content; otherwise false.</returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // This is a shortcut for the shared static instances, which are the usual operands.
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // An exact type match is required, so a subclass or another type with the same name is
            // never equal.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            // The cast picks the private Equals(SignInResult) overload, so this is not a recursive
            // call.
            return Equals((SignInResult)obj);
        }

        /// <summary>
        /// Returns the string representation of the current <see cref="SignInResult" />.
        /// </summary>
        /// <returns>The string representation of the current SignInResult.</returns>
        public override string ToString()
        {
            return name;
        }

        /// <summary>
        /// Gets the hash code for this instance.
        /// </summary>
        /// <returns>The hash code for this instance.</returns>
        public override int GetHashCode()
        {
            // This hashes the same field that Equals compares, which keeps the hash code
            // consistent with equality; it throws if the name is null.
            return name.GetHashCode();
        }

        /// <summary>
        /// Determines whether the specified <see cref="SignInResult"/> is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="SignInResult"/> to test.</param>
        /// <returns>True if the specified <see cref="SignInResult"/> is equal to this instance content; otherwise false.</returns>
        private bool Equals(SignInResult other)
        {
            // Ordinal comparison means case matters: "SignedIn" and "signedin" are different
            // results.
            return string.Equals(name, other.name, StringComparison.Ordinal);
        }
        
        /// <summary>
        /// Serializes the object with the given serializer.
        /// </summary>
        /// <param name="writer">The writer to serialize to.</param>
        /// <param name="options">The options that may or may not be used by the serializer.</param>
        /// <seealso cref="MessagePackSerializer"/>
        public void Serialize(ref MessagePackWriter writer, MessagePackSerializerOptions options)
        {
            // The value is written as a two-element tuple of name and then flag; Deserialize must
            // read the same tuple shape in the same order.
            StandardResolver.Instance.GetFormatter<(string Name, bool IsSignedIn)>().Serialize(
                ref writer, ValueTuple.Create(name, isSignedIn), options);
        }
        
        /// <summary>
        /// Deserializes the object with the given deserializer.
        /// </summary>
        /// <param name="reader">The byte array to deserialize from.</param>
        /// <param name="options">The options that may or may not be used by the serializer.</param>
        /// <returns>The deserialzed object.</returns>
        /// <seealso cref="MessagePackSerializer"/>
        public static SignInResult Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            // The tuple formatter comes from StandardResolver instead of the options' resolver, so
            // any custom resolver in the options is not used for these fields.
            var result = StandardResolver.Instance.GetFormatter<(string Name, bool IsSignedIn)>()
                .Deserialize(ref reader, options);
            
            // This goes through the validating constructor, so a stream whose name is null throws
            // ArgumentException.
            return new SignInResult(result.IsSignedIn, result.Name);
        }
    }
}
