using System;
using System.Collections;

namespace FileAllocator
{

	internal static class FileAllocatorUtility {

		// true when the string is null or an even-length run of hex digits
		public static bool IsHexString(string id) {
			if (id == null)
				return true;
			if (id.Length % 2 > 0)
				return false;

			char[] chars = id.ToCharArray();
			for (int i = 0; i < chars.Length; i++) {
				char c = chars[i];
				bool isDigit = c >= '0' && c <= '9';
				bool isUpperHex = c >= 'A' && c <= 'F';
				bool isLowerHex = c >= 'a' && c <= 'f';
				if (!isDigit && !isUpperHex && !isLowerHex)
					return false;
			}
			return true;
		}

		// adds the map size of every file below the directory
		public static void AddMapSize(ref uint size, CVolumeManager pVolume, CAllocationDirectory pParent) {
			for (int i = 0; i < pParent.NumOfFilesAndDirectories; i++) {
				CAllocationFile pFile = pParent.GetDirectoryOrFile(i) as CAllocationFile;
				if (pFile != null) {
					string path = pVolume.GetLogicalFilePath(pFile);
					size += (uint)(path.Length + 4);
					size += (uint)(pFile.NumOfExtents * 10);
				}
				else {
					CAllocationDirectory pDir = pParent.GetDirectoryOrFile(i) as CAllocationDirectory;
					if (pDir != null)
						AddMapSize(ref size, pVolume, pDir);
				}
			}
		}

		// layer 0: stream files up to the layer break file, other layers: from it on
		public static int CountStreamFiles(ArrayList files, uint layerBreakFileID, byte layerNo) {
			int count = 0;

			if (layerNo == 0) {
				for (int i = 0; i < files.Count; i++) {
					CBaseFile pFile = files[i] as CBaseFile;
					if (pFile.FileType == (byte)CBaseFile.FILE_CHARACTERISTICS.FILE_CHAR_DIRECTORY)
						continue;

					if ((pFile as CAllocationFile).IsStreamFile)
						count++;
					if (layerBreakFileID == pFile.FileId)
						break;
				}
			}
			else {
				bool afterLayerBreak = false;
				for (int i = 0; i < files.Count; i++) {
					CBaseFile pFile = files[i] as CBaseFile;
					if (pFile.FileType == (byte)CBaseFile.FILE_CHARACTERISTICS.FILE_CHAR_DIRECTORY)
						continue;

					if (layerBreakFileID == pFile.FileId)
						afterLayerBreak = true;
					if (afterLayerBreak && (pFile as CAllocationFile).IsStreamFile)
						count++;
				}
			}

			return count;
		}

		/// <summary>
		/// Writes len/2 bytes, two hex characters each. An odd len drops the last character, and a
		/// short src makes Substring throw.
		/// </summary>
		public static void HexStringToBytes(string src, byte[] dst, int len) {
			for (int i = 0; i < len / 2; i++) {
				dst[i] = (byte)Convert.ToUInt16(src.Substring(i * 2, 2), 16);
			}
		}

		// true when the file is a usage file of the CP table entry: a file of the AACS directories
		public static bool IsUsageFile(CAllocationFile file) {
			return file.IsAACSFile;
		}

		// the file of the name in the AACS directory (back: in its DUPLICATE backup); null when none
		public static CAllocationFile FindAACSFile(ArrayList files, string name, bool back) {
			for (int i = 0; i < files.Count; i++) {
				CAllocationFile pFile = files[i] as CAllocationFile;
				if (pFile != null && pFile.IsAACSFile && pFile.IsBackUpFile == back && string.Compare(pFile.FileName, name) == 0)
					return pFile;
			}
			return null;
		}

		// the .cci files of the AACS directory (not the backup) ordered by CPS unit number; null when none
		public static ArrayList MakeCciFileList(ArrayList files) {
			ArrayList cciFiles = new ArrayList();
			for (int i = 0; i < files.Count; i++) {
				CAllocationFile pFile = files[i] as CAllocationFile;
				if (pFile != null && pFile.IsAACSFile && !pFile.IsBackUpFile && string.Compare(pFile.FileExt, ".cci") == 0)
					cciFiles.Add(pFile);
			}
			if (cciFiles.Count == 0)
				return null;
			cciFiles.Sort(new CCciUnitNoCompare());
			return cciFiles;
		}

		private class CCciUnitNoCompare : IComparer {
			public int Compare(object x, object y) {
				return (x as CAllocationFile).CpsUnitNo - (y as CAllocationFile).CpsUnitNo;
			}
		}
	}

}
