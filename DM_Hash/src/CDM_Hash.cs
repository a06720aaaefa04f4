/*
 * Wraps file reading and writing so that, in SHA1 mode, every byte passed through read or write is
 * also fed to a running SHA-1 hash. When the file is closed, the 20-byte digest is saved to a
 * file, copied to a caller's buffer, or both. Calls must go init, then open, then read or write,
 * then close; m_status enforces that order. Public methods record failures in m_DMError and
 * m_SystemMsg instead of throwing. MyHash picks the hash by mode, and MySHA1 exposes the protected
 * SHA1Managed steps so one digest can be built across many calls.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.IO;

namespace DM_Hash
{
	/// <summary>
	/// ハッシュ関数の提供方法。
	/// </summary>
	public enum DM_MODE
	{
		/// <summary>
		/// Values are cast from the int mode given to init; any other int is rejected there with
		/// INVALID_MODE.
		/// </summary>
		NOHASH = 0,		/// <summary>ハッシュ化を行わない。</summary>
		SHA1 = 1,		/// <summary>ハッシュ化を行う。(SHA-1)</summary>
	};
	/// <summary>
	/// ファイルのOPENモード。
	/// </summary>
	public enum DM_OFLAG
	{
		/// <summary>
		/// Matched as ints in open: READ opens an existing file, and WRITE creates one or truncates
		/// it if it exists.
		/// </summary>
		READ = 0,		/// <summary>読み込み専用、</summary>
		WRITE = 1		/// <summary>読み書き</summary>
	};
	/// <summary>
	/// 戻り値
	/// </summary>
	public enum DM_RETURN
	{
		/// <summary>正常終了。</summary>
		SUCCESS = 0,
		/// <summary>エラー終了。</summary>
		ERROR = -1
	};
	/// <summary>
	/// One instance handles one open file at a time and keeps its last error until the next call to
	/// init, open, close, read, write, stat or fstat clears it.
	/// </summary>
	public class CDM_Hash
	{
		private const string version_no = "1.0";

		private const string describe_info = "managed MS SHA1(SHA1Managed)";

		/// <summary>
		/// 64 * 1024 * 4 = 262144 bytes, used both as the FileStream buffer size and as the largest
		/// chunk passed to the stream and the hash per step.
		/// </summary>
		private const int DM_MAX_IOSIZE = ((64 * 1024) * 4);

		/// <summary>
		/// NOINIT until init succeeds; INIT allows open; OPEN allows read, write and close; CLOSE
		/// follows a successful close. init is refused only while OPEN, so a closed instance can be
		/// initialised again.
		/// </summary>
		private enum DM_STAT
		{
			NOINIT = -1,
			INIT = 0,
			OPEN = 1,
			CLOSE = 2
		};
		/// <summary>
		/// GetLastError maps each code to text; codes 100 and up are set only in catch blocks,
		/// together with the exception message in m_SystemMsg.
		/// </summary>
		private enum DM_ERROR
		{
			NO_ERROR = 0,

			/// <summary>
			/// ファイル操作が途中で終了している。(読み書き中、未終了)
			/// </summary>
			INCOMP_FILE = 1,

			/// <summary>
			/// 指定されたDM.DLLの処理モードが不正です。
			/// </summary>
			INVALID_MODE = 10,
			/// <summary>
			/// ハッシュ化ファイルとハッシュ結果返却バッファの両方に、ＮＵＬＬが指定されました。
			/// </summary>
			DIGEST_PARAM = 11,
			/// <summary>
			/// ダイジェストファイルが不正です。
			/// </summary>
			DM_INVALID_DIGESTFILE = 12,
			/// <summary>
			/// init が呼ばれていない。
			/// </summary>
			NOINITIALIZE = 13,
			/// <summary>
			/// openが呼ばれていない。
			/// </summary>
			NOOPEN = 14,
			/// <summary>
			/// オープンモードが不正です。
			/// </summary>
			INVALID_ACCMODE = 15,
			/// <summary>
			/// データ引渡し用バッファが不正です。
			/// </summary>
			INVALID_BUFFER = 16,
			/// <summary>
			/// 処理サイズ（データ長）が不正です。
			/// </summary>
			INVALID_COUNT = 17,

			/// <summary>
			/// byte[]への書込みに失敗した(new時に配列封止)。
			/// </summary>
			SYSTEM_ARRAY = 100,
			/// <summary>
			/// ファイルオープンに失敗しました（データ格納用、ダイジェスト格納用共）。
			/// </summary>
			SYSTEM_OPENFAILD = 200,
			SYSTEM_CLOSEFAILD = 201,
			SYSTEM_READFAILD = 202,
			SYSTEM_WRITEFAILD = 203,
			SYSTEM_STATFAILD = 204
		};
		private DM_STAT m_status;
		private DM_MODE m_initmode;
		private string m_digestfile;
		/// <summary>
		/// Holds the caller's array from init as an object; SetDigest casts it back to byte[] to
		/// copy the digest into it.
		/// </summary>
		private object m_digestbuff;
		private DM_ERROR m_DMError;
		private string m_SystemMsg;
		/// <summary>
		/// Created by init only in SHA1 mode, and used only while m_initmode is not NOHASH.
		/// </summary>
		private MyHash m_HashInst;
		/// <summary>
		/// Opened with FileShare.None, so no other handle can open the file until close.
		/// </summary>
		private FileStream m_file;
		/// <summary>
		/// 引数で指定されていれば、ハッシュ結果ファイルを作成し、
		///	ハッシュ計算結果を格納する。
		///	引数で指定されていれば、ハッシュ値をコピーする。
		/// success:true failed:false
		/// </summary>
		/// <returns></returns>
		private DM_RETURN SetDigest()
		{
			// Called by close after final. The finished digest goes into m_digest, then to the
			// digest file when a name was given and to the caller's buffer when one was given.
			if (m_initmode == DM_MODE.NOHASH)
			{
				return DM_RETURN.SUCCESS;
			}
			m_HashInst.GetDigest(m_digest);

			// init deleted this file, so CreateNew normally applies; if the file exists again,
			// Truncate is used, because CreateNew would throw.
			if (m_digestfile != "")
			{
				FileStream digsTrm;
				FileMode mode = FileMode.CreateNew;
				try
				{
					FileInfo finfo = new FileInfo(m_digestfile);
					if (finfo.Exists)
					{
						mode = FileMode.Truncate;
					}
				}
				catch (Exception Err)
				{
					m_SystemMsg = Err.Message;
					m_DMError = DM_ERROR.SYSTEM_OPENFAILD;
					return DM_RETURN.ERROR;
				}

				try
				{
					// FileShare.Read lets others read the digest file while it is being written.
					digsTrm = new FileStream(m_digestfile, mode, FileAccess.Write, FileShare.Read);
				}
				catch (Exception Err)
				{
					m_SystemMsg = Err.Message;
					m_DMError = DM_ERROR.SYSTEM_OPENFAILD;
					return DM_RETURN.ERROR;
				}
				try
				{
					// Writes the raw 20 digest bytes, with no header or text encoding.
					digsTrm.Write(m_digest, 0, 20);
				}
				catch (Exception Err)
				{
					digsTrm.Close();
					m_SystemMsg = Err.Message;
					m_DMError = DM_ERROR.SYSTEM_WRITEFAILD;
					return DM_RETURN.ERROR;
				}

				try
				{
					digsTrm.Close();
				}
				catch (Exception Err)
				{
					m_SystemMsg = Err.Message;
					m_DMError = DM_ERROR.SYSTEM_CLOSEFAILD;
					return DM_RETURN.ERROR;
				}
			}

			if (m_digestbuff != null)
			{
				try
				{
					// CopyTo throws when the caller's array has fewer than 20 elements, and that
					// is reported as SYSTEM_ARRAY.
					m_digest.CopyTo((byte[])m_digestbuff, 0);
				}
				catch (Exception Err)
				{
					m_SystemMsg = Err.Message;
					m_DMError = DM_ERROR.SYSTEM_ARRAY;
					return DM_RETURN.ERROR;
				}
			}

			return DM_RETURN.SUCCESS;
		}
		public string VersoinInfo
		{
			get
			{
				return version_no;
			}
		}
		public string Describe
		{
			get
			{
				return describe_info;
			}
		}
		/// <summary>
		/// True while the last reset-and-check call recorded an error.
		/// </summary>
		public bool IsError
		{
			get
			{
				return !(m_DMError == DM_ERROR.NO_ERROR);
			}
		}
		/// <summary>
		/// Size that open applies to files opened for writing; 0 leaves the size unchanged.
		/// </summary>
		long m_length = 0;
		/// <summary>
		/// Receives the final SHA-1 digest, which is exactly 20 bytes, before it is written to the
		/// file and buffer.
		/// </summary>
		byte[] m_digest = new byte[20];
		/// <summary>
		/// Starts in NOINIT, so open, read, write and close all fail until init succeeds.
		/// </summary>
		public CDM_Hash()
		{
			m_initmode = DM_MODE.NOHASH;
			m_digestfile = "";
			m_digestbuff = null;
			m_DMError = DM_ERROR.NO_ERROR;
			m_SystemMsg = "";
			m_status = DM_STAT.NOINIT;
		}
		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="mode"></param>
		/// <param name="digestfile">ハッシュ化ファイル 必須</param>
		/// <param name="digestbuff">ハッシュ結果返却バッファ ダミー</param>
		/// <returns></returns>
		public int init(int mode, string digestfile, ref byte[] digestbuff)
		{
			m_DMError = DM_ERROR.NO_ERROR;
			m_SystemMsg = "";
			// Refused while a file is open, so the stream and running hash of that file are not
			// replaced.
			if (m_status == DM_STAT.OPEN)
			{
				m_DMError = DM_ERROR.INCOMP_FILE;
				return -1;
			}
			// Any int passes the cast, but only 0 and 1 reach the mode cases; init(2, ...) goes to
			// default and fails with INVALID_MODE.
			switch ((DM_MODE)mode)
			{
				case DM_MODE.NOHASH:
				case DM_MODE.SHA1:
					m_initmode = (DM_MODE)mode;
					// In NOHASH mode the digest arguments are stored but never read, and no hash
					// object is made.
					if (m_initmode != DM_MODE.NOHASH)
					{
						// SHA1 mode needs at least one output: a non-empty file name or a non-null
						// buffer. digestfile itself must be non-null, because its Length is read.
						if (digestfile.Length == 0 && digestbuff == null)
						{
							m_DMError = DM_ERROR.DIGEST_PARAM;
							return -1;
						}
						if (digestfile.Length > 0)
						{
							try
							{
								// An older digest file with this name is removed here, so a run
								// that fails before close leaves no earlier digest under that
								// name.
								if (File.Exists(digestfile))
								{
									File.Delete(digestfile);
								}
							}
							catch (Exception Err)
							{
								m_SystemMsg = Err.Message;
								m_DMError = DM_ERROR.SYSTEM_OPENFAILD;
								return -1;
							}
						}
						// A fresh hash object is made for each init; open resets its state again.
						m_HashInst = new MyHash(m_initmode);
					}

					m_digestfile = digestfile;
					m_digestbuff = digestbuff;

					m_status = DM_STAT.INIT;
					break;
				default:
					m_DMError = DM_ERROR.INVALID_MODE;
					return -1;
			}
			return 0;//success
		}
		/// <summary>
		/// オープンするファイルの倍長を設定する。
		/// </summary>
		/// <param name="len"></param>
		/// <returns></returns>
		public void SetLength(long len)
		{
			// Call before open; a change made while a file is open does not affect that file.
			m_length = len;
		}
		/// <summary>
		/// アクセス決定ファイルが既に存在していたら、openしてデータを書き込む時に中身をクリアかます。
		/// </summary>
		/// <param name="filename">ファイル名/パス</param>
		/// <param name="oflag">ファイルのオープンモード</param>
		/// <returns></returns>
		public int open(string filename, int oflag)
		{
			m_DMError = DM_ERROR.NO_ERROR;
			m_SystemMsg = "";
			// open needs state INIT, so after a close, init must be called again before another
			// open.
			if (m_status != DM_STAT.INIT)
			{
				m_DMError = DM_ERROR.NOINITIALIZE;
				return -1;
			}
			FileMode mode;
			FileAccess facc;
			switch (oflag)
			{
				case (int)DM_OFLAG.READ://read
					facc = FileAccess.Read;
					mode = FileMode.Open;
					break;
				case (int)DM_OFLAG.WRITE://write
					facc = FileAccess.Write;
					// Switched to Truncate below when the file exists, so a WRITE open always
					// starts from an empty file before SetLength is applied.
					mode = FileMode.CreateNew;
					break;
				default:
					m_DMError = DM_ERROR.INVALID_ACCMODE;
					return -1;
			}

			if (m_initmode != DM_MODE.NOHASH)
			{
				// Resets the SHA-1 state, so the digest covers only the bytes passed through this
				// open.
				m_HashInst.init();
			}

			if (mode == FileMode.CreateNew)
			{
				try
				{
					FileInfo finfo = new FileInfo(filename);
					if (finfo.Exists)
					{
						mode = FileMode.Truncate;
					}
				}
				catch (Exception Err)
				{
					m_SystemMsg = Err.Message;
					m_DMError = DM_ERROR.SYSTEM_OPENFAILD;
					return -1;
				}

			}
			try
			{
				m_file = new FileStream(filename, mode, facc, FileShare.None, DM_MAX_IOSIZE);
				// m_length stays in effect for every later write open until it is changed. A value
				// of zero or less, or a read open, leaves the file size as it is.
				if (m_length > 0 && facc == FileAccess.Write)
				{
					m_file.SetLength(m_length);
				}

			}
			catch (Exception Err)
			{
				// Closes the new stream when the constructor succeeded but SetLength threw, so the
				// file is not left held.
				if (m_file != null)
				{
					m_file.Close();
				}
				m_SystemMsg = Err.Message;
				m_DMError = DM_ERROR.SYSTEM_OPENFAILD;
				return -1;
			}
			m_status = DM_STAT.OPEN;
			return 0;//success
		}
		public int close()
		{
			m_DMError = DM_ERROR.NO_ERROR;
			m_SystemMsg = "";
			// The stream is closed before the hash is finished; if closing fails, the state stays
			// OPEN and no digest is written.
			if (m_status != DM_STAT.OPEN)
			{
				m_DMError = DM_ERROR.NOOPEN;
				return -1;
			}
			try
			{
				m_file.Close();
			}
			catch (Exception Err)
			{
				m_SystemMsg = Err.Message;
				m_DMError = DM_ERROR.SYSTEM_CLOSEFAILD;
				return -1;
			}

			if (m_initmode != DM_MODE.NOHASH)
			{
				// HashFinal completes the hash, and SetDigest then delivers the 20 bytes.
				m_HashInst.final();
				if (SetDigest() == DM_RETURN.ERROR)
				{
					return -1;
				}
			}

			m_status = DM_STAT.CLOSE;
			// With state CLOSE and mode NOHASH, nothing is hashed again until init is called.
			m_initmode = DM_MODE.NOHASH;
			return 0;//success
		}
		/// <summary>
		/// initで指定された計算方法での計算を行う。
		/// </summary>
		/// <param name="buffer"></param>
		/// <param name="count"></param>
		/// <returns>条件エラー:-1 正常終了：実際に読み込んだサイズ（マイナスにはならない）</returns>
		public int read(ref byte[] buffer, uint count)
		{
			m_DMError = DM_ERROR.NO_ERROR;
			m_SystemMsg = "";

			if (m_status != DM_STAT.OPEN)
			{
				m_DMError = DM_ERROR.NOOPEN;
				return -1;
			}

			if (count == 0)
			{
				m_DMError = DM_ERROR.INVALID_COUNT;
				return -1;
			}
			if (buffer == null)
			{
				m_DMError = DM_ERROR.INVALID_BUFFER;
				return -1;
			}
			int readCount, offset, chunkSize;
			// Reads in chunks of at most 262144 bytes. For count 600000, the chunks are 262144,
			// 262144, then 600000 - 524288 = 75712.
			if (count > DM_MAX_IOSIZE)
			{
				chunkSize = DM_MAX_IOSIZE;
			}
			else
			{
				chunkSize = (int)count;
			}
			try
			{
				offset = 0;
				while (offset < count)
				{
					// Data lands at buffer[offset..], so the buffer must hold at least count
					// bytes; the same bytes then go to the hash in file order.
					readCount = m_file.Read(buffer, offset, chunkSize);
					if (readCount == 0) break;
					if (m_initmode != DM_MODE.NOHASH)
					{
						if (m_initmode == DM_MODE.SHA1)
						{
							m_HashInst.comp(buffer, offset, readCount);
						}
					}
					offset += readCount;
					// A read shorter than requested is taken as end of file and ends the loop.
					if (readCount < chunkSize) break;
					if (offset + chunkSize > count)
					{
						chunkSize = (int)count - offset;
					}
				}
			}
			catch (Exception Err)
			{
				m_SystemMsg = Err.Message;
				m_DMError = DM_ERROR.SYSTEM_READFAILD;
				return -1;
			}
			// Bytes actually read: fewer than count at end of file, and 0 when already at the end.
			return offset;
		}
		/// <summary>
		/// initで指定された計算方法での計算を行う。
		/// </summary>
		/// <param name="buffer"></param>
		/// <param name="count"></param>
		/// <returns>条件エラー:-1 正常終了：0</returns>
		public int write(ref byte[] buffer, uint count)
		{
			m_DMError = DM_ERROR.NO_ERROR;
			m_SystemMsg = "";

			if (m_status != DM_STAT.OPEN)
			{
				m_DMError = DM_ERROR.NOOPEN;
				return -1;
			}

			if (count == 0)
			{
				m_DMError = DM_ERROR.INVALID_COUNT;
				return -1;
			}
			if (buffer == null)
			{
				m_DMError = DM_ERROR.INVALID_BUFFER;
				return -1;
			}

			int offset, chunkSize;
			// Uses the same chunking as read, and each chunk is written before it is hashed, so
			// the digest matches the bytes sent to the file. For count 300000, the chunks are
			// 262144 then 37856.
			if (count > DM_MAX_IOSIZE)
			{
				chunkSize = DM_MAX_IOSIZE;
			}
			else
			{
				chunkSize = (int)count;
			}
			try
			{
				offset = 0;
				while (offset < count)
				{
					m_file.Write(buffer, offset, chunkSize);
					if (m_initmode != DM_MODE.NOHASH)
					{
						if (m_initmode == DM_MODE.SHA1)
						{
							m_HashInst.comp(buffer, offset, chunkSize);
						}
					}
					offset += chunkSize;
					if (offset + chunkSize > count)
					{
						chunkSize = (int)count - offset;
					}
				}
			}
			catch (Exception Err)
			{
				m_SystemMsg = Err.Message ;
				m_DMError = DM_ERROR.SYSTEM_WRITEFAILD;
				return -1;
			}
			// Returns 0, not a byte count; either the whole count is written or an error is
			// recorded.
			return 0;
		}
		/// <summary>
		/// イメージとは、読み込んだファイル情報が入っている構造体のポインタ
		/// specified by the image argument, 
		/// the structure is filled with the image information.
		/// </summary>
		/// <param name="path"></param>
		/// <param name="buffer"></param>
		/// <returns></returns>
		public int stat(string path, out FileInfo buffer)
		{
			// new FileInfo only checks the path and does not need the file to exist, so a missing
			// file still returns 0, with Exists false.
			m_DMError = DM_ERROR.NO_ERROR;
			m_SystemMsg = "";
			buffer = null;
			try
			{
				buffer = new FileInfo(path);
			}
			catch (Exception Err)
			{
				m_SystemMsg = Err.Message;
				m_DMError = DM_ERROR.SYSTEM_STATFAILD;
				return -1;
			}
			return 0;
		}
		/// <summary>
		/// Uses the name of the stream from the last open; before any open, m_file is null, and the
		/// exception is reported as SYSTEM_STATFAILD.
		/// </summary>
		public int fstat(out FileInfo buffer)
		{
			m_DMError = DM_ERROR.NO_ERROR;
			m_SystemMsg = "";
			buffer = null;
			try
			{
				buffer = new FileInfo(m_file.Name);
			}
			catch (Exception Err)
			{
				m_SystemMsg = Err.Message;
				m_DMError = DM_ERROR.SYSTEM_STATFAILD;
				return -1;
			}
			return 0;
		}
		/// <summary>
		/// Turns off hashing for the rest of the current open without touching the hash state;
		/// close then skips final and SetDigest.
		/// </summary>
		public void ResetInitMode()
		{
			m_initmode = DM_MODE.NOHASH;
		}
		/// <summary>
		/// Empty when there is no error. Otherwise it gives fixed text for the code, followed by
		/// ':' and the exception message when one was caught; a zero count gives only "The count is
		/// invalid."
		/// </summary>
		public string GetLastError()
		{
			string ErrStr = "";
			if (m_DMError == DM_ERROR.NO_ERROR)
			{
				return ErrStr;
			}
			switch (m_DMError)
			{
				case DM_ERROR.INCOMP_FILE:
					ErrStr = "The file operation is an incomplete end.";
					break;
				case DM_ERROR.INVALID_MODE:
					ErrStr = "The process mode of unknown DM DLL was specified.";
					break;
				case DM_ERROR.DM_INVALID_DIGESTFILE:
					ErrStr = "The digest file is invalid.";
					break;
				case DM_ERROR.NOINITIALIZE:
					ErrStr = "DM.init method is not called.";
					break;
				case DM_ERROR.NOOPEN:
					ErrStr = "DM.open method is not called.";
					break;
				case DM_ERROR.INVALID_ACCMODE:
					ErrStr = "The open flag is invalid.";
					break;
				case DM_ERROR.INVALID_BUFFER:
					ErrStr = "The pointer of buffer is invalid.";
					break;
				case DM_ERROR.INVALID_COUNT:
					ErrStr = "The count is invalid.";
					break;
				case DM_ERROR.SYSTEM_OPENFAILD:
					ErrStr = "It failed in the new FileStream().";
					break;
				case DM_ERROR.SYSTEM_CLOSEFAILD:
					ErrStr = "It failed in the FileStream.close method.";
					break;
				case DM_ERROR.SYSTEM_READFAILD:
					ErrStr = "It failed in the FileStream.read method.";
					break;
				case DM_ERROR.SYSTEM_WRITEFAILD:
					ErrStr = "It failed in the FileStream.write method.";
					break;
				case DM_ERROR.SYSTEM_STATFAILD:
					ErrStr = "It failed in the new FileInfo().";
					break;
				case DM_ERROR.DIGEST_PARAM:
					ErrStr = "The digest file name or the digest buffer is invalid.";
					break;
				case DM_ERROR.SYSTEM_ARRAY:
					ErrStr = "It failed in copying the digest into the buffer.";
					break;
				default:
					ErrStr = "UNKNOWN";
					break;
			}

			if (!m_SystemMsg.Equals(""))
			{
				ErrStr += ":";
				ErrStr += m_SystemMsg;
			}
			return ErrStr;
		}
		/// <summary>
		/// Returns only the exception message, which is empty when the last error came from a check
		/// rather than an exception.
		/// </summary>
		public String GetErrorString()
		{
			if (m_SystemMsg == null)
			{
				m_SystemMsg = "";
			}
			return m_SystemMsg;
		}
		/// <summary>
		/// Subclassed so that the protected HashCore and HashFinal can be called directly, feeding
		/// one hash across many read or write calls.
		/// </summary>
		private class MySHA1 : SHA1Managed
		{
			private byte[] m_digest;
			public MySHA1()
			{
			}
			public void init()
			{
				this.Initialize();
			}
			public void comp(byte[] msg, int offset, int mlength)
			{
				this.HashCore(msg, offset, mlength);
			}
			public void final()
			{
				m_digest = this.HashFinal();
			}
			/// <summary>
			/// Works only after final has set m_digest; copies the 20 bytes to the start of the
			/// given array.
			/// </summary>
			public void digest(byte[] digest)
			{
				m_digest.CopyTo(digest, 0);
			}

		};
		/// <summary>
		/// Passes each step on by mode; for any mode other than SHA1, every method does nothing.
		/// </summary>
		private class MyHash
		{
			private DM_MODE m_HashType = DM_MODE.NOHASH;
			private MySHA1 m_SHA1 = null;
			public MyHash(DM_MODE HashType)
			{
				m_HashType = HashType;
				if (m_HashType == DM_MODE.SHA1)
				{
					m_SHA1 = new MySHA1();
				}
			}
			public void init()
			{
				if (m_HashType == DM_MODE.SHA1)
				{
					m_SHA1.init();
				}
			}
			public void comp(byte[] msg, int offset, int mlength)
			{
				if (m_HashType == DM_MODE.SHA1)
				{
					m_SHA1.comp(msg, offset, mlength);
				}
			}
			public void final()
			{
				if (m_HashType == DM_MODE.SHA1)
				{
					m_SHA1.final();
				}
			}
			public void GetDigest(byte[] digest)
			{
				if (m_HashType == DM_MODE.SHA1)
				{
					m_SHA1.digest(digest);
				}
			}
		}
	}
}
