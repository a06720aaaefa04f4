/*
 * Checks a BD-CMF file against the allocated disc and passes its CPS unit data to the allocator.
 * The private checks compare General/NumOfLayer, the NumOfCPSUnit count and the numbering of the
 * CPSUnit elements, the coverage of CPSUnit/Clip, and the AACS/File names with the disc. Each
 * check reports its first problem through CheckError and returns false. SetClipFileInfs then walks
 * every CPSUnit and gives each listed clip its unit number, relying on those checks for every No
 * and Name attribute and every clip it looks up.
 */
#region Using引用

using System;
using System.Collections;
using System.Xml;
using MuxCommon;

#endregion

namespace FileAllocator
{
	public partial class CBDCMFChecker : CBDCMFFile
    {
        #region public method

        /// <summary>
        /// CPSファイル情報、クリップファイル情報を設定
        /// </summary>
        public bool SetClipFileInfs()
        {
            // AACSを使わなければクリップにCPSユニットはない
            if (!IsUseAACS()) { return true; }
            foreach (XmlNode unit in m_aacsNode.SelectNodes("CPSUnit"))
            {
                // No is converted with Convert.ToUInt16, so a value above 65535 throws.
                ushort unitNo = Convert.ToUInt16(m_xml.FindAttribute(unit, "No").Value);
                foreach (XmlNode clip in unit.SelectNodes("Clip"))
                {
                    // 優先度0、セグメント・バリエーションなし、平文でない（SonyCMFの既定値と同じ）
                    CAllocationFile file = FindClip(m_xml.FindAttribute(clip, "Name").Value);
                    m_allocator.SetCPSFileInfo(file.FileId, unitNo, 0, 0xFF, 0xFF, false);
                }
            }
            return true;
        }

        #endregion

        #region private method

        // General/NumOfLayer がディスクの層数と一致する
        private bool CheckLayerNum()
        {
            string num = GetElementText(m_generalNode, "NumOfLayer");
            byte layers = m_allocator.VolumeManager.NumOfLayers;
            // The comparison is on text, so "02" does not match 2 layers.
            if (num != layers.ToString())
            {
                return CheckError(String.Format("NumOfLayer({0}) of the BD-CMF file does not match the number of layers ({1}).", num, layers));
            }
            return true;
        }

        // AACS/NumOfCPSUnit が CPSUnit 要素の数と一致し、CPSUnit の No が 1 から順に並ぶ
        private bool CheckNumOfCpsUnit()
        {
            string num = GetElementText(m_aacsNode, "NumOfCPSUnit");
            XmlNodeList units = m_aacsNode.SelectNodes("CPSUnit");
            if (num != units.Count.ToString())
            {
                return CheckError(String.Format("NumOfCPSUnit({0}) of the BD-CMF file does not match its CPSUnit elements ({1}).", num, units.Count));
            }
            for (int i = 0; i < units.Count; i++)
            {
                XmlAttribute no = m_xml.FindAttribute(units[i], "No");
                // Units must appear in document order 1, 2, 3 and so on; for example, No values 1
                // and 3 fail at the second unit.
                if (no == null || no.Value != (i + 1).ToString())
                {
                    return CheckError(String.Format("CPSUnit {0} of the BD-CMF file is not numbered {0}.", i + 1));
                }
            }
            return true;
        }

        // CPSUnit/Clip はディスクのクリップで、どのクリップもちょうど一度定義される
        private bool CheckClipDefine()
        {
            ArrayList defined = new ArrayList();
            foreach (XmlNode clip in m_aacsNode.SelectNodes("CPSUnit/Clip"))
            {
                XmlAttribute name = m_xml.FindAttribute(clip, "Name");
                CAllocationFile file = (name == null) ? null : FindClip(name.Value);
                if (file == null)
                {
                    return CheckError(String.Format("Clip {0} of the BD-CMF file is not a clip of the disc.", (name == null) ? "" : name.Value));
                }
                // Files are compared as objects, and FindClip returns the same object for the same
                // name, so a repeated Name is caught.
                if (defined.Contains(file))
                {
                    return CheckError(String.Format("Clip {0} is defined twice in the BD-CMF file.", name.Value));
                }
                defined.Add(file);
            }
            // Every defined clip is distinct and on the disc, so a count equal to m_clipCount
            // means all clips are covered; for example, 8 defined out of 10 reports 2 missing.
            if (defined.Count != m_clipCount)
            {
                return CheckError(String.Format("{0} of the {1} clips of the disc are not defined in the BD-CMF file.", m_clipCount - defined.Count, m_clipCount));
            }
            return true;
        }

        // AACS/File が名前を持ち、そのファイルがAACSディレクトリにある
        private bool CheckKeyElement()
        {
            foreach (XmlNode file in m_aacsNode.SelectNodes("File"))
            {
                XmlAttribute name = m_xml.FindAttribute(file, "Name");
                if (name == null || FindAACSFile(name.Value, false) == null)
                {
                    return CheckError(String.Format("The AACS file {0} of the BD-CMF file is not in the AACS directory.", (name == null) ? "" : name.Value));
                }
            }
            return true;
        }

        // 名前の一致するストリームファイル
        private CAllocationFile FindClip(string name)
        {
            foreach (CAllocationFile file in m_files)
            {
                // The match is case-sensitive and uses FileName only, and the first matching
                // stream file is returned.
                if (file.IsStreamFile && String.Compare(file.FileName, name) == 0) { return file; }
            }
            return null;
        }

        // チェックの誤りを通知する（常に false）
        private bool CheckError(string msg)
        {
            SetErrorMsg(CErrorDetail.FileAllocatorErrorCode.STS_ALLOCATE_FAIL, MuxStatusCode.STS_PRI_LOC_FILEALO, msg);
            return false;
        }

        #endregion
    }
}
