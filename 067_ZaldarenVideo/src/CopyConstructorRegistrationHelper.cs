/*
 * Constructing an instance registers a delegate with ObjectCloner for three types, each casting
 * the source object to its type and calling that type's copy constructor with the given copy
 * options.
 */
using System;
using System.Text;

namespace Zaldaren.Video
{
	/// <summary>
	/// Registers the copy constructor of each encoding type with ObjectCloner.
	/// </summary>
	[CopyConstructorRegistration(RegistrationMethodName = "RegisterCopyConstructors")]
	public sealed class CopyConstructorRegistrationHelper {

		/// <summary>
		/// Registration happens in the constructor, so each new instance repeats all three
		/// registrations.
		/// </summary>
		public CopyConstructorRegistrationHelper() {
			RegisterCopyConstructors();
		}

		/// <summary>
		/// This method's name matches the RegistrationMethodName string in the class attribute, so
		/// a rename must change both.
		/// </summary>
		void RegisterCopyConstructors() {
			// Register each copy constructor
			Zaldaren.Runtime.Serialization.ObjectCloner.RegisterConstructor(typeof(Zaldaren.Video.Design.EncodingPackage),
				new Func<object, CopyOptions, object>((other, copyOptions) => new Zaldaren.Video.Design.EncodingPackage((Zaldaren.Video.Design.EncodingPackage)other, copyOptions)));

			// The lambda's cast throws InvalidCastException if it is handed an object that is not
			// a VideoCroppingWindow.
			Zaldaren.Runtime.Serialization.ObjectCloner.RegisterConstructor(typeof(Zaldaren.Video.Encoding.VideoCroppingWindow),
				new Func<object, CopyOptions, object>((other, copyOptions) => new Zaldaren.Video.Encoding.VideoCroppingWindow((Zaldaren.Video.Encoding.VideoCroppingWindow)other, copyOptions)));

			Zaldaren.Runtime.Serialization.ObjectCloner.RegisterConstructor(typeof(Zaldaren.Video.Encoding.VideoTimeSlice),
				new Func<object, CopyOptions, object>((other, copyOptions) => new Zaldaren.Video.Encoding.VideoTimeSlice((Zaldaren.Video.Encoding.VideoTimeSlice)other, copyOptions)));
		}
	}
}
