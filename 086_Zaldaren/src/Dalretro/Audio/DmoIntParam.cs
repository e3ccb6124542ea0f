/*
 * Wraps one DMO parameter as an integer. The constructor reads its range, neutral value and
 * current value from the parameter info and IMediaParams. Value sends each change back through
 * SetParam. The inherited IsDefaultValue compares the current value with the neutral value, or
 * resets it to that value.
 */
namespace Dalretro.Audio
{
    public class DmoIntParam : DmoParam
    {
        #region Member Variables

        private int _minimum;

        private int _maximum;

        private int _defaultValue;

        private int _value;

        private WinApi.IMediaParams _param;

        private int _paramNum;

        private WinApi.ParamInfo _pInfo;

        /// <summary>
        /// Set at the end of the constructor; SetValue(int) sends nothing to the DMO until then.
        /// </summary>
        private bool _initialzed;

        #endregion

	    #region Methods

        protected override bool GetValue()
        {
            return this.DefaultValue == this.Value;
        }

        protected override void SetValue(bool value)
        {
            // Any assignment to IsDefaultValue ends up here and restores the neutral value, which
            // the Value setter then sends to the DMO.
            this.Value = this.DefaultValue;
        }

		#endregion

	    #region Properties

        public int Minimum
        {
            get { return _minimum; }
        }

        public int Maximum
        {
            get { return _maximum; }
        }

        public int DefaultValue
        {
            get { return _defaultValue; }
        }

        public int Value
        {
            get { return _value; }
            set
            {
                // Only a real change reaches the DMO; assigning the current value again makes no
                // SetParam call.
                if (_value != value)
                {
                    _value = value;
                    // Overload resolution picks the private SetValue(int), not the bool override.
                    this.SetValue(_value);
                }
            }
        }
        #endregion

        #region Constructor
        internal DmoIntParam(string name, WinApi.IMediaParams param, int paramNum, WinApi.ParamInfo pInfo)
            : base(name, pInfo.szUnitText)
        {
            _param = param;
            _paramNum = paramNum;
            _pInfo = pInfo;
            WinApi.MPData cValue;
            param.GetParam(_paramNum, out cValue);
            // The int fields of MPData are read only when the type is Int and the caps are exactly
            // Jump; any other combination reads the float fields.
            if (pInfo.mpType == WinApi.MPType.Int && pInfo.mopCaps == WinApi.MPCaps.Jump)
            {
                _minimum = _pInfo.mpdMinValue.vInt;
                _maximum = _pInfo.mpdMaxValue.vInt;
                _value = cValue.vInt;
                _defaultValue = _pInfo.mpdNeutralValue.vInt;
            }
            else
            {
                // The casts truncate toward zero, so a float bound of 0.75 becomes 0 and -2.5
                // becomes -2.
                _minimum = (int)_pInfo.mpdMinValue.vFloat;
                _maximum = (int)_pInfo.mpdMaxValue.vFloat;
                _value = (int)cValue.vFloat;
                _defaultValue = (int)_pInfo.mpdNeutralValue.vFloat;
            }
            _initialzed = true;
        }
        #endregion

        #region Methods
        private void SetValue(int value)
        {
            if (_initialzed)
            {
                WinApi.MPData cValue = new WinApi.MPData();
                if (_pInfo.mopCaps == WinApi.MPCaps.Jump)
                {
                    cValue.vInt = value;
                }
                _param.SetParam(_paramNum, cValue);
            }
        }
        #endregion
    }
}
