/*
 * Reads three values from the header of a binary file through CBinFile's open, seek and read
 * calls: a 32-bit start address at offset 0, a flag from bit 15 of the 32-bit value at offset 16,
 * and a 16-bit CPS unit count at that start address. Each step runs only if the one before it
 * succeeded. GetUKOffset and GetCPSUnitCount report what the last ReadInfo stored.
 */
using System;
using DM_Hash;
using MuxCommon;

namespace FileAllocator
{
    public class CUKInfFile : CBinFile
    {
        //member
        private UInt32 m_UKBStartAddr;               //UKBの開始位置
        private UInt16 m_NumOfCPSUnit;               //CPS Unit数
        private bool m_Use_SKB_Flag;                 //SKB保存フラグ

        //constructor
        //================================================================================
        //■        機能 : CUKInfFile constructor
        //■       引数 : ErrorDelegate pED,WarningDelegate pWD
        //■     戻り値 : none
        //================================================================================
        public CUKInfFile(ErrorDelegate pED, WarningDelegate pWD)
            : base(pED, pWD)
        {
        }
        //メソッド
        //================================================================================
        //■        機能 : ReadInfo
        //■       引数 : なし
        //■     戻り値 : bool
        //================================================================================
        public bool ReadInfo()
        {
            bool Result;
            UInt32 uiValue = 0;
            UInt16 usValue = 0;

            //ファイルオープン
            if (!OpenRead())
            {
                return false;
            }
            //UKBStartAddrを取得
            Result = Read32(ref uiValue);
            if (Result)
            {
                m_UKBStartAddr = uiValue;
                //Common Primary Table Infoへ
                Result = Seek(16);
                if (Result)
                {
                    //Usatge Type   : 1 bit   b15 = 0 SKB usage, b15 = 1 SKBs are copied into TDMA
                    Result = Read32(ref uiValue);
                    if (Result)
                    {
                        // The shift binds tighter than &, so this tests bit 15; for example, 32768
                        // gives true.
                        m_Use_SKB_Flag = (uiValue >> 15 & 0x1) != 0;
                        //UKB
                        Result = Seek(m_UKBStartAddr);
                        if (Result)
                        {
                            //NumOfCSPUnit
                            Result = Read16(ref usValue);
                            if (Result)
                            {
                                m_NumOfCPSUnit = usValue;
                            }
                        }
                    }
                }
            }
            //ファイルクローズ
            Close();
            return Result;
        }
        //================================================================================
        //■        機能 : GetUKOffset
        //■       引数 : なし
        //■     戻り値 : UInt32
        //================================================================================
        public UInt32 GetUKOffset()
        {
            // A start address of 0, whether read as 0 or never read, is reported as 0 rather than
            // 16. Otherwise the offset is 16 bytes past the start; for example, 64 gives 80.
            if (m_UKBStartAddr == 0)
            {
                return 0;
            }
            return (m_UKBStartAddr + 16);
        }
        //================================================================================
        //■        機能 : GetCPSUnitCount
        //■       引数 : なし
        //■     戻り値 : UInt16
        //================================================================================
        public UInt16 GetCPSUnitCount()
        {
            return m_NumOfCPSUnit;
        }
    }
}
