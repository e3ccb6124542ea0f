/*
 * An Exception subclass that only passes a message to the base constructor.
 */
using System;

namespace Zaldaren.Common.Video.Encoding {
  public class EncodingPackageException : Exception {
    public EncodingPackageException(string message)
      : base(message) {
    }
  }
}
