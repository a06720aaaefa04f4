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

            NewDataSet.BDCMF_CP_InfoRow[]  child1      = cpInfoRow.GetBDCMF_CP_InfoRows();
            NewDataSet.SonyCMF_CP_InfoRow[] child2      = cpInfoRow.GetSonyCMF_CP_InfoRows();
	        // The BDCMF child row takes precedence. The SonyCMF row is consulted only when no
	        // BDCMF row exists, even if the BDCMF flag is null.
	        if (child1.Length > 0) {
                if (child1[0].IsBus_Encryption_EnabledNull() == false) { 
                    ret = child1[0].Bus_Encryption_Enabled;
                }
            } else if (child2.Length > 0) {
                if (child2[0].IsBus_Encryption_EnabledNull() == false) { 
                    ret = child2[0].Bus_Encryption_Enabled;
                }
            }
            return ret;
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
