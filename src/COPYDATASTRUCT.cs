/*
 * Sequential layout of the WM_COPYDATA payload for marshaling; lpData is passed as a
 * null-terminated ANSI string pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace MiroLin
{
    /// <summary>
    /// WM_COPYDATA消息携带的数据
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct COPYDATASTRUCT
    {
        public IntPtr dwData;
        public int cbData;
        [MarshalAs(UnmanagedType.LPStr)]
        public string lpData;
    }
}
