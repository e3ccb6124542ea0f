/*
 * Wraps a 32-bit status code whose sign bit marks failure, so Failed is true for values like
 * 0x800704C7, and ThrowIfFailed passes the code to the marshaller.
 */
using System;
using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices;

public readonly record struct HResult : IEquatable<HResult> {
	public static HResult Ok => new(unchecked((int)0x00000000));
	public static HResult False => new(unchecked((int)0x00000001));

	public static HResult ErrorCancelled => new(unchecked((int)0x800704C7));

	readonly int value;

	HResult(int value) {
		this.value = value;
	}

	public bool Succeeded() {
		return value >= 0;
	}

	public bool Failed() {
		return !Succeeded();
	}

	public void ThrowIfFailed() {
		Marshal.ThrowExceptionForHR(value);
	}

	public override string ToString() {
		// The uint cast prints negative codes as eight-digit unsigned hex instead of with a minus
		// sign.
		return $"0x{(uint) value:X8}";
	}

	public static implicit operator int (HResult hr) {
		return hr.value;
	}

	public static explicit operator HResult (int value) {
		return new HResult(value);
	}
}
