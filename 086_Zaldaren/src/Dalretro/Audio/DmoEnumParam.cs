/*
 * Wraps a DMO parameter that selects one of a list of named items, with Value as an index into
 * Items. Parameters with Jump caps store the index as an int. All others store a float from 0 to
 * 1, which is scaled by the item count minus one.
 */
namespace Dalretro.Audio
{
    public class DmoEnumParam : DmoParam
    {
        private int _defaultValue;

        private int _value;
        
        private string[] _items;

        private WinApi.IMediaParams _param;
        private int _paramNum;
        private WinApi.ParamInfo _pInfo;

        /// <summary>
        /// GetValue reports whether the default item is selected. SetValue(bool) ignores its
        /// argument and restores the default.
        /// </summary>
        protected override bool GetValue()
        {
            return DefaultValue == Value;
        }

        protected override void SetValue(bool value)
        {
            Value = DefaultValue;
        }

        public int DefaultValue
        {
            get
            {
                return _defaultValue;
            }
        }

        public int Value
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
                    // Overload resolution picks the private SetValue(int) here, which writes to
                    // the DMO, rather than the protected SetValue(bool).
                    SetValue(_value);
                }
            }
        }

        public string[] Items
        {
            get
            {
                return _items;
            }
        }
        internal DmoEnumParam(string name, string[] sEnum, WinApi.IMediaParams param, int paramNum, WinApi.ParamInfo pInfo)
            : base(name, pInfo.szUnitText)
        {
            _param = param;
            _paramNum = paramNum;
            _pInfo = pInfo;
            _items = sEnum;

            WinApi.MPData data;
            param.GetParam(_paramNum, out data);

            if (_pInfo.mopCaps == WinApi.MPCaps.Jump)
            {
                _value = data.vInt;
                _defaultValue = _pInfo.mpdNeutralValue.vInt;
            }
            else
            {
                // Scales the float to an index and truncates it; with 3 items, 0.5 gives (3 - 1) *
                // 0.5 = 1.
                _value = (int)((_items.Length -1) * data.vFloat);
                _defaultValue = (int)((_items.Length - 1) * _pInfo.mpdNeutralValue.vFloat);
            }
        }
        private void SetValue(int _value)
        {
            WinApi.MPData data = new WinApi.MPData();

            if (_pInfo.mopCaps == WinApi.MPCaps.Jump)
            {
                data.vInt = _value;
            }
            else
            {
                if (_value == 0)
                {
                    data.vFloat = 0;
                }
                else
                {
                    // Inverse of the constructor's scaling: index 2 of 3 items becomes 2 / 2 =
                    // 1.0.
                    data.vFloat = ((float)_value / (Items.Length - 1));
                }
            }
            _param.SetParam(_paramNum, data);
        }
    }
}
