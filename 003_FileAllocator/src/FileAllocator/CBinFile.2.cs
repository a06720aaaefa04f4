using System;
using MuxCommon;

namespace FileAllocator
{
    public partial class CBinFile : CMuxBase
    {
        //================================================================================
        //■        機能 : Read16
        //■       引数 : ref UInt16 val : read value (big endian)
        //■     戻り値 : bool
        //================================================================================
        public virtual bool Read16(ref UInt16 val)
        {
            return this.ReportNotImplemented("CBinFile", "Read16");
        }

        //================================================================================
        //■        機能 : Read32
        //■       引数 : ref uint val : read value (big endian)
        //■     戻り値 : bool
        //================================================================================
        public virtual bool Read32(ref uint val)
        {
            return this.ReportNotImplemented("CBinFile", "Read32");
        }
    }
}
