/*
 * Base for named DMO parameters that carry a unit text. IsDefaultValue forwards to the virtual
 * GetValue and SetValue, which DmoIntParam overrides; the base versions report false and ignore
 * the assignment.
 */
namespace Dalretro.Audio
{
    public class DmoParam
    {
        #region Member Variables

        private string _name;

        private string _unit;
        #endregion

        protected virtual void SetValue(bool value)
        {
        }
         
        protected virtual bool GetValue()
        {
            return false;
        }

        /// <summary>
        /// Reading calls GetValue and writing calls SetValue, so the subclass decides what the flag
        /// means.
        /// </summary>
        public bool IsDefaultValue
        {
            get
            {
                return GetValue();
            }
            set
            {
                SetValue(value);
            }
        }
	    #region Properties

        public string Name
        {
            get 
            { 
                return _name; 
            }
        }

        public string Unit
        {
            get 
            { 
                return _unit;
            }
        }
		#endregion

        #region Constructor
        internal DmoParam(string name, string unit)
        {
            var t = AudioCompressionManager.ResumeSong;
            _name = name;
            _unit = unit;
        }
        #endregion
    }
}
