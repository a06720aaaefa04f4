using System;
using System.IO;
using DM_Hash;
using MuxCommon;

namespace FileAllocator
{
    public partial class CBinFile : CMuxBase
    {
        //
        // pointer to CErrorDetail
        //
        protected CErrorDetail m_pError;

        //
        // info
        //
        protected string m_path;            // path
        protected string m_digestPath;      // digest file path
        protected FileStream m_fs;          // stream
        protected BinaryReader m_br;        // reader
        protected BinaryWriter m_bw;        // writer
        protected CDM_Hash m_hash;          // HASH generator
        protected byte[] m_byDigest;        // digest info

        //
        // constructor
        //

        //================================================================================
        //■        機能 : CBinFile constructor
        //■       引数 : delegate pED : error handler
        //■             : delegate pWD : warning handler
        //■     戻り値 : none
        //================================================================================
        public CBinFile(ErrorDelegate pED, WarningDelegate pWD)
            : base(pED, pWD)
        {
            // init member(s)
            m_pError = null;
            m_path = null;
            m_digestPath = null;
            m_fs = null;
            m_br = null;
            m_bw = null;
            m_hash = null;
            m_byDigest = null;
        }

        //
        // manupilate file
        //

        //================================================================================
        //■        機能 : SetError
        //■       引数 : CErrorDetail pError : error list container
        //■     戻り値 : none
        //================================================================================
        public virtual void SetError(CErrorDetail pError)
        {
            m_pError = pError;
        }
        
        //================================================================================
        //■        機能 : SetPath
        //■       引数 : string path : path
        //■     戻り値 : none
        //================================================================================
        public virtual void SetPath(string path)
        {
            m_path = path;
        }

        //================================================================================
        //■        機能 : SetHashPath
        //■       引数 : string path : digest file path
        //■     戻り値 : none
        //================================================================================
        public virtual void SetHashPath(string path)
        {
            m_digestPath = path;
        }

        //================================================================================
        //■        機能 : OpenRead
        //■       引数 : none
        //■     戻り値 : bool
        //================================================================================
        public virtual bool OpenRead()
        {
            try
            {
                m_fs = new FileStream(m_path, FileMode.Open, FileAccess.Read);
                m_br = new BinaryReader(m_fs);
                return true;
            }
            catch (Exception e)
            {
                // set ERROR
                m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_EXCEPTION, this, e.Message);
                SetErrorInfo(MuxStatusCode.RC_ERROR_IO, m_pError.GetErrorList());
            }
            m_fs = null;
            m_br = null;
            return false;
        }

        //================================================================================
        //■        機能 : OpenWrite
        //■       引数 : FileMode mode : file open mode
        //■             : bool hash : generate digest flag
        //■     戻り値 : bool
        //================================================================================
        public virtual bool OpenWrite(FileMode mode, bool hash)
        {
            try
            {
                // delete when mode is OpenOrCreate and file exists
                if (mode == FileMode.OpenOrCreate && File.Exists(m_path))
                {
                    File.Delete(m_path);
                }

                // with HASH
                if (hash)
                {
                    // set Digest info
                    if (m_byDigest == null)
                    {
                        // The 20-byte digest buffer is kept across opens and is only created when
                        // still null.
                        m_byDigest = new byte[20];
                        m_byDigest.Initialize();
                    }

                    // create HASH generator
                    m_hash = new CDM_Hash();

                    // initialize HASH info
                    if (m_hash.init(1, m_digestPath, ref m_byDigest) != 0)
                    {
                        m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_EXCEPTION, this, m_hash.GetErrorString());
                        SetErrorInfo(MuxStatusCode.RC_ERROR_IO, m_pError.GetErrorList(), -1, m_digestPath);
                        return false;
                    }

                    // open file
                    if (m_hash.open(m_path, 1) != 0)
                    {
                        m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_EXCEPTION, this, m_hash.GetErrorString());
                        SetErrorInfo(MuxStatusCode.RC_ERROR_IO, m_pError.GetErrorList(), -1, m_path);
                        return false;
                    }
                }
                else
                {
                    // no Digest
                    m_hash = null;

                    // setup stream and writer
                    m_fs = new FileStream(m_path, mode, FileAccess.Write);
                    m_bw = new BinaryWriter(m_fs);
                }

                // success
                return true;
            }
            catch (Exception e)
            {
                // set ERROR
                m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_EXCEPTION, this, e.Message);
                SetErrorInfo(MuxStatusCode.RC_ERROR_IO, m_pError.GetErrorList(), -1, m_path);
            }
            m_fs = null;
            m_bw = null;

            return false;
        }

        //================================================================================
        //■        機能 : Close
        //■       引数 : none
        //■     戻り値 : void
        //================================================================================
        public virtual void Close()
        {
            if (m_br != null)
            {
                m_br.Close();
            }
            if (m_bw != null)
            {
                m_bw.Close();
            }
            if (m_fs != null)
            {
                m_fs.Close();
            }

            if (m_hash != null)
            {
                if (m_hash.close() != 0)
                {
                    throw (new IOException(m_hash.GetErrorString()));   // DM_Hash has no ErrorDelegate call
                }
            }

            m_br = null;
            m_bw = null;
            m_fs = null;
            m_hash = null;
        }

        //================================================================================
        //■        機能 : Write
        //■       引数 : string val : write value
        //■     戻り値 : bool
        //================================================================================
        public virtual bool Write(string val)
        {
            unsafe
            {
                if (m_hash != null)
                {
                    // in case of Digest
                    return WriteWithHash(val);
                }

                // no Digest
                try
                {
                    if (val == null)
                    {
                        return false;
                    }

                    if (val.Length == 0)
                    {
                        return true;
                    }

                    // The ANSI copy is written up to its terminating null, as a character may
                    // take more than one byte; the unmanaged copy is freed after it is written.
                    IntPtr strPtr = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(val);
                    sbyte* pStr = (sbyte*)(strPtr.ToPointer());
                    for (int i = 0; pStr[i] != 0; i++)
                    {
                        m_bw.Write(pStr[i]);
                    }
                    System.Runtime.InteropServices.Marshal.FreeHGlobal(strPtr);
                    return true;

                }
                catch (Exception e)
                {
                    // set ERROR
                    m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_EXCEPTION, this, e.Message);
                    SetErrorInfo(MuxStatusCode.RC_ERROR_IO, m_pError.GetErrorList(), -1, m_path);
                }
                return false;
            }
        }

        //================================================================================
        //■        機能 : Write
        //■       引数 : byte[] val : write value
        //■     戻り値 : bool
        //================================================================================
        public virtual bool Write(byte[] val)
        {
            if (m_hash != null)
            {
                // in case of Digest
                return WriteWithHash(val);
            }

            // no Digest
            try
            {
                m_bw.Write(val);
                return true;
            }
            catch (Exception e)
            {
                // set ERROR
                m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_EXCEPTION, this, e.Message);
                SetErrorInfo(MuxStatusCode.RC_ERROR_IO, m_pError.GetErrorList(), -1, m_path);
            }
            return false;
        }

        //================================================================================
        //■        機能 : Write
        //■       引数 : uint val : write value
        //■     戻り値 : bool
        //================================================================================
        public virtual bool Write(uint val)
        {
            if (m_hash != null)
            {
                // in case of Digest
                return WriteWithHash(val);
            }

            // no Digest
            try
            {
                uint temp = val;

                m_bw.Write((temp & 0xff0000 | temp >> 16) >> 8 | (temp & 0x00ff00 | temp << 16) << 8);
                return true;
            }
            catch (Exception e)
            {
                // set ERROR
                m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_EXCEPTION, this, e.Message);
                SetErrorInfo(MuxStatusCode.RC_ERROR_IO, m_pError.GetErrorList(), -1, m_path);
            }
            return false;
        }

        //================================================================================
        //■        機能 : Write
        //■       引数 : UInt16 val : write value
        //■     戻り値 : bool
        //================================================================================
        public virtual bool Write(UInt16 val)
        {
            if (m_hash != null)
            {
                // in case of Digest
                return WriteWithHash(val);
            }

            // no Digest
            try
            {
                UInt16 temp = val;

                // Swaps the two bytes so the value is stored big-endian, e.g. 0x1234 as 12 34.
                m_bw.Write((UInt16)((temp << 8) | (temp >> 8)));
                return true;
            }
            catch (Exception e)
            {
                // set ERROR
                m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_EXCEPTION, this, e.Message);
                SetErrorInfo(MuxStatusCode.RC_ERROR_IO, m_pError.GetErrorList(), -1, m_path);
            }
            return false;
        }

        //================================================================================
        //■        機能 : Write
        //■       引数 : byte val : write value
        //■     戻り値 : bool
        //================================================================================
        public virtual bool Write(byte val)
        {
            if (m_hash != null)
            {
                // in case of Digest
                return WriteWithHash(val);
            }

            // no Digest
            try
            {
                m_bw.Write(val);
                return true;
            }
            catch (Exception e)
            {
                // set ERROR
                m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_EXCEPTION, this, e.Message);
                SetErrorInfo(MuxStatusCode.RC_ERROR_IO, m_pError.GetErrorList(), -1, m_path);
            }
            return false;
        }

        //================================================================================
        //■        機能 : WriteWithHash
        //■       引数 : string val : write value
        //■     戻り値 : bool
        //================================================================================
        public virtual bool WriteWithHash(string val)
        {
            unsafe
            {
                // create temporary buffer and copy
                // convert string(UTF16) to ASCII
                if (val == null)
                {
                    return false;
                }
                if (val.Length == 0)
                {
                    return true;
                }

                byte[] temp = new byte[val.Length];
                temp.Initialize();
                CopyString(temp, 0, val, temp.Length);

                // write with hash
                return WriteWithHash(temp);
            }
        }

        //================================================================================
        //■        機能 : WriteWithHash
        //■       引数 : byte[] val : write value
        //■     戻り値 : bool
        //================================================================================
        public virtual bool WriteWithHash(byte[] val)
        {
            // calc HASH
            if (m_hash.write(ref val, (UInt32)val.Length) != 0)
            {
                // set ERROR
                m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_EXCEPTION, this, m_hash.GetErrorString());
                SetErrorInfo(MuxStatusCode.RC_ERROR_IO, m_pError.GetErrorList(), -1, m_path);
                return false;
            }
            return true;
        }

        //================================================================================
        //■        機能 : WriteWithHash
        //■       引数 : uint val : write value
        //■     戻り値 : bool
        //================================================================================
        public virtual bool WriteWithHash(uint val)
        {
            // calc HASH
            byte[] temp = new byte[4];
            temp.Initialize();
            Copy32(temp, 0, val);
            return WriteWithHash(temp);
        }

        //================================================================================
        //■        機能 : WriteWithHash
        //■       引数 : UInt16 val : write value
        //■     戻り値 : bool
        //================================================================================
        public virtual bool WriteWithHash(UInt16 val)
        {
            // calc HASH
            byte[] temp = new byte[2];
            temp.Initialize();
            Copy16(temp, 0, val);
            return WriteWithHash(temp);
        }

        //================================================================================
        //■        機能 : WriteWithHash
        //■       引数 : byte val : write value
        //■     戻り値 : bool
        //================================================================================
        public virtual bool WriteWithHash(byte val)
        {
            // calc HASH
            byte[] temp = new byte[1];
            temp.Initialize();
            temp[0] = val;
            return WriteWithHash(temp);
        }

        //================================================================================
        //■        機能 : ReadBytes
        //■       引数 : uint size : read size
        //■     戻り値 : byte[]
        //================================================================================
        public virtual byte[] ReadBytes(uint size)
        {
            try
            {
                return m_br.ReadBytes((int)size);
            }
            catch (Exception e)
            {
                // set ERROR
                m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_EXCEPTION, this, e.Message);
                SetErrorInfo(MuxStatusCode.RC_ERROR_IO, m_pError.GetErrorList(), -1, m_path);
            }
            return null;
        }

        //================================================================================
        //■        機能 : ReadString
        //■       引数 : uint size : read size
        //■     戻り値 : string
        //================================================================================
        public virtual string ReadString(uint size)
        {
            return null;
        }

        //================================================================================
        //■        機能 : Seek
        //■       引数 : long pos : seek position
        //■     戻り値 : bool
        //================================================================================
        //■ メモ       : Begin固定
        //================================================================================
        public virtual bool Seek(long pos)
        {
            try
            {
                m_fs.Seek(pos, SeekOrigin.Begin);
                return true;
            }
            catch (Exception e)
            {
                // set ERROR
                m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_EXCEPTION, this, e.Message);
                SetErrorInfo(MuxStatusCode.RC_ERROR_IO, m_pError.GetErrorList(), -1, m_path);
            }
            return false;
        }

        //================================================================================
        //■        機能 : CopyBytes
        //■       引数 : byte[] dst : destination
        //■             : int pos : destination position
        //■             : byte[] src : source
        //■     戻り値 : void
        //================================================================================
        public virtual void CopyBytes(byte[] dst, int pos, byte[] src)
        {
            for (int i = 0; i < src.Length; i++)
            {
                dst[i + pos] = src[i];
            }
        }

        //================================================================================
        //■        機能 : CopyString
        //■       引数 : byte[] dst : destination
        //■             : int pos : destination position
        //■             : string str : source
        //■             : int len : copy size
        //■     戻り値 : void
        //================================================================================
        public virtual unsafe void CopyString(byte[] dst, int pos, string str, int len)
        {
            if (str == null)
            {
                return;
            }
            if (str.Length < len)
            {
                len = str.Length;
            }

            IntPtr strPtr = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(str);
            sbyte* pStr = (sbyte*)(strPtr.ToPointer());
            if (len > 0)
            {
                int i = pos;
                // The pointer is shifted back by pos so the same index i addresses both dst and
                // the source.
                sbyte* p = pStr - pos;
                UInt32 num = (UInt32)len;
                do
                {
                    dst[i] = (byte)p[i];
                    i++;
                    num--;
                } while (num > 0);
            }
            System.Runtime.InteropServices.Marshal.FreeHGlobal(strPtr);
        }

        //================================================================================
        //■        機能 : Copy16
        //■       引数 : byte[] dst : destination
        //■             : int pos : destination position
        //■             : UInt16 src : source
        //■     戻り値 : void
        //================================================================================
        public virtual void Copy16(byte[] dst, int pos, UInt16 src)
        {
            dst[pos + 1] = (byte)src;
            dst[pos + 0] = (byte)(src >> 8);
        }

        //================================================================================
        //■        機能 : Copy32
        //■       引数 : byte[] dst : destination
        //■             : int pos : destination position
        //■             : uint src : source
        //■     戻り値 : void
        //================================================================================
        public virtual void Copy32(byte[] dst, int pos, uint src)
        {
            dst[pos + 3] = (byte)src;
            dst[pos + 2] = (byte)(src >> 8);
            dst[pos + 1] = (byte)(src >> 16);
            dst[pos + 0] = (byte)(src >> 24);
        }

        //================================================================================
        //■        機能 : Copy64
        //■       引数 : byte[] dst : destination
        //■             : int pos : destination position
        //■             : ulong src : source
        //■     戻り値 : void
        //================================================================================
        public virtual void Copy64(byte[] dst, int pos, ulong src)
        {
            dst[pos + 7] = (byte)(src & 0xFF);
            dst[pos + 6] = (byte)((src >> 8) & 0xFF);
            dst[pos + 5] = (byte)((src >> 16) & 0xFF);
            dst[pos + 4] = (byte)((src >> 24) & 0xFF);
            dst[pos + 3] = (byte)((src >> 32) & 0xFF);
            dst[pos + 2] = (byte)((src >> 40) & 0xFF);
            dst[pos + 1] = (byte)((src >> 48) & 0xFF);
            dst[pos + 0] = (byte)((src >> 56) & 0xFF);
        }
    }
}
