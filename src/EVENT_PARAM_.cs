/*
 * Byte count plus unmanaged pointer; the pointer's data is not owned here.
 */
using System;

namespace CalsaRix
{
    //Event param.
    public struct EVENT_PARAM_
    {
        public byte Length;                    //ＩＰアドレスのバイト数
        public IntPtr Pvdata;                   //IPアドレスへのポインタ
    }
}
