using MuxCommon;
using System.Collections;
using System.Xml.Schema;

namespace DBComp.dBparse
{
	/// <summary>
	/// Parser for wdx descriptions. It hands out the playlist collections held by CDBComp.
	/// </summary>
	internal class CwdxParse : CParseBase
	{
		private CDBComp	dbComp;

		public ArrayList GetArraySTime0ClipName()
		{
			// The live collection from dbComp is returned, not a copy, so changes made by callers
			// are seen by every other user.
			ArrayList arraySTime0ClipName = dbComp.m_ArraySTime0ClipName;
			return arraySTime0ClipName;
		}

		public CalPlayList[] GetEpMapPlayLists()
		{
			CalPlayList[] EpMapPlayLists = dbComp.m_EpMapPlayLists;
			return EpMapPlayLists;
		}

		public Hashtable GetPL_MarkLists()
		{
			Hashtable PL_MarkLists = dbComp.m_PL_MarkLists;
			return PL_MarkLists;
		}

		/* =========================================================================[+]
 		 * 機能		:	バリテーション時のCallBack関数　
 		 * 戻り値	:	なし
 		 * 　		:	XMLファイルのエラー
 		 * 内容		:	エラーメッセージを返す
 		 */
		/* =========================================================================[-]*/
		public	void ValidationCallBack (object sender, ValidationEventArgs args)
		{
			// Every validation event is raised as an XML parse error, and the severity is not
			// checked, so warnings also stop parsing.
			this.ThrowMuxErr(MuxStatusCode.MUXERR_XMLPARSE_ERROR, args.Message);
		}

	
		/* =========================================================================[+]
		* 機能		:	指定したPIDが指定したPID配列内にあることを判断	*/
		/* =========================================================================[-]*/
		private bool chkPIDTable(int[] pidTable, int key)

		{
			int iRtn = 0;					//返り値用

			// Linear search. An empty table always gives false.
			for (int i = 0; i < pidTable.Length; i++)
			{
				if (pidTable[i] == key)
				{
					iRtn = 1;
					break;
				}
			}
			return	(iRtn == 1);
		}
		
	}



}// namespace
