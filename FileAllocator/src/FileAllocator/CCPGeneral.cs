/*
 * Holds the general CP table values as public fields that callers fill in and read directly, with
 * no behaviour beyond setting defaults.
 */
using System;
using MuxCommon;


namespace FileAllocator
{
    /// <summary>
    /// CPInfo General
    /// </summary>
    public class CCPGeneral
    {
        public string CPTBL_Version;
        public byte Layer_Type;       // 1..SingleLayer 2..DualLayer
        public byte Current_Layer;
        public byte Disc_Capacity;
        public byte BCA_Flag;
        public byte CP_mode;         // 1..CPS_Unitがひとつ, 2..ふたつ
        public string Unique_ID;
        public byte Region_Code;
        public UInt32 Size_of_Location_Block;
        public UInt32 Size_of_Encryption_Block_Header;
        public UInt32 Size_of_Encryption_Block_Entry;

        /// <summary>
        /// Every field starts at zero or null, so until it is filled in, a zero Layer_Type or
        /// CP_mode matches neither coded value 1 nor 2.
        /// </summary>
        public CCPGeneral()
        {
            CPTBL_Version = null;
            Layer_Type = 0;     //1..SingleLayer 2..DualLayer
            Current_Layer = 0;
            Disc_Capacity = 0;
            BCA_Flag = 0;
            CP_mode = 0;        //1..CPS_Unitがひとつ, 2..ふたつ
            Unique_ID = null;
            Region_Code = 0;
            Size_of_Location_Block = 0;
            Size_of_Encryption_Block_Header = 0;
            Size_of_Encryption_Block_Entry = 0;
        }
    }
}
