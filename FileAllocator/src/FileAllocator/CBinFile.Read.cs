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
            byte[] b = ReadBytes(2);
            if (!IsReadFull(b, 2))
            {
                return false;
            }
            val = (UInt16)(b[0] << 8 | b[1]);
            return true;
        }

        //================================================================================
        //■        機能 : Read32
        //■       引数 : ref uint val : read value (big endian)
        //■     戻り値 : bool
        //================================================================================
        public virtual bool Read32(ref uint val)
        {
            byte[] b = ReadBytes(4);
            if (!IsReadFull(b, 4))
            {
                return false;
            }
            val = (uint)(b[0] << 24 | b[1] << 16 | b[2] << 8 | b[3]);
            return true;
        }

        // true when size bytes were read; a short read at the end of the file is an error as in ReadBytes
        private bool IsReadFull(byte[] b, int size)
        {
            if (b == null)
            {
                return false;
            }
            if (b.Length < size)
            {
                m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_EXCEPTION, this, "Unexpected end of file.");
                SetErrorInfo(MuxStatusCode.RC_ERROR_IO, m_pError.GetErrorList(), -1, m_path);
                return false;
            }
            return true;
        }
    }
}
