using System;
using System.Runtime.Remoting.Lifetime;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    /// <summary>
    /// Prevents remoting garbage collection from destroying <see cref="MarshalByRefObject" /> instances while they are being remoted.
    /// </summary>
    public sealed class Sponsor
    {
        /// <summary>
        /// A single ClientSponsor renews the leases of every object registered through this
        /// instance.
        /// </summary>
        private readonly ClientSponsor sponsor = new();

        /// <summary>Constructs <see cref="Sponsor" />.</summary>
        public Sponsor()
        {
        }

        /// <summary>Constructs <see cref="Sponsor" />.</summary>
        public Sponsor(MarshalByRefObject target)
        {
            Register(target);
        }

        /// <summary>Registers the specified <see cref="MarshalByRefObject" /> for sponsored lifetime services.</summary>
        /// <param name="obj">The <see cref="MarshalByRefObject" /> that the sponsorship is for.</param>
        public void Register(MarshalByRefObject obj)
        {
            // Only transparent proxies to remote objects are accepted. A local object throws
            // NotSupportedException.
            if (!System.Runtime.Remoting.RemotingServices.IsTransparentProxy(obj))
            {
                throw new NotSupportedException();
            }

            sponsor.Register(obj);
        }

        /// <summary>Unregisters the specified <see cref="MarshalByRefObject" /> from sponsored lifetime services.</summary>
        /// <param name="obj">The marshaled object that no longer needs sponsorship.</param>
        public void Unregister(MarshalByRefObject obj)
        {
            // Same rule as Register: local objects are rejected.
            if (!System.Runtime.Remoting.RemotingServices.IsTransparentProxy(obj))
            {
                throw new NotSupportedException();
            }

            sponsor.Unregister(obj);
        }
    }
}
