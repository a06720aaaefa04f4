/*
 * Two steps of CAACS1File. CheckCpsUnitNo rejects any AACS-directory .cci file whose CPS unit
 * number is 0, records the error and returns false. SetExtentInfo replaces the Extent children of
 * every XML node that has a Name attribute with the extents of the matching file.
 */
using System;
using System.Collections;

namespace FileAllocator {

	public partial class CAACS1File : MuxCommon.CMuxBase {

		// CPS Unit 番号のチェック: AACSディレクトリの CCI ファイルはどれも CPS Unit 番号を持つ
		private bool CheckCpsUnitNo() {

			for (int i=0; i<m_files.Count; ++i) {

				CAllocationFile file = m_files[i] as CAllocationFile;
				if ((file != null) && file.IsAACSFile &&
					(String.Compare(file.FileExt, ".cci", true) == 0) && (file.CpsUnitNo == 0)) {

					m_pError.SetErrorList(CErrorDetail.FileAllocatorErrorCode.STS_ALLOCATE_FAIL, this,
						String.Format("The CPS unit number of {0} is invalid.", file.FileName));
					SetErrorInfo(MuxCommon.MuxStatusCode.STS_PRI_LOC_FILEALO, m_pError.GetErrorList());
					return (false);
				}
			}
			return (true);
		}

		// エクステント情報の設定: ファイル名属性を持つノードの Extent を、そのファイルのエクステント(LSN, セクタ数)で書き直す
		private bool SetExtentInfo() {

			foreach (System.Xml.XmlNode node in m_xmlBase.GetDocument().SelectNodes("//*[@Name]")) {

				System.Xml.XmlAttribute attr = FindFileNameAttr(node);
				CAllocationFile file = FindFile(attr.Value, false);
				// A node whose file is not found, or whose old Extent elements could not be
				// deleted, is left as it was.
				if ((file == null) || (DeleteFileExtentElement(node) != true)) {
					continue;
				}
				for (int i=0; i<file.NumOfExtents; ++i) {

					CExtent ext = file.GetExtent(i);
					System.Xml.XmlNode extNode = m_xmlBase.InsertElement(node, "Extent");
					// The address goes through LBN2LSN, so the written LSN is a converted value,
					// not the raw LBN.
					m_xmlBase.InsertAttr(extNode, "LSN", LBN2LSN(ext.LBN).ToString());
					m_xmlBase.InsertAttr(extNode, "Sectors", ext.ExtentSector.ToString());
				}
			}
			return (true);
		}
	}
}
