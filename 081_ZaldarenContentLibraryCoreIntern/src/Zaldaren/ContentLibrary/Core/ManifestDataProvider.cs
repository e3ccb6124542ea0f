/*
 * Keeps the metas of one persisted manifest in memory and tells listeners when they change.
 * Loading happens at Initialize and again after every Saved event from the persistence. Each
 * successful load replaces Metas through the overridable UpdateManifest, sets IsManifestAvailable
 * and then raises Updated.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.Core
{
	public class ManifestDataProvider< TManifest, TMeta > : IInitializable< ISignIn >, IManifestDataProvider< TMeta >
		where TManifest : IManifest< TMeta >
	{
		private readonly ITypePersistence< TManifest > manifestPersistence;

		public event EventHandler< EventArgs > Updated;

		public bool IsManifestAvailable { get; private set; }

		public IEnumerable< TMeta > Metas { get; protected set; }

		public ManifestDataProvider( ITypePersistence< TManifest > manifestPersistence )
		{
			this.manifestPersistence = manifestPersistence;
			// An empty list until the first successful load, so callers can enumerate Metas before
			// any manifest exists.
			Metas = new List< TMeta >();
			manifestPersistence.Saved += ( sender, args ) => { Update(); };
		}

		public void Initialize()
		{
			Update();
		}

		private void Update()
		{
			// With no stored manifest nothing changes, and Updated is not raised.
			if ( !manifestPersistence.Exists )
			{
				return;
			}

			try
			{
				UpdateManifest( manifestPersistence.Load() );
			}
			catch ( Exception exception )
			{
				// if an error occurs with the manifest, just exit without updating anything. This will just limit the product content we provide users
				// but it's better than throwing out a whole app. 
				if ( exception is SerializationException || exception is ArgumentException || exception is InvalidCastException )
				{
					return;
				}

				throw;
			}

			// Reached only after a load that did not throw; nothing in this class sets the flag
			// back to false.
			IsManifestAvailable = true;
			NotifyUpdated();
		}

		protected virtual void UpdateManifest( TManifest manifest )
		{
			Metas = manifest.Metas;
		}

		private void NotifyUpdated()
		{
			OnUpdated( EventArgs.Empty );
		}

		private void OnUpdated( EventArgs eventArgs )
		{
			Updated?.Invoke( this, eventArgs );
		}

		public void Initialize( ISignIn initializer )
		{
			Initialize();
		}
	}
}
