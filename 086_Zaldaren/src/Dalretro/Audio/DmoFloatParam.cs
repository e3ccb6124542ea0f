/*
 * Wraps a float DMO parameter with its range, neutral value and current value. Each change of
 * Value is written back through IMediaParams.SetParam, but only once construction has finished.
 */
namespace Dalretro.Audio
{
    public class DmoFloatParam : DmoParam
    {
        private float _minimum;
        private float _maximum;
        private float _defaultValue;

        private float _value;

        private WinApi.IMediaParams _param;
        private int _paramNum;
        private WinApi.ParamInfo _pInfo;
        private bool _initialzed= false;

        /// <summary>
        /// GetValue reports whether Value is at the default. SetValue(bool) ignores its argument
        /// and restores the default.
        /// </summary>
        protected override bool GetValue()
        {
            return DefaultValue == Value;
        }

        protected override void SetValue(bool value)
        {
            Value = DefaultValue;
        }
        public float Minimum
        {
            get
            {
                return _minimum;
            }
        }

        public float Maximum
        {
            get
            {
                return _maximum;
            }
        }

        public float DefaultValue
        {
            get
            {
                return _defaultValue;
            }
        }

        public float Value
        {
            get
            {
                return _value;
            }

            set
            {
                if (_value != value)
                {
                    _value = value;
                    // Overload resolution picks the private SetValue(float) here. Values outside
                    // Minimum to Maximum are passed on unchanged.
                    SetValue(_value);
                }
            }
        }
        internal DmoFloatParam(string name, WinApi.IMediaParams param, int paramNum, WinApi.ParamInfo pInfo)
            : base(name, pInfo.szUnitText)
        {
            _param = param;
            _paramNum = paramNum;
            _pInfo = pInfo;

            WinApi.MPData data;
            param.GetParam(_paramNum, out data);
            
            // These fields are filled unless the parameter is both SimpleInt and Jump. In that
            // case the minimum, maximum, value and default all stay 0.
            if ((_pInfo.mpType != WinApi.MPType.SimpleInt) ||
                (_pInfo.mopCaps != WinApi.MPCaps.Jump))
            {
                _minimum = _pInfo.mpdMinValue.vFloat;
                _maximum = _pInfo.mpdMaxValue.vFloat;
                _value = data.vFloat;
                _defaultValue = _pInfo.mpdNeutralValue.vFloat;
            }
            // Set last, so SetValue writes nothing to the DMO before construction completes.
            _initialzed = true;
        }

        private void SetValue(float value)
        {
            if (_initialzed)
            {
                WinApi.MPData data = new WinApi.MPData();
                // Sends the _value field, which the setter has already assigned.
                data.vFloat = _value;

                if (_pInfo.mopCaps != WinApi.MPCaps.Jump)
                {
                    data.vFloat = _value;
                }

                _param.SetParam(_paramNum, data);
            }
        }
    }
}
