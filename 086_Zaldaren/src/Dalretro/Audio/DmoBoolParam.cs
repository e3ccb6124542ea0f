/*
 * Wraps a boolean DMO parameter that is read and written through IMediaParams. The constructor
 * reads the current and neutral values, and each change of Value is pushed back with SetParam.
 * Parameters whose caps equal Jump hold a bool; all others hold a float in which 0 means false and
 * any other value means true.
 */
namespace Dalretro.Audio
{
    public class DmoBoolParam : DmoParam
    {
        private bool _defaultValue;

        private bool _value;

        private WinApi.IMediaParams _param;
        private int _paramNum;
        private WinApi.ParamInfo _pInfo;

        /// <summary>
        /// Reports whether the parameter is currently at its default.
        /// </summary>
        protected override bool GetValue()
        {
            return DefaultValue == Value;
        }

        /// <summary>
        /// Ignores its argument and resets Value to the default.
        /// </summary>
        protected override void SetValue(bool value)
        {
            Value = DefaultValue;
        }

        public bool DefaultValue
        {
            get
            {
                return _defaultValue;
            }
        }

        public bool Value
        {
            get
            {
                return _value;
            }

            set
            {
                // Only an actual change of value reaches the DMO.
                if (_value != value)
                {
                    _value = value;
                    SetBoolParam(_value);
                }
            }
        }

        internal DmoBoolParam(string name, WinApi.IMediaParams param, int paramNum, WinApi.ParamInfo pInfo)
            : base(name, pInfo.szUnitText)
        {
            _param = param;
            _paramNum = paramNum;
            _pInfo = pInfo;

            WinApi.MPData data;
            param.GetParam(_paramNum, out data);

            if (_pInfo.mopCaps == WinApi.MPCaps.Jump)
            {
                _value = data.vBool;
                _defaultValue = _pInfo.mpdNeutralValue.vBool;
            }
            else
            {
                _value = (data.vFloat == 0) ? false : true;
                _defaultValue = (_pInfo.mpdNeutralValue.vFloat == 0) ? false : true;
            }
        }

        private void SetBoolParam(bool _value)
        {
            WinApi.MPData data = new WinApi.MPData();

            if (_pInfo.mopCaps == WinApi.MPCaps.Jump)
            {
                data.vBool = _value;
            }
            else
            {
                // Non-Jump parameters receive 1 or 0 as a float, matching how the constructor
                // reads them.
                data.vFloat = _value ? 1f : 0f;
            }
            _param.SetParam(_paramNum, data);
        }
    }
}
