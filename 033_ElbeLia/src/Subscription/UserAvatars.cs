/*
 * Serializable holder for a user's medium-size avatar address.
 */
using System;

namespace ElbeLia.Subscription
{
	[Serializable]
	public class UserAvatars
	{
		public Uri Medium
		{ get; set; }
	}
}
