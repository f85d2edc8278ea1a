using System;
using System.Runtime.InteropServices;

namespace PELRIMEX.Audio.Interfaces
{
    /// <summary>
    /// The native PROPVARIANT: the type tag at 0 and the value at 8. Its size follows from the
    /// largest member (16 bytes on 32-bit, 24 on 64-bit), as the native one does.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct PropVariant
    {
        // Only the native side writes these fields (IPropertyStore.GetValue).
#pragma warning disable CS0649
        [FieldOffset(0)] private ushort vt;
        [FieldOffset(8)] private sbyte cVal;
        [FieldOffset(8)] private byte bVal;
        [FieldOffset(8)] private short iVal;
        [FieldOffset(8)] private ushort uiVal;
        [FieldOffset(8)] private int lVal;
        [FieldOffset(8)] private uint ulVal;
        [FieldOffset(8)] private long hVal;
        [FieldOffset(8)] private ulong uhVal;
        [FieldOffset(8)] private float fltVal;
        [FieldOffset(8)] private double dblVal;
        [FieldOffset(8)] private IntPtr pointer;
        [FieldOffset(8)] private Blob blobVal;
#pragma warning restore CS0649

        /// <summary>
        /// The held value as a managed object: null for VT_EMPTY, a string for VT_LPWSTR, a copy
        /// of the bytes for VT_BLOB. Other types throw NotSupportedException.
        /// </summary>
        public object Value
        {
            get
            {
                switch ((VarEnum)vt)
                {
                    case VarEnum.VT_EMPTY: return null;
                    case VarEnum.VT_I1: return cVal;
                    case VarEnum.VT_UI1: return bVal;
                    case VarEnum.VT_I2: return iVal;
                    case VarEnum.VT_UI2: return uiVal;
                    case VarEnum.VT_I4: return lVal;
                    case VarEnum.VT_UI4: return ulVal;
                    case VarEnum.VT_I8: return hVal;
                    case VarEnum.VT_UI8: return uhVal;
                    case VarEnum.VT_R4: return fltVal;
                    case VarEnum.VT_R8: return dblVal;
                    // VARIANT_BOOL: 0 is false, -1 is true.
                    case VarEnum.VT_BOOL: return iVal != 0;
                    case VarEnum.VT_LPWSTR: return Marshal.PtrToStringUni(pointer);
                    case VarEnum.VT_BLOB:
                        byte[] bytes = new byte[blobVal.Length];
                        Marshal.Copy(blobVal.Data, bytes, 0, bytes.Length);
                        return bytes;
                    default: throw new NotSupportedException("PROPVARIANT type " + (VarEnum)vt + " is not read.");
                }
            }
        }
    }
}
