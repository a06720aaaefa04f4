/*
 * Edits an XML description of files held by a CXmlBase, using a file list and an allocator
 * supplied through setters. Update runs a fixed chain of CheckCpsUnitNo, SetExtentInfo, Close and
 * then Save, and stops at the first step that returns false. The helpers here look up a name
 * attribute, strip Extent children from a file node, find the allocation file for a name in the
 * AACS or backup AACS directory, and turn a logical block number into a sector number.
 */
using System;
using System.Collections;

namespace FileAllocator {

	/// <summary>
	/// CAACS1File の概要の説明です。
	/// </summary>
	public partial class CAACS1File : MuxCommon.CMuxBase {

		////////////////////////////////////////////////////////////////
		// 定義

		private CErrorDetail m_pError;
		private MuxCommon.ErrorDelegate m_pED;
		private MuxCommon.WarningDelegate m_pWD;

		private string m_path;
		private CXmlBase m_xmlBase;

		ArrayList m_files;

		CAllocator m_allocator;

		////////////////////////////////////////////////////////////////
		// 構築

		public CAACS1File(
				MuxCommon.ErrorDelegate pED, MuxCommon.WarningDelegate pWD) : base(pED, pWD) {
			m_pED = pED;
			m_pWD = pWD;

			m_xmlBase = new CXmlBase(pED, pWD);

			m_files = null;
			m_allocator = null;
		}
		////////////////////////////////////////////////////////////////
		// 機能
		public void SetError(CErrorDetail pError) {
			m_pError = pError;
		}

		/// <summary>
		/// FindFile walks this list without a null check, so the list must be set before FindFile
		/// runs.
		/// </summary>
		public void SetFileList(ArrayList list) {
			m_files = list;
		}

		public void SetAllocator(CAllocator aloc) {
			m_allocator = aloc;
		}

		//閉じる
		public bool Close() {

			bool bRet = m_xmlBase.Close();
			return (bRet);
		}

		public bool Update() {

			// Each step runs only if the one before returned true, so a failure leaves the later
			// steps undone, including the write to disk.
			bool bRet = CheckCpsUnitNo();
			if (bRet) {

				bRet = SetExtentInfo();
				if (bRet) {

					bRet = Close();
					if (bRet) {

						bRet = Save();
					}
				}
			}
			return (bRet);
		}

		public bool Save() {

			bool bRet = m_xmlBase.Save();
			return (bRet);
		}

		private bool Init() {


			return (true);
		}

		// カレントカレントノードの属性リストからファイル名属性を探す
		private System.Xml.XmlAttribute FindFileNameAttr(System.Xml.XmlNode node) {

			System.Xml.XmlAttributeCollection attrColl = node.Attributes;
			// Returns the first attribute called Name, matched case-insensitively, or null when
			// the node has none.
			for (int i=0; i<attrColl.Count; ++i) {

				System.Xml.XmlAttribute attr = attrColl[i];

				// 属性有り ＆＆ 名前が一致、ならばファイル属性取得
				if ((attr.NodeType == System.Xml.XmlNodeType.Attribute) &&
					(String.Compare(attr.LocalName, "Name", true) == 0)) {
					return (attr);
				}
			}
			return (null);
		}

		// fileノード配下の Extent ノード群を削除
		private bool DeleteFileExtentElement(System.Xml.XmlNode fileNode) {

			System.Xml.XmlNode child = m_xmlBase.FindElement(fileNode, "Extent");
			// The search restarts from the first child after every removal, so every Extent child
			// goes; a failed delete returns false and leaves the rest in place.
			while (child != null) {

				// ドキュメント内の抽出要素を削除
				if (m_xmlBase.DeleteChildElement(fileNode, child) != true) {
					return (false);
				}
				child = m_xmlBase.FindElement(fileNode, "Extent");
			}
			return (true);
		}

		private CAllocationFile FindFile(string name, bool back) {

			for (int i=0; i<m_files.Count; ++i) {

				CBaseFile bfile = m_files[i] as CBaseFile;

				// アロケーションファイルならば
				if (bfile.FileType == (byte)CBaseFile.FILE_CHARACTERISTICS.FILE_CHAR_FILE) {
					CAllocationFile file = bfile as CAllocationFile;

					// ファイル名が同じ ＆＆ 親がAACSディレクトリでバックアップ種別が一致ならば、
					if (String.Compare(file.FileName, name, true) == 0) {

						CAllocationDirectory parent =
													file.ParentDir as CAllocationDirectory;
						// Both tests must hold: the parent is an AACS directory and its backup
						// flag equals back, so one name can resolve to the normal copy or the
						// backup copy; the first match in list order is returned, or null if there
						// is none.
						if ((parent.IsAACSDirectory) &&
							(parent.IsBackUpDirectory == back)) {

							return (file);
						}
					}
				}
			}
			return (null);
		}

		// 論理ブロック番号を論理セクタ番号に変換
		private uint LBN2LSN(uint nLBN) {
			// Adds a fixed offset of 288, e.g. LBN 10 gives LSN 298.
			return (nLBN + 288);
		}
	}
}
