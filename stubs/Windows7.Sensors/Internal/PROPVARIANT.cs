// Stand-in for Windows7.Sensors.Internal.PROPVARIANT (not served): a variant type tag and an 8-byte
// value, laid out like the native PROPVARIANT so it can be copied through unmanaged memory.
using System;
using System.Runtime.InteropServices;

namespace Windows7.Sensors.Internal
{
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct PROPVARIANT
    {
        private ushort _vt;
        private byte _reserved1;
        private byte _reserved2;
        private uint _reserved3;
        private long _data;

        public VarEnum VarType
        {
            get { return (VarEnum)_vt; }
        }

        public object Value
        {
            get
            {
                switch (VarType)
                {
                    case VarEnum.VT_I4:
                        return (int)_data;
                    case VarEnum.VT_UI2:
                        return (ushort)_data;
                    case VarEnum.VT_UI4:
                        return (uint)_data;
                    case VarEnum.VT_R4:
                        return BitConverter.ToSingle(BitConverter.GetBytes(_data), 0);
                    case VarEnum.VT_R8:
                        return BitConverter.Int64BitsToDouble(_data);
                    case VarEnum.VT_BOOL:
                        return (short)_data != 0;
                    case VarEnum.VT_LPWSTR:
                        return Marshal.PtrToStringUni(new IntPtr(_data));
                    default:
                        return null;
                }
            }
        }

        public void SetValue(int value)
        {
            Clear();
            _vt = (ushort)VarEnum.VT_I4;
            _data = value;
        }

        public void SetValue(uint value)
        {
            Clear();
            _vt = (ushort)VarEnum.VT_UI4;
            _data = value;
        }

        public void SetValue(float value)
        {
            Clear();
            _vt = (ushort)VarEnum.VT_R4;
            _data = BitConverter.ToInt32(BitConverter.GetBytes(value), 0);
        }

        public void SetValue(double value)
        {
            Clear();
            _vt = (ushort)VarEnum.VT_R8;
            _data = BitConverter.DoubleToInt64Bits(value);
        }

        public void SetValue(string value)
        {
            Clear();
            _vt = (ushort)VarEnum.VT_LPWSTR;
            _data = Marshal.StringToCoTaskMemUni(value).ToInt64();
        }

        public void SetType(VarEnum varType)
        {
            Clear();
            _vt = (ushort)varType;
        }

        public void Clear()
        {
            if (VarType == VarEnum.VT_LPWSTR && _data != 0)
            {
                Marshal.FreeCoTaskMem(new IntPtr(_data));
            }

            _vt = (ushort)VarEnum.VT_EMPTY;
            _data = 0;
        }
    }
}
