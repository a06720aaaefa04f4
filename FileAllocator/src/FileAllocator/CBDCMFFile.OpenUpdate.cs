/*
 * Reads and updates a BD-CMF XML file. Open loads the file, keeps the General and AACS nodes,
 * reads the version, type, category and the UseAACS and UseBDP flags, and requires an AACS element
 * when UseAACS is set. Update then writes layer data into General/LayerInfo and rebuilds the
 * Extent elements of each AACS/File from the allocated file and its DUPLICATE backup, then closes
 * and saves. Update depends on the nodes kept by Open and on the sector and layer-break fields set
 * before it runs.
 */
#region Using引用

using System;
using System.Xml;
using MuxCommon;

#endregion

namespace FileAllocator
{
    public partial class CBDCMFFile : CMuxBase
    {
        #region コンストラクタ

        public CBDCMFFile(ErrorDelegate pED, WarningDelegate pWD)
            : base(pED, pWD)
        {
            m_pED = pED;
            m_pWD = pWD;
            m_xml = new CXmlBase(pED, pWD);
        }

        #endregion

        #region public method

        // CMF(AACS部)のバージョン
        public string CMFVersion
        {
            get { return m_cmfVersion; }
        }

        // BDCMFファイルを開き、General, Application, AACS を読む
        public bool Open(string path, bool forUpdate)
        {
            m_path = path;
            if (m_xml.Open(path) == false)
            {
                SetErrorMsg(CErrorDetail.FileAllocatorErrorCode.STS_EXCEPTION, MuxCommon.MuxStatusCode.STS_PRI_LOC_FILEALO, m_xml.GetErrorStr());
                return false;
            }
            XmlNode root = m_xml.GetDocument().DocumentElement;
            m_generalNode = m_xml.FindElement(root, "General");
            XmlNode app = m_xml.FindElement(root, "Application");
            m_aacsNode = m_xml.FindElement(root, "AACS");
            // AACS may be absent here; that fails only when UseAACS is true.
            if (m_generalNode == null || app == null)
            {
                SetErrorMsg(CErrorDetail.FileAllocatorErrorCode.STS_ALLOCATE_FAIL, MuxCommon.MuxStatusCode.STS_PRI_LOC_FILEALO, "Not found <General> or <Application> in the BD-CMF file.");
                return false;
            }
            m_cmfVersion      = GetElementText(m_generalNode, "CMFVersion");
            m_cmfType         = GetElementText(m_generalNode, "CMFType");
            m_contentCategory = GetElementText(m_generalNode, "ContentCategory");
            // true または 1 で使用
            m_isUseAACS = IsTrue(GetElementText(app, "UseAACS"));
            m_isUseBDP  = IsTrue(GetElementText(app, "UseBDP"));
            if (m_isUseAACS && m_aacsNode == null)
            {
                SetErrorMsg(CErrorDetail.FileAllocatorErrorCode.STS_ALLOCATE_FAIL, MuxCommon.MuxStatusCode.STS_PRI_LOC_FILEALO, "Not found <AACS> in the BD-CMF file.");
                return false;
            }
            return true;
        }

        // AACSファイルのアドレスとレイヤ情報を書き込み、保存する
        public bool Update()
        {
            // レイヤ情報: General/LayerInfo（レイヤ0のセクタ数、2層ならブレイク位置）
            XmlNode layer = m_xml.FindElement(m_generalNode, "LayerInfo");
            // LayerInfo is created when missing, so Update also works on files that lack it.
            if (layer == null) { layer = m_xml.InsertElement(m_generalNode, "LayerInfo"); }
            bool ret = (layer != null) && SetAttr(layer, "SectorCount", m_sectorCount);
            // The break attributes are written only for a positive break LBN; a value of 0 leaves
            // them out.
            if (ret && m_layerBreakLBN > 0)
            {
                ret = SetAttr(layer, "LayerBreakLBN", m_layerBreakLBN) && SetAttr(layer, "LayerBreakFileID", m_layerBreakFileID)
                   && (m_xml.InsertAttr(layer, "LayerBreakIsPTS", XmlConvert.ToString(m_layerBreakIsPTS)) != null);
            }
            // AACS/File ごとに Extent を書き直す（元ファイル、あれば AACS\DUPLICATE のバックアップ）
            if (ret && m_isUseAACS)
            {
                foreach (XmlNode file in m_aacsNode.SelectNodes("File"))
                {
                    XmlAttribute name = m_xml.FindAttribute(file, "Name");
                    // A File element without a Name is skipped and keeps its old extents.
                    if (name == null) { continue; }
                    XmlNode ext = m_xml.FindElement(file, "Extent");
                    // Existing Extent elements are removed one at a time, finding the first one
                    // again after each delete, so none remain when the loop ends.
                    while (ret && ext != null)
                    {
                        ret = m_xml.DeleteChildElement(file, ext);
                        ext = m_xml.FindElement(file, "Extent");
                    }
                    // A missing original or backup file adds nothing, so an entry can end with
                    // zero, one or two Extent elements, and the backup's element carries
                    // Backup="true".
                    ret = ret && InsertExtent(file, FindAACSFile(name.Value, false), false) && InsertExtent(file, FindAACSFile(name.Value, true), true);
                    if (!ret) { break; }
                }
            }
            if (!ret)
            {
                SetErrorMsg(CErrorDetail.FileAllocatorErrorCode.STS_EXCEPTION, MuxCommon.MuxStatusCode.STS_PRI_LOC_FILEALO, m_xml.GetErrorStr());
                return false;
            }
            // Close runs before Save, and a failure in either returns false.
            return Close() && Save();
        }

        public bool IsUseBDP(){ return m_isUseBDP; }

        #endregion

        #region protected method

        // 子要素のテキスト（ないときは ""）
        protected string GetElementText(XmlNode parent, string name)
        {
            XmlNode node = m_xml.FindElement(parent, name);
            // The text is trimmed, so surrounding whitespace does not affect tests such as
            // NumOfLayer or IsTrue.
            return (node == null) ? "" : node.InnerText.Trim();
        }

        protected static bool IsTrue(string text)
        {
            return text == "true" || text == "1";
        }

        protected bool SetAttr(XmlNode node, string name, uint value)
        {
            return m_xml.InsertAttr(node, name, value.ToString()) != null;
        }

        // Extent（PSN, LSN, バイト数）を追加する。ファイルがなければ何もしない
        protected bool InsertExtent(XmlNode fileNode, CAllocationFile pFile, bool back)
        {
            if (pFile == null) { return true; }
            XmlNode ext = m_xml.InsertElement(fileNode, "Extent");
            return (ext != null) && SetAttr(ext, "PSN", GetFilePSN(pFile)) && SetAttr(ext, "LSN", GetFileLSN(pFile))
                && (m_xml.InsertAttr(ext, "Size", GetFileSize(pFile).ToString()) != null)
                && (!back || m_xml.InsertAttr(ext, "Backup", "true") != null);
        }

        #endregion
    }
}
