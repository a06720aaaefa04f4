/*
 * Reads an extension-data section from XML into in-memory records, computes its lengths and
 * offsets, and writes it out in binary. Parse collects ID pairs and a matching list of data
 * blocks. Each block holds either picture-in-picture metadata or LPCM down-mix coefficients. Parse
 * then calls setOptionalVal, which walks the same structures to fill every length and
 * start-address field. Generate emits the header, entry table, padding and each block through
 * CGenerateBase, so Parse must run first. The byte counts in setOptionalVal, getLpcmMixLength and
 * getPipMetadataLength must match what Generate, writeLpcmMix and writePipMetaData write, or the
 * stored offsets point at the wrong bytes.
 */
using System;
using System.Collections;
using System.Xml;

namespace DBComp.dBparse;

/// <summary>
/// Holds one parsed section in m_ExData. The nested types declare their fields in the order the
/// write methods emit them, though some flags and small values are packed into shared words when
/// written.
/// </summary>
internal class CExtensionData : CParseBase
{
    /// <summary>
    /// One row of the entry table, written as 12 bytes: the two IDs read from XML, then the start
    /// offset and byte length of the data block at the same index, both filled by setOptionalVal.
    /// </summary>
    public class ExtDataEntry
    {
        public ushort ID1;

        public ushort ID2;

        public uint ext_data_start_address;

        public uint ext_data_length;
    }

    /// <summary>
    /// Empty base that lets data_blocks hold either PipMetaData or lpcm_down_mix_coefficient.
    /// setOptionalVal and Generate choose the handling by exact runtime type.
    /// </summary>
    public class DataBlock
    {
    }

    public struct ExtensionData
    {
        /// <summary>
        /// Bytes that follow this 4-byte field, up to the end of the last block, including the pad
        /// byte written after an LPCM block with an odd entry count.
        /// </summary>
        public uint length;

        /// <summary>
        /// Offset of the first data block counted from the first byte of the length field, which is
        /// why setOptionalVal adds 4.
        /// </summary>
        public uint data_block_start_address;

        public byte[] reserved_for_word_align;

        public byte number_of_ext_data_entries;

        public ExtDataEntry[] ext_data_entry;

        /// <summary>
        /// Padding words after the entry table; each one counts as 2 bytes in setOptionalVal.
        /// </summary>
        public ArrayList loop_Padding_word;

        /// <summary>
        /// Index i pairs with ext_data_entry[i]; Parse rejects input where the two counts differ.
        /// </summary>
        public DataBlock[] data_blocks;
    }

    /// <summary>
    /// Written as bits 11 and 10 of the header word in writePipMetaData. is_luma_key also decides
    /// which Select_luma_key form is parsed and written.
    /// </summary>
    public struct Flags
    {
        public bool is_luma_key;

        public bool trick_playing_flag;
    }

    /// <summary>
    /// Base for the two luma-key forms; each is written as 2 bytes, so the header size stays the
    /// same for either flag value.
    /// </summary>
    public class SelectLumaKey
    {
    }

    public class IsLumaKey1 : SelectLumaKey
    {
        public byte reserved_for_future_use;

        public byte upper_limit_luma_key;
    }

    public class IsLumaKey0 : SelectLumaKey
    {
        public ushort reserved_for_future_use;
    }

    /// <summary>
    /// Packed by writePipMetaData into one 32-bit word: horizontal position in 12 bits, vertical in
    /// 12, scale in 4, reserved in 4. Bits beyond those widths are masked off.
    /// </summary>
    public struct PipCompositionMetadata
    {
        public ushort pip_horizontal_position;

        public ushort pip_vertical_position;

        public byte pip_scale;

        public byte reserved_for_future_use;
    }

    /// <summary>
    /// Written as a 2-byte count followed by 8 bytes per pip_metadata entry.
    /// </summary>
    public struct MetadataBlockData
    {
        public ushort number_of_pip_metadata_entries;

        public PipMetadata[] pip_metadata;
    }

    /// <summary>
    /// Its length excludes its own 4-byte field. The write order is headers, then padding words,
    /// then one metadata_block per header.
    /// </summary>
    public class PipMetaData : DataBlock
    {
        public uint length;

        public ushort number_of_metadata_block_entries;

        public MetadataBlockHeader[] metadata_block_header;

        public ArrayList loop_Padding_word;

        public MetadataBlock[] metadata_block;
    }

    /// <summary>
    /// One entry, written as 19 bytes: the stream index byte, a 16-bit word with all sixteen phase
    /// flags, then the sixteen coefficient bytes.
    /// </summary>
    public class LoopLpcmDmixCoefficient
    {
        public byte ref_to_stream_index;

        public bool mixing_phase_for_ch1_to_left;

        public bool mixing_phase_for_ch2_to_left;

        public bool mixing_phase_for_ch3_to_left;

        public bool mixing_phase_for_ch4_to_left;

        public bool mixing_phase_for_ch5_to_left;

        public bool mixing_phase_for_ch6_to_left;

        public bool mixing_phase_for_ch7_to_left;

        public bool mixing_phase_for_ch8_to_left;

        public bool mixing_phase_for_ch1_to_right;

        public bool mixing_phase_for_ch2_to_right;

        public bool mixing_phase_for_ch3_to_right;

        public bool mixing_phase_for_ch4_to_right;

        public bool mixing_phase_for_ch5_to_right;

        public bool mixing_phase_for_ch6_to_right;

        public bool mixing_phase_for_ch7_to_right;

        public bool mixing_phase_for_ch8_to_right;

        public byte down_mix_coefficient_for_ch1_to_left;

        public byte down_mix_coefficient_for_ch2_to_left;

        public byte down_mix_coefficient_for_ch3_to_left;

        public byte down_mix_coefficient_for_ch4_to_left;

        public byte down_mix_coefficient_for_ch5_to_left;

        public byte down_mix_coefficient_for_ch6_to_left;

        public byte down_mix_coefficient_for_ch7_to_left;

        public byte down_mix_coefficient_for_ch8_to_left;

        public byte down_mix_coefficient_for_ch1_to_right;

        public byte down_mix_coefficient_for_ch2_to_right;

        public byte down_mix_coefficient_for_ch3_to_right;

        public byte down_mix_coefficient_for_ch4_to_right;

        public byte down_mix_coefficient_for_ch5_to_right;

        public byte down_mix_coefficient_for_ch6_to_right;

        public byte down_mix_coefficient_for_ch7_to_right;

        public byte down_mix_coefficient_for_ch8_to_right;
    }

    /// <summary>
    /// The length is set by getLpcmMixLength. It counts the entry-count field and the entries, but
    /// not this 4-byte length field.
    /// </summary>
    public class lpcm_down_mix_coefficient : DataBlock
    {
        public uint length;

        public ushort number_of_HDMV_LPCM_down_mix_coefficient_entries;

        public LoopLpcmDmixCoefficient[] HDMV_LPCM_down_mix_coefficient;
    }

    public class MetadataBlock
    {
        public MetadataBlockData metadata_block_data;

        public ArrayList loop_Padding_word;
    }

    /// <summary>
    /// Written as 14 bytes, the per-header size that getPipMetadataLength assumes.
    /// </summary>
    public class MetadataBlockHeader
    {
        public ushort ref_to_PlayItem_id;

        public byte ref_to_secondary_video_stream_id;

        public byte reserved_for_future_use_1;

        public byte pip_timeline_type;

        public Flags flags;

        public ushort reserved_for_word_align;

        public SelectLumaKey Select_luma_key;

        public ushort reserved_for_future_use_2;

        /// <summary>
        /// Offset of the matching metadata_block, counted from the first byte of the PipMetaData
        /// length field; set by getPipMetadataLength.
        /// </summary>
        public uint metadata_block_data_start_address;
    }

    /// <summary>
    /// Written as 8 bytes: the 4-byte time stamp and the packed composition word.
    /// </summary>
    public class PipMetadata
    {
        public uint pip_metadata_time_stamp;

        public PipCompositionMetadata pip_composition_metadata;
    }

    /// <summary>
    /// Filled by Parse and setOptionalVal, then read by Generate.
    /// </summary>
    private ExtensionData m_ExData;

    public CExtensionData(CParseBase pBase, MuxCommon.ErrorDelegate pED, MuxCommon.WarningDelegate pWD)
        : base(pBase, pED, pWD)
    {
    }

    /// <summary>
    /// Returns a copy of the struct. Its arrays and class instances are shared with m_ExData, so
    /// changes made through them reach the stored data, but assigning a struct field on the copy
    /// does not.
    /// </summary>
    public ExtensionData GetDBData()
    {
        return m_ExData;
    }

    /// <summary>
    /// Reads a pExtension_data element: ext_data_entry elements (ID1, ID2) and, pairing with
    /// them in order, data_blocks elements that each hold a PipMetaData or an
    /// lpcm_down_mix_coefficient. Lengths, addresses and counts are computed by setOptionalVal.
    /// </summary>
    public override void Parse()
    {
        XmlNode pNode = m_pCurrNode;
        ArrayList pEntries = get_Nodes(pNode, "ext_data_entry", byte.MaxValue);
        ArrayList pBlocks = get_Nodes(pNode, "data_blocks", byte.MaxValue);

        // Generate writes entry i's block at the address setOptionalVal records in entry i.
        if (pEntries.Count != pBlocks.Count)
        {
            ThrowMuxErr(MuxCommon.MuxStatusCode.MUXERR_XMLPARSE_ERROR, "pExtension_data: one data_blocks element per ext_data_entry");
        }
        // Always three reserved bytes, matching the 3 counted in setOptionalVal and the 3 written
        // by Generate.
        get_Bytes(pNode, "reserved_for_word_align", 3, ref m_ExData.reserved_for_word_align);
        // The count is stored in a single byte, as written by Generate.
        m_ExData.number_of_ext_data_entries = (byte)pEntries.Count;
        m_ExData.ext_data_entry = new ExtDataEntry[pEntries.Count];
        m_ExData.data_blocks = new DataBlock[pEntries.Count];
        for (int i = 0; i < pEntries.Count; i++)
        {
            m_ExData.ext_data_entry[i] = new ExtDataEntry();
            get_Value((XmlNode)pEntries[i], "ID1", m_pXMLItem.GetUInt, ref m_ExData.ext_data_entry[i].ID1);
            get_Value((XmlNode)pEntries[i], "ID2", m_pXMLItem.GetUInt, ref m_ExData.ext_data_entry[i].ID2);
            m_ExData.data_blocks[i] = parseDataBlock((XmlNode)pBlocks[i]);
        }
        m_ExData.loop_Padding_word = get_PaddingWords(pNode, "Padding_word");
        // Must run last, because it counts the entries, the padding words and every block filled
        // above.
        setOptionalVal();
    }

    private DataBlock parseDataBlock(XmlNode pNode)
    {
        // When both child forms are present, PipMetaData is taken and the LPCM child is ignored.
        XmlNode pTmpNode = search_Node(pNode, "PipMetaData");
        lpcm_down_mix_coefficient pLml;
        ArrayList pNodes;

        if (pTmpNode != null)
        {
            return parsePipMetaData(pTmpNode);
        }
        pTmpNode = search_Node(pNode, "lpcm_down_mix_coefficient");
        if (pTmpNode == null)
        {
            ThrowMuxErr(MuxCommon.MuxStatusCode.MUXERR_XMLPARSE_ERROR, "data_blocks: PipMetaData or lpcm_down_mix_coefficient expected");
        }
        pLml = new lpcm_down_mix_coefficient();
        pNodes = get_Nodes(pTmpNode, "HDMV_LPCM_down_mix_coefficient", ushort.MaxValue);
        pLml.HDMV_LPCM_down_mix_coefficient = new LoopLpcmDmixCoefficient[pNodes.Count];
        for (int i = 0; i < pNodes.Count; i++)
        {
            pLml.HDMV_LPCM_down_mix_coefficient[i] = (LoopLpcmDmixCoefficient)get_Fields((XmlNode)pNodes[i], new LoopLpcmDmixCoefficient());
        }
        // The entry count comes from the number of nodes read, so it always equals the array
        // length used by writeLpcmMix.
        pLml.number_of_HDMV_LPCM_down_mix_coefficient_entries = (ushort)pNodes.Count;
        return pLml;
    }

    /// <summary>
    /// metadata_block_header and metadata_block elements pair up in order. A header's
    /// Select_luma_key holds IsLumaKey1 when flags/is_luma_key is set, else IsLumaKey0, the form
    /// writePipMetaData writes for that flag.
    /// </summary>
    private PipMetaData parsePipMetaData(XmlNode pNode)
    {
        PipMetaData pMD = new PipMetaData();
        // Headers and blocks pair by position, so header i's start address points at block i.
        ArrayList pHeaders = get_Nodes(pNode, "metadata_block_header", ushort.MaxValue);
        ArrayList pBlocks = get_Nodes(pNode, "metadata_block", ushort.MaxValue);

        if (pHeaders.Count != pBlocks.Count)
        {
            ThrowMuxErr(MuxCommon.MuxStatusCode.MUXERR_XMLPARSE_ERROR, "PipMetaData: one metadata_block per metadata_block_header");
        }
        pMD.number_of_metadata_block_entries = (ushort)pHeaders.Count;
        pMD.metadata_block_header = new MetadataBlockHeader[pHeaders.Count];
        pMD.metadata_block = new MetadataBlock[pHeaders.Count];
        for (int i = 0; i < pHeaders.Count; i++)
        {
            XmlNode pHeaderNode = (XmlNode)pHeaders[i];
            MetadataBlockHeader header = new MetadataBlockHeader();
            get_Value(pHeaderNode, "ref_to_PlayItem_id", m_pXMLItem.GetUInt, ref header.ref_to_PlayItem_id);
            get_Value(pHeaderNode, "ref_to_secondary_video_stream_id", m_pXMLItem.GetByte, ref header.ref_to_secondary_video_stream_id);
            get_Value(pHeaderNode, "reserved_for_future_use_1", m_pXMLItem.GetReservedForFutureUse, ref header.reserved_for_future_use_1);
            get_Value(pHeaderNode, "pip_timeline_type", m_pXMLItem.GetByte, ref header.pip_timeline_type);
            header.flags = (Flags)get_Fields(search_Node(pHeaderNode, "flags"), new Flags());
            get_Value(pHeaderNode, "reserved_for_word_align", m_pXMLItem.GetReservedForFutureUse, ref header.reserved_for_word_align);
            get_Value(pHeaderNode, "reserved_for_future_use_2", m_pXMLItem.GetReservedForFutureUse, ref header.reserved_for_future_use_2);

            XmlNode pKeyNode = search_Node(pHeaderNode, "Select_luma_key");
            XmlNode pKey1 = search_Node(pKeyNode, "IsLumaKey1");
            XmlNode pKey0 = search_Node(pKeyNode, "IsLumaKey0");
            // Rejects the form that contradicts the flag: IsLumaKey0 when is_luma_key is set, or
            // IsLumaKey1 when it is clear.
            if (header.flags.is_luma_key ? pKey0 != null : pKey1 != null)
            {
                ThrowMuxErr(MuxCommon.MuxStatusCode.MUXERR_XMLPARSE_ERROR,
                    "metadata_block_header: Select_luma_key must be " + (header.flags.is_luma_key ? "IsLumaKey1" : "IsLumaKey0") + " for is_luma_key " + header.flags.is_luma_key);
            }
            if (header.flags.is_luma_key)
            {
                IsLumaKey1 key1 = new IsLumaKey1();
                get_Value(pKey1, "reserved_for_future_use", m_pXMLItem.GetReservedForFutureUse, ref key1.reserved_for_future_use);
                get_Value(pKey1, "upper_limit_luma_key", m_pXMLItem.GetByte, ref key1.upper_limit_luma_key);
                header.Select_luma_key = key1;
            }
            else
            {
                IsLumaKey0 key0 = new IsLumaKey0();
                get_Value(pKey0, "reserved_for_future_use", m_pXMLItem.GetReservedForFutureUse, ref key0.reserved_for_future_use);
                header.Select_luma_key = key0;
            }
            pMD.metadata_block_header[i] = header;

            XmlNode pBlockNode = (XmlNode)pBlocks[i];
            MetadataBlock block = new MetadataBlock();
            // The pip_metadata entries sit under the block's metadata_block_data child, not
            // directly under metadata_block.
            ArrayList pEntries = get_Nodes(search_Node(pBlockNode, "metadata_block_data"), "pip_metadata", ushort.MaxValue);
            block.metadata_block_data.pip_metadata = new PipMetadata[pEntries.Count];
            for (int j = 0; j < pEntries.Count; j++)
            {
                XmlNode pEntryNode = (XmlNode)pEntries[j];
                XmlNode pCompNode = search_Node(pEntryNode, "pip_composition_metadata");
                PipMetadata entry = new PipMetadata();
                get_Value(pEntryNode, "pip_metadata_time_stamp", m_pXMLItem.GetUInt32, ref entry.pip_metadata_time_stamp);
                get_Value(pCompNode, "pip_horizontal_position", m_pXMLItem.GetUInt, ref entry.pip_composition_metadata.pip_horizontal_position);
                get_Value(pCompNode, "pip_vertical_position", m_pXMLItem.GetUInt, ref entry.pip_composition_metadata.pip_vertical_position);
                get_Value(pCompNode, "pip_scale", m_pXMLItem.GetByte, ref entry.pip_composition_metadata.pip_scale);
                get_Value(pCompNode, "reserved_for_future_use", m_pXMLItem.GetReservedForFutureUse, ref entry.pip_composition_metadata.reserved_for_future_use);
                block.metadata_block_data.pip_metadata[j] = entry;
            }
            block.metadata_block_data.number_of_pip_metadata_entries = (ushort)pEntries.Count;
            // These per-block padding words follow that block's entries and add 2 bytes each to
            // the length.
            block.loop_Padding_word = get_PaddingWords(pBlockNode, "Padding_word");
            pMD.metadata_block[i] = block;
        }
        // Read last here, but writePipMetaData writes these padding words between the headers and
        // the blocks.
        pMD.loop_Padding_word = get_PaddingWords(pNode, "Padding_word");
        return pMD;
    }

    public bool Generate(CGenerateBase pGBase)
    {
        PipMetaData dataBlock = null;
        lpcm_down_mix_coefficient lpcm_down_mix_coefficient = null;
        // The lengths and addresses written here come from setOptionalVal; the values are only
        // correct after Parse has run.
        pGBase.set_integer(m_ExData.length);
        pGBase.set_integer(m_ExData.data_block_start_address);
        pGBase.set_reservedForFutureUse(m_ExData.reserved_for_word_align, 3u);
        pGBase.set_byte(m_ExData.number_of_ext_data_entries);
        // Four fields per entry, which setOptionalVal counts as 12 bytes.
        for (int i = 0; i < m_ExData.number_of_ext_data_entries; i++)
        {
            pGBase.set_integer(m_ExData.ext_data_entry[i].ID1);
            pGBase.set_integer(m_ExData.ext_data_entry[i].ID2);
            pGBase.set_integer(m_ExData.ext_data_entry[i].ext_data_start_address);
            pGBase.set_integer(m_ExData.ext_data_entry[i].ext_data_length);
        }
        pGBase.set_loopPaddingWord(m_ExData.loop_Padding_word);
        for (int i = 0; i < m_ExData.number_of_ext_data_entries; i++)
        {
            // Dispatch uses the exact type; a DataBlock of any other type is skipped and writes
            // nothing.
            if (m_ExData.data_blocks[i].GetType() == typeof(PipMetaData))
            {
                dataBlock = m_ExData.data_blocks[i] as PipMetaData;
                writePipMetaData(pGBase, dataBlock);
            }
            else if (m_ExData.data_blocks[i].GetType() == typeof(lpcm_down_mix_coefficient))
            {
                lpcm_down_mix_coefficient = m_ExData.data_blocks[i] as lpcm_down_mix_coefficient;
                writeLpcmMix(pGBase, lpcm_down_mix_coefficient);
                // An odd entry count gives an odd block size, so one pad byte follows. For
                // example, 3 entries give 2+57=59 bytes plus the 4-byte length field, 63 in total,
                // and the pad makes 64. setOptionalVal counts this byte in the section length but
                // not in ext_data_length.
                if (lpcm_down_mix_coefficient.number_of_HDMV_LPCM_down_mix_coefficient_entries % 2 == 1)
                {
                    pGBase.set_byte(0);
                }
            }
        }
        // Always returns true.
        return true;
    }

    /// <summary>
    /// Counts the 2-byte entry count plus 152 bits, which is 19 bytes, per entry; the 4-byte length
    /// field is excluded. For example, 2 entries give 2+38=40.
    /// </summary>
    private uint getLpcmMixLength(lpcm_down_mix_coefficient pLml)
    {
        uint result = 0u;
        result += 2u;
        result = result + (uint)(pLml.number_of_HDMV_LPCM_down_mix_coefficient_entries * 152 >> 3);
        return result;
    }

    private bool writeLpcmMix(CGenerateBase pGBase, lpcm_down_mix_coefficient pLml)
    {
        // flag is always true, so each "& flag" below leaves the boolean unchanged.
        bool flag = true;
        pGBase.set_integer(pLml.length);
        pGBase.set_integer(pLml.number_of_HDMV_LPCM_down_mix_coefficient_entries);
        for (int i = 0; i < pLml.number_of_HDMV_LPCM_down_mix_coefficient_entries; i++)
        {
            pGBase.set_byte(pLml.HDMV_LPCM_down_mix_coefficient[i].ref_to_stream_index);
            // ch1 to ch8 to-left map to bits 15 down to 8, and ch1 to ch8 to-right map to bits 7
            // down to 0. For example, only ch1_to_left and ch8_to_right set gives 0x8001.
            ushort phaseWord = 0;
            phaseWord = (ushort)(phaseWord | ((pLml.HDMV_LPCM_down_mix_coefficient[i].mixing_phase_for_ch1_to_left & flag ? 1 : 0) << 15));
            phaseWord = (ushort)(phaseWord | ((pLml.HDMV_LPCM_down_mix_coefficient[i].mixing_phase_for_ch2_to_left & flag ? 1 : 0) << 14));
            phaseWord = (ushort)(phaseWord | ((pLml.HDMV_LPCM_down_mix_coefficient[i].mixing_phase_for_ch3_to_left & flag ? 1 : 0) << 13));
            phaseWord = (ushort)(phaseWord | ((pLml.HDMV_LPCM_down_mix_coefficient[i].mixing_phase_for_ch4_to_left & flag ? 1 : 0) << 12));
            phaseWord = (ushort)(phaseWord | ((pLml.HDMV_LPCM_down_mix_coefficient[i].mixing_phase_for_ch5_to_left & flag ? 1 : 0) << 11));
            phaseWord = (ushort)(phaseWord | ((pLml.HDMV_LPCM_down_mix_coefficient[i].mixing_phase_for_ch6_to_left & flag ? 1 : 0) << 10));
            phaseWord = (ushort)(phaseWord | ((pLml.HDMV_LPCM_down_mix_coefficient[i].mixing_phase_for_ch7_to_left & flag ? 1 : 0) << 9));
            phaseWord = (ushort)(phaseWord | ((pLml.HDMV_LPCM_down_mix_coefficient[i].mixing_phase_for_ch8_to_left & flag ? 1 : 0) << 8));
            phaseWord = (ushort)(phaseWord | ((pLml.HDMV_LPCM_down_mix_coefficient[i].mixing_phase_for_ch1_to_right & flag ? 1 : 0) << 7));
            phaseWord = (ushort)(phaseWord | ((pLml.HDMV_LPCM_down_mix_coefficient[i].mixing_phase_for_ch2_to_right & flag ? 1 : 0) << 6));
            phaseWord = (ushort)(phaseWord | ((pLml.HDMV_LPCM_down_mix_coefficient[i].mixing_phase_for_ch3_to_right & flag ? 1 : 0) << 5));
            phaseWord = (ushort)(phaseWord | ((pLml.HDMV_LPCM_down_mix_coefficient[i].mixing_phase_for_ch4_to_right & flag ? 1 : 0) << 4));
            phaseWord = (ushort)(phaseWord | ((pLml.HDMV_LPCM_down_mix_coefficient[i].mixing_phase_for_ch5_to_right & flag ? 1 : 0) << 3));
            phaseWord = (ushort)(phaseWord | ((pLml.HDMV_LPCM_down_mix_coefficient[i].mixing_phase_for_ch6_to_right & flag ? 1 : 0) << 2));
            phaseWord = (ushort)(phaseWord | ((pLml.HDMV_LPCM_down_mix_coefficient[i].mixing_phase_for_ch7_to_right & flag ? 1 : 0) << 1));
            phaseWord = (ushort)(phaseWord | (pLml.HDMV_LPCM_down_mix_coefficient[i].mixing_phase_for_ch8_to_right & flag ? 1 : 0));
            pGBase.set_integer(phaseWord);
            // Sixteen coefficient bytes follow: the eight to-left values, then the eight to-right
            // values, completing the 19 bytes per entry.
            pGBase.set_byte(pLml.HDMV_LPCM_down_mix_coefficient[i].down_mix_coefficient_for_ch1_to_left);
            pGBase.set_byte(pLml.HDMV_LPCM_down_mix_coefficient[i].down_mix_coefficient_for_ch2_to_left);
            pGBase.set_byte(pLml.HDMV_LPCM_down_mix_coefficient[i].down_mix_coefficient_for_ch3_to_left);
            pGBase.set_byte(pLml.HDMV_LPCM_down_mix_coefficient[i].down_mix_coefficient_for_ch4_to_left);
            pGBase.set_byte(pLml.HDMV_LPCM_down_mix_coefficient[i].down_mix_coefficient_for_ch5_to_left);
            pGBase.set_byte(pLml.HDMV_LPCM_down_mix_coefficient[i].down_mix_coefficient_for_ch6_to_left);
            pGBase.set_byte(pLml.HDMV_LPCM_down_mix_coefficient[i].down_mix_coefficient_for_ch7_to_left);
            pGBase.set_byte(pLml.HDMV_LPCM_down_mix_coefficient[i].down_mix_coefficient_for_ch8_to_left);
            pGBase.set_byte(pLml.HDMV_LPCM_down_mix_coefficient[i].down_mix_coefficient_for_ch1_to_right);
            pGBase.set_byte(pLml.HDMV_LPCM_down_mix_coefficient[i].down_mix_coefficient_for_ch2_to_right);
            pGBase.set_byte(pLml.HDMV_LPCM_down_mix_coefficient[i].down_mix_coefficient_for_ch3_to_right);
            pGBase.set_byte(pLml.HDMV_LPCM_down_mix_coefficient[i].down_mix_coefficient_for_ch4_to_right);
            pGBase.set_byte(pLml.HDMV_LPCM_down_mix_coefficient[i].down_mix_coefficient_for_ch5_to_right);
            pGBase.set_byte(pLml.HDMV_LPCM_down_mix_coefficient[i].down_mix_coefficient_for_ch6_to_right);
            pGBase.set_byte(pLml.HDMV_LPCM_down_mix_coefficient[i].down_mix_coefficient_for_ch7_to_right);
            pGBase.set_byte(pLml.HDMV_LPCM_down_mix_coefficient[i].down_mix_coefficient_for_ch8_to_right);
        }
        return true;
    }

    /// <summary>
    /// Computes every length and offset from the parsed structures. The totals exclude the 4-byte
    /// section length field, and offsets add 4 so they count from that field's first byte. Returns
    /// true in every case.
    /// </summary>
    private bool setOptionalVal()
    {
        uint sectionLength = 0u;
        uint blockAddress = 0u;
        uint blockLength = 0u;
        PipMetaData dataBlock = null;
        lpcm_down_mix_coefficient lpcm_down_mix_coefficient = null;
        // data_block_start_address takes 4 bytes, the reserved bytes take 3, and the entry count
        // takes 1.
        sectionLength += 4;
        sectionLength += 3;
        sectionLength++;
        // Example: one entry and no padding give 4+3+1+12=20, so the first block starts at offset
        // 24.
        sectionLength += m_ExData.number_of_ext_data_entries * 12u;
        sectionLength += (uint)(m_ExData.loop_Padding_word.Count * 2);
        m_ExData.data_block_start_address = sectionLength + 4;
        blockAddress = m_ExData.data_block_start_address;
        for (int i = 0; i < m_ExData.data_blocks.Length; i++)
        {
            // Each block starts where the previous block, including any pad byte, ended.
            m_ExData.ext_data_entry[i].ext_data_start_address = blockAddress;
            if (m_ExData.data_blocks[i].GetType() == typeof(PipMetaData))
            {
                dataBlock = m_ExData.data_blocks[i] as PipMetaData;
                dataBlock.length = getPipMetadataLength(dataBlock);
                // Adds the block body plus its own 4-byte length field.
                sectionLength += dataBlock.length + 4;
                blockLength = dataBlock.length + 4;
            }
            else if (m_ExData.data_blocks[i].GetType() == typeof(lpcm_down_mix_coefficient))
            {
                lpcm_down_mix_coefficient = m_ExData.data_blocks[i] as lpcm_down_mix_coefficient;
                lpcm_down_mix_coefficient.length = getLpcmMixLength(lpcm_down_mix_coefficient);
                sectionLength += lpcm_down_mix_coefficient.length + 4;
                blockLength = lpcm_down_mix_coefficient.length + 4;
                // Matches the pad byte Generate writes after an LPCM block with an odd entry
                // count.
                if (lpcm_down_mix_coefficient.number_of_HDMV_LPCM_down_mix_coefficient_entries % 2 == 1)
                {
                    sectionLength++;
                }
            }
            // sectionLength excludes the section's length field, so adding 4 gives the next block's offset
            // in the same frame as data_block_start_address.
            blockAddress = sectionLength + 4;
            // The recorded length covers the length field and the body, but not the pad byte.
            m_ExData.ext_data_entry[i].ext_data_length = blockLength;
        }
        // Counts everything after the section length field, including pad bytes.
        m_ExData.length = sectionLength;
        return true;
    }

    private bool writePipMetaData(CGenerateBase pGBase, PipMetaData pMD)
    {
        bool result = true;
        MetadataBlockHeader metadataBlockHeader = null;
        pGBase.set_integer(pMD.length);
        pGBase.set_integer(pMD.number_of_metadata_block_entries);
        for (int i = 0; i < pMD.number_of_metadata_block_entries; i++)
        {
            metadataBlockHeader = pMD.metadata_block_header[i];
            pGBase.set_integer(metadataBlockHeader.ref_to_PlayItem_id);
            pGBase.set_byte(metadataBlockHeader.ref_to_secondary_video_stream_id);
            // The one-byte reserved field written here keeps the header at the 14 bytes assumed by
            // getPipMetadataLength.
            pGBase.set_reservedForFutureUse(metadataBlockHeader.reserved_for_future_use_1);
            ushort oneWord = 0;
            // Packs the timeline type into bits 15 to 12, is_luma_key into bit 11,
            // trick_playing_flag into bit 10 and reserved_for_word_align into bits 9 to 0. For
            // example, timeline type 3, luma key set, trick flag clear and reserved 0 give 0x3800.
            oneWord = (ushort)((uint)((metadataBlockHeader.pip_timeline_type << 12) & 0xF000u) | (uint)(((metadataBlockHeader.flags.is_luma_key ? 1u : 0u) << 11) & 0x800u) | (uint)(((metadataBlockHeader.flags.trick_playing_flag ? 1u : 0u) << 10) & 0x400u) | (metadataBlockHeader.reserved_for_word_align & 0x3FFu));
            pGBase.set_integer(oneWord);
            // result is true here, so this tests is_luma_key. The cast relies on Parse having
            // stored the luma-key form that matches the flag.
            if (metadataBlockHeader.flags.is_luma_key == result)
            {
                IsLumaKey1 isLumaKey1 = metadataBlockHeader.Select_luma_key as IsLumaKey1;
                pGBase.set_byte(isLumaKey1.reserved_for_future_use);
                pGBase.set_byte(isLumaKey1.upper_limit_luma_key);
            }
            else
            {
                IsLumaKey0 isLumaKey0 = metadataBlockHeader.Select_luma_key as IsLumaKey0;
                pGBase.set_integer(isLumaKey0.reserved_for_future_use);
            }
            // These last two fields bring the header to 14 bytes: 2+1+1+2+2+2+4.
            pGBase.set_integer(metadataBlockHeader.reserved_for_future_use_2);
            pGBase.set_integer(metadataBlockHeader.metadata_block_data_start_address);
        }
        // These padding words sit between the headers and the first block. getPipMetadataLength
        // counts them before computing the first block address.
        pGBase.set_loopPaddingWord(pMD.loop_Padding_word);
        for (int j = 0; j < pMD.number_of_metadata_block_entries; j++)
        {
            ref MetadataBlockData metadata_block_data = ref pMD.metadata_block[j].metadata_block_data;
            pGBase.set_integer(pMD.metadata_block[j].metadata_block_data.number_of_pip_metadata_entries);
            for (int k = 0; k < metadata_block_data.number_of_pip_metadata_entries; k++)
            {
                pGBase.set_integer(metadata_block_data.pip_metadata[k].pip_metadata_time_stamp);
                uint oneDWord = 0u;
                ref PipCompositionMetadata pip_composition_metadata = ref metadata_block_data.pip_metadata[k].pip_composition_metadata;
                // Horizontal position goes into bits 31 to 20, vertical into bits 19 to 8, scale
                // into bits 7 to 4 and reserved into bits 3 to 0. For example, horizontal 100,
                // vertical 50, scale 1 and reserved 0 give 0x06403210.
                oneDWord = (uint)((pip_composition_metadata.pip_horizontal_position << 20) & -1048576L);
                oneDWord = (uint)((int)oneDWord | ((pip_composition_metadata.pip_vertical_position << 8) & 0xFFF00));
                oneDWord = (uint)((int)oneDWord | ((pip_composition_metadata.pip_scale << 4) & 0xF0));
                oneDWord = (uint)((int)oneDWord | (pip_composition_metadata.reserved_for_future_use & 0xFu));
                pGBase.set_integer(oneDWord);
            }
            // Each block's own padding follows its entries, as counted in getPipMetadataLength.
            pGBase.set_loopPaddingWord(pMD.metadata_block[j].loop_Padding_word);
        }
        return true;
    }

    /// <summary>
    /// Returns the body size, excluding the 4-byte length field, and as a side effect stores each
    /// header's metadata_block_data_start_address. For example, one header with no padding whose
    /// block has 2 entries: 2+14=16, the block starts at 20, and the total is 16+2+16=34.
    /// </summary>
    private uint getPipMetadataLength(PipMetaData pPipMetaData)
    {
        uint blockLength = 0u;
        MetadataBlock metadataBlock = null;
        blockLength += 2;
        blockLength += pPipMetaData.number_of_metadata_block_entries * 14u;
        blockLength += (uint)(pPipMetaData.loop_Padding_word.Count * 2);
        for (int i = 0; i < pPipMetaData.number_of_metadata_block_entries; i++)
        {
            // Adds 4 so the offset counts from the first byte of the length field that precedes
            // this body.
            pPipMetaData.metadata_block_header[i].metadata_block_data_start_address = blockLength + 4;
            metadataBlock = pPipMetaData.metadata_block[i];
            blockLength += 2;
            blockLength += metadataBlock.metadata_block_data.number_of_pip_metadata_entries * 8u;
            blockLength += (uint)(pPipMetaData.metadata_block[i].loop_Padding_word.Count * 2);
        }
        return blockLength;
    }
}
