using System;
using System.IO;
using System.Reflection;

namespace FileAllocator
{
    public class CStaff
    {
        static public bool GetBusEncryptionEnabled(NewDataSet root)
        {
            bool ret = false;

            // False is returned when there is no CP_Info row or no flag is set.
            if (root.CP_Info.Count <= 0) {
                return false;
            }

            NewDataSet.CP_InfoRow cpInfoRow    = root.CP_Info[0];
            if (cpInfoRow == null) { 
                return false; 
            }

            NewDataSet.BDCMF_CP_InfoRow[]  bdcmfRows   = cpInfoRow.GetBDCMF_CP_InfoRows();
            NewDataSet.SonyCMF_CP_InfoRow[] sonyCmfRows = cpInfoRow.GetSonyCMF_CP_InfoRows();
	        // The BDCMF child row takes precedence. The SonyCMF row is consulted only when no
	        // BDCMF row exists, even if the BDCMF flag is null.
	        if (bdcmfRows.Length > 0) {
                if (bdcmfRows[0].IsBus_Encryption_EnabledNull() == false) { 
                    ret = bdcmfRows[0].Bus_Encryption_Enabled;
                }
            } else if (sonyCmfRows.Length > 0) {
                if (sonyCmfRows[0].IsBus_Encryption_EnabledNull() == false) { 
                    ret = sonyCmfRows[0].Bus_Encryption_Enabled;
                }
            }
            return ret;
        }

        // BD CMF file path ("" when none is given)
        public static string GetBDCmfPath(NewDataSet root)
        {
            NewDataSet.BDCMF_FilenameRow[] rows = root.FS_OutputFilename[0].GetBDCMF_FilenameRows();
            return (rows.Length > 0) ? rows[0].BDCMF : "";
        }

        // FAI file path of the BD CMF ("" when none is given)
        public static string GetBDCmfFaiPath(NewDataSet root)
        {
            NewDataSet.BDCMF_FilenameRow[] rows = root.FS_OutputFilename[0].GetBDCMF_FilenameRows();
            return (rows.Length > 0) ? rows[0].FAI : "";
        }

        // UCD file path ("" when none is given): layer 0 or 1 the SonyCMF file of that layer,
        // -1 the single file, taken from BDCMF_Filename when that row exists (as in
        // GetBusEncryptionEnabled, the BDCMF row takes precedence)
        public static string GetUCDPath(NewDataSet root, int layer)
        {
            NewDataSet.FS_OutputFilenameRow output = root.FS_OutputFilename[0];
            NewDataSet.BDCMF_FilenameRow[] bdRows = output.GetBDCMF_FilenameRows();
            if (layer < 0 && bdRows.Length > 0) {
                return bdRows[0].UCD;
            }
            NewDataSet.SonyCMF_FilenameRow[] rows = output.GetSonyCMF_FilenameRows();
            if (rows.Length <= 0) {
                return "";
            }
            if (layer == 0) {
                return rows[0].UCD_0;
            }
            if (layer == 1) {
                return rows[0].UCD_1;
            }
            return rows[0].UCD;
        }

        // 自身のパスを返す
        public static string GetMyPath()
        {
            return Assembly.GetExecutingAssembly().Location;
        }

        // 自身のフォルダを返す
        public static string GetMyFolder()
        {
            return Path.GetDirectoryName(FileAllocator.CStaff.GetMyPath());
        }
    }
}
