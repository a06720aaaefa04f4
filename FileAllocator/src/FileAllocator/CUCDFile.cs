/*
 * Writes one small info block per sector for a range of sectors on one disc layer, choosing an S/i
 * block or a V.SPARE block for each sector. CreateFile opens the output, builds from the file list
 * the extents that fall on the current layer, writes the blocks and closes. The extent list lives
 * in m_exts and is cleared on Close. Files, layer, sector range, layer break settings,
 * AllocateThread, DriveType and CMFType must be set beforehand, and AllocateThread is used at once
 * for progress.
 */
using System.Collections;
using System.Security.Cryptography;

namespace FileAllocator
{
	public class CUCDFile : CBinFile
	{
		private const int CMF_FILE_TYPE_ALLOCATION_DIR = 1;
		private const ushort CMF_TYPE_DVD_HDDVD_BDLQ = 2;
		private const uint CUCD_SYSTEM_AREA_SECTOR_NUM = 288;

		public CUCDFile(MuxCommon.ErrorDelegate pED, MuxCommon.WarningDelegate pWD)
			: base(pED, pWD)
		{
			m_exts = new ArrayList();
			// no digest file: the digest is kept in m_byDigest only
			SetHashPath("");
		}

		public virtual bool CreateFile()
		{
			m_pAllocThread.ProgressNoticeFile(0,0,0,null);

			if (!OpenWrite(System.IO.FileMode.OpenOrCreate, true)) return (false);
			CreateExtentList();
			bool ret = WriteBlocks();
			Close();

			return ret;
		}

		public override void Close()
		{
			m_exts.Clear();
			// When an error has been recorded, the running hash is returned to its initial state
			// before the base class closes the file.
			if (m_hash != null && m_pError.GetLastError() != 0)
			{	// ハッシュ値集計初期状態へ
				m_hash.ResetInitMode();
			}
			base.Close();
		}

		public byte LayerNo 
		{ 
			get { return m_layerNo; }
			set { m_layerNo = value; }
		}

		public uint SectorCount
		{
			get { return m_sectorCount; }
			set { m_sectorCount = value; }
		}

		public uint OffsetLSN
		{
			get { return m_offsetLSN; }
			set { m_offsetLSN = value; }
		}

		public uint LayerBreakFileID
		{
			set { m_layerBreakFileID = value; }
		}

		public bool LayerBreakIsPTS
		{
			get { return m_layerBreakIsPTS; }
			set { m_layerBreakIsPTS = value; }
		}

		public uint LayerBreakLBN
		{
			get { return m_layerBreakLBN; }
			set { m_layerBreakLBN = value; }
		}

		public bool BusEncryptionEnabled
		{
			get { return m_busEncryptionEnabled; }
			set { m_busEncryptionEnabled = value; }
		}

		public ArrayList Files
		{
			get { return m_files; }
			set { m_files = value; }
		}

		public CAllocateThread AllocateThread
		{
			set { m_pAllocThread = value; }
		}

		public MuxCommon.MuxDriveType DriveType
		{
			set { m_driveType = value; }
		}

		public ushort CMFType
		{
			set { m_cmfType = value; }
		}

		/// <summary>
		/// Layer 0 takes files in list order up to the layer break file and includes that file only
		/// for a PTS break, which limits it to its extents before the break LBN. Any other layer
		/// skips files until the break file, then takes it and every file after it. Entries with
		/// FileType 1 are left out on both layers.
		/// </summary>
		private void CreateExtentList()
		{
			m_exts.Clear();
			int idx;
			if (m_layerNo == 0) 
			{	//==================================
				// ディスク先頭に近い側のエクステントを作る
				CBaseFile file;
				
				for (idx = 0; idx < m_files.Count; idx++)
				{
					file = (m_files[idx] as CBaseFile);
					if (file.FileType == CMF_FILE_TYPE_ALLOCATION_DIR) continue;
					if (m_layerBreakFileID == file.FileId)
					{
						if (m_layerBreakIsPTS == true) CreateExtentItems(file as CAllocationFile);
						break;
					}
					CreateExtentItems(file as CAllocationFile);
				}
			}
			else 
			{	//==================================
				// ディスク先頭から遠い側のエクステントを作る
				CBaseFile file;
				bool reachedBreak = false;
				for (idx = 0; idx < m_files.Count; idx++)
				{
					file = (m_files[idx] as CBaseFile);
					if (file.FileType == CMF_FILE_TYPE_ALLOCATION_DIR) continue;
					if (m_layerBreakFileID == file.FileId)
					{
						reachedBreak = true;
					}
					else if (reachedBreak == false)
					{
						continue;
					}
					CreateExtentItems(file as CAllocationFile);
				}
			}
		}

		private CCPExtentItem CreateExtentItem(CAllocationFile file, CExtent ex)
		{
			CCPExtentItem item = new CCPExtentItem();
			item.file = file;
			item.LSN = LBN2LSN(ex.LBN);
			item.BlockCount = ex.ExtentSector;

			return item;
		}

		private bool WriteBlocks()
		{
			uint secCnt;
			bool ret = true;
			CCPExtentItem item;
			//--------------------------------------------------
			//  S/i情報ブロック、V.SPARE情報ブロック作成
			byte[] siInfo;
			byte[] vspare;
			// Blocks are 6 bytes for CMF type 2 on a Blu-ray drive and 18 bytes otherwise. Only
			// the S/i block has its first byte set; the V.SPARE block stays zero.
			if (m_cmfType == CMF_TYPE_DVD_HDDVD_BDLQ
			 && m_driveType == MuxCommon.MuxDriveType.BLU_RAY)
			{
				siInfo = new byte[6];			//バス暗号化ユニット中間状態
				vspare = new byte[6];
			}
			else
			{
				siInfo = new byte[18];			//セキュアリング未対応状態
				vspare = new byte[18];
			}

			siInfo[0] = 0x80;					// 16バイト範囲が暗号化されていないことを示す

			for (secCnt = 0; secCnt < m_sectorCount; secCnt++)
			{
				// エクステント取得
				item = GetSectorExtentItem(m_offsetLSN + secCnt);

				// バス暗号対象かつストリームファイルで暗号化未処理であるか
				if (item != null
				 && m_busEncryptionEnabled == true
				 && item.file.IsStreamFile == true
				 && item.file.IsPlain == false)
				{
					// S/i情報ブロック
					ret = Write(siInfo);
				}
				else
				{
					// V.SPARE情報ブロック
					ret = Write(vspare);
				}

				if (!ret) break;
				// Every 64th sector, starting with sector 0, progress is reported, and an abort
				// request ends the loop with an error recorded.
				if ((secCnt & 0x3f) == 0)
				{
					m_pAllocThread.ProgressNoticeFile(0, secCnt, m_sectorCount, m_path);
					if (m_pAllocThread.IsAborted())
					{
						m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_ALLOCATE_ABORTED, this);
						SetErrorInfo(MuxCommon.MuxStatusCode.MUXSTC_C_BREAK_CREATE_FILE_ALCTR, m_pError.GetErrorList(), -1f, m_pError.GetErrorPath());
						ret = false;
						break;
					}
				}
			}

			return ret;
		}

	    //指定LSNのエクステント情報取得(LSNにエクステント情報がない場合はnullを返却)
		private CCPExtentItem GetSectorExtentItem(uint LSN)
		{
			CCPExtentItem item;
			// Linear scan over the half-open range from LSN to LSN + BlockCount, where the first
			// matching extent wins. Each sector therefore costs one pass over m_exts.
			for (int i = 0; i < m_exts.Count; i++)
			{
				item = (m_exts[i] as CCPExtentItem);
				if (LSN >= item.LSN && LSN < (item.BlockCount + item.LSN)) return item;
			}
			return null;
		}
	
		private uint LBN2LSN(uint nLBN)
		{
			// Example: LBN 0 maps to LSN 288, since the first 288 sectors are the system area.
			return nLBN + CUCD_SYSTEM_AREA_SECTOR_NUM;
		}

		private void CreateExtentItems(CAllocationFile file)
		{
			int	extNum = file.NumOfExtents;
			// Only a PTS break splits a file. On layer 0, extents are taken until the first one at
			// or past the break LBN. On the other layer, extents are taken from that one onward,
			// including any later ones whatever their LBN. Example: extents at LBN 100, 500 and
			// 900 with break LBN 500 give 100 to layer 0 and 500 and 900 to the other layer.
			if (m_layerBreakIsPTS == true && m_layerBreakFileID == file.FileId)
			{
				int i;
				if (m_layerNo == 0)
				{
					for (i = 0; i < extNum; i++)
					{
						CExtent ex = file.GetExtent(i);
						if (ex.LBN >= m_layerBreakLBN)
						{
							break;
						}
						m_exts.Add(CreateExtentItem(file, ex));
					}
				}
				else
				{
					bool reachedBreak = false;
					for (i = 0; i < extNum; i++)
					{
						CExtent ex = file.GetExtent(i);
						if (ex.LBN >= m_layerBreakLBN)
						{
							reachedBreak = true;
						}
						else if (reachedBreak == false)
						{
							continue;
						}
						m_exts.Add(CreateExtentItem(file, ex));
					}
				}
			}
			else 
			{
				for (int i = 0; i < extNum; i++)
				{
					CExtent ex = file.GetExtent(i);
					m_exts.Add(CreateExtentItem(file, ex));
				}
			}
		}

		CAllocateThread		m_pAllocThread;
		MuxCommon.MuxDriveType	m_driveType;
		ushort		m_cmfType;

		// サイズ計算用
		byte		m_layerNo;
		uint		m_sectorCount;
		uint		m_offsetLSN;
		bool		m_busEncryptionEnabled;

		/// <summary>
		/// These fields mark where the disc splits between layers: the file ID, whether the split
		/// falls inside that file, and the LBN at which it does.
		/// </summary>
		uint		m_layerBreakFileID;
		bool		m_layerBreakIsPTS;
		uint		m_layerBreakLBN;

		ArrayList	m_files;

		ArrayList	m_exts;
	}
}
