/*
 * Builds and queries a table of seamless connections between clips, read from the file-system
 * description. ReadFromFsDesc walks the previous rows of the first seamless connection unit and,
 * for each, its current-file-id rows, checking every id with CheckClip. AddListFsDesc then groups
 * the pairs into one CSeamlessConData per previous id. Each group holds its next ids and a
 * parallel list of layer-over flags taken from m_pAlloc. The getters look up groups by index or by
 * id. For missing entries they return UInt32.MaxValue, 0, false or null. m_pFsDesc, m_pAlloc and
 * m_pList are used without null checks, so they must be set before ReadFromFsDesc.
 */
using System;
using System.Collections;

namespace FileAllocator {
    // Clip alloc information in seamless connection
    public class CSeamlessConData {
        /// <summary>
        /// Previous clip id that keys this group. It is unique within m_pList because AddListFsDesc
        /// reuses an existing group.
        /// </summary>
        public uint m_nID;
        /// <summary>
        /// Set once from IsSeamlessMultiAngle when the group is created.
        /// </summary>
        public bool m_isSeamlessMA;
        /// <summary>
        /// Next ids stored as boxed uints and read back with Convert.ToUInt32. A group always holds
        /// at least one next id.
        /// </summary>
        public ArrayList m_pToList;
        /// <summary>
        /// Boxed bools at the same index as m_pToList. Both lists grow together, so any change must
        /// keep them the same length.
        /// </summary>
        public ArrayList m_pIsLayerOver;
        public CSeamlessConData() {
            m_nID = 0;
            m_isSeamlessMA = false;
            m_pToList = new ArrayList();
            m_pIsLayerOver = new ArrayList();
        }
    };

    // In stream array of seamless connection unit
    public partial class CSeamlessConUnit {
        public NewDataSet m_pFsDesc;
        public CAllocator m_pAlloc;
        /// <summary>
        /// One CSeamlessConData per distinct previous id, in the order first seen.
        /// </summary>
        public ArrayList m_pList;
        public CErrorDetail m_pError;

        public string m_errStr;


        public void SetError(CErrorDetail pError) {
            m_pError = pError;
        }
        public string GetLastError() {
            // m_pError is dereferenced directly, so SetError must come first.
            return m_pError.GetLastErrorDescription();
        }
        /// <summary>
        /// Reads only the first seamless connection unit. It returns -1 if any clip check fails, 0
        /// if there is none, and otherwise the number of previous-id groups. It does not clear
        /// m_pList first, so repeat calls add to it.
        /// </summary>
        public int ReadFromFsDesc() {

            if (m_pFsDesc.Seamless_connection_unit.Count <= 0) {
                return 0;
            }

            NewDataSet.PreviousRow[] pPrevRows;
            int nPrevLen;
            // Only unit 0 is read. Any further units are ignored.
            pPrevRows = m_pFsDesc.Seamless_connection_unit[0].GetPreviousRows();

            nPrevLen = pPrevRows.Length;

            for (int i = 0; i < nPrevLen; i++) {
                NewDataSet.Current_File_IDRow[] pCurRows;
                int nCurLen;

                uint nPrevID;
                nPrevID = pPrevRows[i].File_ID;
                // A failing check returns at once, leaving any pairs already added in m_pList.
                if (CheckClip(nPrevID) == false)
                    return -1;

                pCurRows = pPrevRows[i].GetCurrent_File_IDRows();

                nCurLen = pCurRows.Length;
                for (int j = 0; j < nCurLen; j++) {
                    uint nCurID;
                    nCurID = pCurRows[j].Current_File_ID_text;
                    if (CheckClip(nCurID) == false)
                        return -1;

                    AddListFsDesc(nPrevID, nCurID); // AddList
                }
            }

            // This counts groups, not pairs. For example, 1→{2,3} and 4→{2} return 2.
            return m_pList.Count;
        }

        public int GetPrevIDCount() {
            return m_pList.Count;
        }
        public int GetCurIDCount(int nPrevIdx) {
            int nCount;
            // An out-of-range index gives 0, the same as a missing group.
            if (nPrevIdx >= 0 && nPrevIdx < GetPrevIDCount()) {
                nCount = (m_pList[nPrevIdx] as CSeamlessConData).m_pToList.Count;
            } else {
                nCount = 0;
            }
            return nCount;
        }
        public uint GetPrevID(int nPrevIdx) {
            if (nPrevIdx >= 0 && nPrevIdx < GetPrevIDCount()) {
                // The index is a position in m_pList, not a clip id.
                return (m_pList[nPrevIdx] as CSeamlessConData).m_nID;
            }
            // UInt32.MaxValue marks an index out of range.
            return UInt32.MaxValue;
        }
        public uint GetCurID(int nPrevIdx, int nCurIdx) {
            if (nPrevIdx >= 0 && nPrevIdx < GetPrevIDCount()) {
                CSeamlessConData data;
                data = (m_pList[nPrevIdx] as CSeamlessConData);
                
                if (nCurIdx >= 0 && nCurIdx < data.m_pToList.Count) {
                    return Convert.ToUInt32(data.m_pToList[nCurIdx]);
                }
                // A bad next index and a bad previous index both yield UInt32.MaxValue.
                return UInt32.MaxValue;
            }
            return UInt32.MaxValue;
        }
        public ArrayList GetToIDs(uint nID) {
            // Returns null when nID is not a previous id. Otherwise it returns a new list, so
            // callers can change it without touching m_pList.
            CSeamlessConData data = FindPrevItem(nID);
            if (data == null)
                return null;

            ArrayList pResult = new ArrayList();

            int nCurLen;
            nCurLen = data.m_pToList.Count;
            for (int i = 0; i < nCurLen; i++) {
                pResult.Add(data.m_pToList[i]);
            }
            return pResult;
        }
        /// <summary>
        /// Each previous id is added at most once, even if it lists the same next id twice.
        /// </summary>
        public ArrayList GetFromIDs(uint nID) {
            int nPrevLen;
            nPrevLen = GetPrevIDCount();
            ArrayList pResult = new ArrayList();
            for (int i = 0; i < nPrevLen; i++) {
                CSeamlessConData data;
                int nCurLen;
                data = (m_pList[i] as CSeamlessConData);
                nCurLen = data.m_pToList.Count;
                for (int j = 0; j < nCurLen; j++) {
                    // For example, groups 1→{5,6} and 2→{5} queried with 5 return [1,2], in
                    // m_pList order.
                    if (Convert.ToUInt32(data.m_pToList[j]) == nID) {
                        pResult.Add(data.m_nID);
                        break;
                    }
                }
            }
            return pResult;
        }
        /// <summary>
        /// Returns false both for an unknown pair and for a pair whose stored flag is false.
        /// </summary>
        public bool IsLayerOver(uint nFromID, uint nToID) {
            int nPrevLen, nCurLen;
            CSeamlessConData pPrev;
            nPrevLen = GetPrevIDCount();
            for (int i = 0; i < nPrevLen; i++) {
                pPrev = m_pList[i] as CSeamlessConData;
                if (pPrev.m_nID != nFromID)
                    continue;
                nCurLen = GetCurIDCount(i);
                for (int j = 0; j < nCurLen; j++) {
                    if (Convert.ToUInt32(pPrev.m_pToList[j]) != nToID)
                        continue;
                    // The flag list is kept at the same index as m_pToList, so m_pIsLayerOver[j]
                    // belongs to next id j.
                    return Convert.ToBoolean(pPrev.m_pIsLayerOver[j]);
                }
            }
            return false;
        }

        public bool GetSeamlessMultiAngle(int nIdx) {
            int count = GetPrevIDCount();
            if (nIdx >= 0 && nIdx < count) {
                // Looks up by group index, not by clip id.
                return (m_pList[nIdx] as CSeamlessConData).m_isSeamlessMA;
            }

            return false;
        }

        /// <summary>
        /// Duplicate pairs are dropped, but the layer-over query still runs for each of them. The
        /// multi-angle flag is taken only when the group is first created.
        /// </summary>
        private void AddListFsDesc(uint nPrevID, uint nCurID) {
            CSeamlessConData item = FindPrevItem(nPrevID);
            // The allocator is queried before the duplicate check, so it is asked again for every
            // repeated pair.
            bool bIsLayerOver = m_pAlloc.IsLayerOver(nPrevID, nCurID);
            if (item == null) { // Item is not exist
                item = new CSeamlessConData();
                item.m_nID = nPrevID;
                item.m_isSeamlessMA = IsSeamlessMultiAngle(nPrevID);
                item.m_pToList.Add(nCurID);
                item.m_pIsLayerOver.Add(bIsLayerOver);
                m_pList.Add(item);
            } else {
                // A repeated next id keeps the flag recorded when the pair was first added.
                if (FindCurItem(item, nCurID) < 0) {
                    item.m_pToList.Add(nCurID);
                    item.m_pIsLayerOver.Add(bIsLayerOver);
                }
            }
        }

        /// <summary>
        /// Linear search returning the first group with the id, or null.
        /// </summary>
        private CSeamlessConData FindPrevItem(uint nID) {
            int nCount;
            nCount = m_pList.Count;
            for (int i = 0; i < nCount; i++) {
                CSeamlessConData data;
                data = m_pList[i] as CSeamlessConData;
                if (data.m_nID == nID) {
                    return data;
                }
            }
            return null;
        }
        private int FindCurItem(CSeamlessConData pData, uint nID) {
            int nCount;
            nCount = pData.m_pToList.Count;
            for (int i = 0; i < nCount; i++) {
                // Returns the position in m_pToList, which is also the index of the matching
                // layer-over flag.
                if (Convert.ToUInt32(pData.m_pToList[i]) == nID) {
                    return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// The first interleaved unit listing the id decides the result. A missing seamless-angle
        /// value counts as false.
        /// </summary>
        private bool IsSeamlessMultiAngle(uint nID) {
            int nIter;
            // Only the first physical directory structure is searched, and at least one such row
            // must exist.
            NewDataSet.Interleaved_unitRow[] rows = m_pFsDesc.Physical_dir_struct[0].GetInterleaved_unitRows();
            for (int nUnit = 0; nUnit < rows.Length; ++nUnit) {
                NewDataSet.Interleaved_File_IDRow[] childs = rows[nUnit].GetInterleaved_File_IDRows();
                for (nIter = 0; nIter < childs.Length; ++nIter) {
                    if (nID == childs[nIter].Interleaved_File_ID_text) {
                        NewDataSet.Interleaved_File_IDRow child = childs[nIter];
                        NewDataSet.Interleaved_unitRow unit = child.Interleaved_unitRow;
                        // The null check comes first because reading a null column from a typed
                        // data row throws.
                        if (!unit.IsSeamless_Angle_ChangeNull() && unit.Seamless_Angle_Change) {
                            return true;
                        }
                        return false;
                    }
                }
            }
            return false;
        }
    };
}
