#region namespace
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.SlideMap;
#endregion namespace

namespace Zaldaren.Bridgewater.Player.Actions
{
	/// <summary>
	/// Summary description for bwAction.
	/// </summary>
	public abstract class bwAction : bwInfiniteLifetimeMarshalByRefObject
	{
		protected bwAction()
		{
			Order = 0;
			UserDefined = false;
		}

		/// <summary>
		/// Base equality is by runtime type alone, so two plain actions of one type count as
		/// duplicates in Flatten; obj must not be null.
		/// </summary>
		public override bool Equals(object obj)
		{
			// It's just this class if it doesn't match another derived action
			return (this.GetType() == obj.GetType());
		}

	    public override int GetHashCode()
	    {
	        return base.GetHashCode();
	    }

	    /// <summary>  This method will return a bool indicating whether or not to serialize the <see cref="Order"/> property. </summary>
	    public bool ShouldSerializeOrder()
	    {
            return false;
	    }

		public int Order { get; set; }

        /// <summary>  This method will return a bool indicating whether or not to serialize the <see cref="UserDefined"/> property. </summary>
        public bool ShouldSerializeUserDefined()
        {
            return false;
        }

		public bool UserDefined { get; set; }

		/// <summary>
		/// These hooks do nothing by default; subclasses with nested lists or merge data override
		/// them.
		/// </summary>
		public virtual void Flatten()
		{
		}

		public virtual void Merge(bwAction action)
		{
		}

		public virtual void AddSlideMapLink(bwSlideMapRef slideRef, string absolutePath)
		{
		}
	}
}
