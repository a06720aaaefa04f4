/*
 * Converts the text of XML nodes into strings, numbers and byte arrays, writing each result to the
 * caller's ref argument. Most getters first copy the node's InnerText into the shared m_pString
 * through GetTextValue, then convert it with System.Convert (decimal or base 16). GetString()
 * afterwards returns the text of the most recent read. GetAttributeValue fills m_pString from an
 * attribute instead. Conversion failures escape as .NET exceptions, except in GetDigitString,
 * which maps them to MUX errors.
 */
using System;
using System.Xml.Schema;
using MuxCommon;
using System.Xml;

class CXMLItem : CMuxBase
	{
		private int				m_iNum;
		/// <summary>
		/// Shared by every getter and overwritten on each read, so GetString() only reflects the
		/// latest call.
		/// </summary>
		private string				m_pString;
		private XmlNodeList			m_pNodeList;
		private XmlNodeType			m_NodeType;
		private XmlNode				m_pChild;

    public CXMLItem(ErrorDelegate pED, WarningDelegate pWD): base(pED, pWD)
	{
		m_iNum = 0;
		m_pString = null;
		m_pNodeList = null;
		m_pChild = null;
	}

	public void GetString(XmlNode pNode, ref string ppString)
	{
		/* Get		Text Value	*/
		if (this.GetTextValue(pNode))
		{
			ppString = this.m_pString;
		}
	}
	
	public string GetString()
	{
		return	this.m_pString;
	}

	public void GetDigitString(XmlNode pNode, ref string ppString)
	{
		Exception	excptn;
		MuxStatusCode	err;

		excptn = null;

		if (this.GetTextValue(pNode))
		{
			try
			{
				// The parsed value is discarded: this only checks that the text is an unsigned
				// 32-bit decimal. The text itself is kept, so "007" stays "007"; "7a" throws
				// FormatException and is reported as MUXERR_FAILED.
				System.UInt32 uiValue = System.Convert.ToUInt32(m_pString);
				/* Get		Text Value	*/
					ppString = m_pString;
			}
			catch(MuxApplicationException e)
			{
				throw e;				// send to next laver
			}
			catch(Exception e)
			{
				excptn = e;

				err = MuxStatusCode.MUXERR_FAILED;

				if (excptn.GetType() == typeof(System.FormatException))
				{
						err = MuxStatusCode.MUXERR_FAILED;
				}
				else if (excptn.GetType() == typeof(System.Xml.XmlException))
				{
					err =  MuxStatusCode.MUXERR_XMLPARSE_ERROR;
				}
				else
				{
					err = MuxStatusCode.MUXERR_FAILED;					/* default */
				}
				this.ThrowMuxErr(err, excptn.Message);
			}
		}
	}

	public void GetByte(XmlNode pNode, ref byte pVal)
	{
		/* Get		Text Value	*/
		if (this.GetTextValue(pNode))
		{
			pVal = System.Convert.ToByte(m_pString);
		}
	}

	public void GetUInt(XmlNode pNode, ref ushort pVal)
	{
		/* Get		Text Value	*/
		if (this.GetTextValue(pNode))
		{
			pVal = (System.Convert.ToUInt16(m_pString));
		}
	}

	public void GetUInt32(XmlNode pNode, ref uint pVal)
	{
		/* Get		Text Value	*/
		if (this.GetTextValue(pNode))
		{
			// get_DecToInt gives 0 when m_pString is null instead of converting.
			pVal = this.get_DecToInt();
		}
	}

	/// <summary>
	/// Keeps the attribute's text in m_pString (null when the node has no such attribute) and
	/// sets pVal to its value when the text is a decimal number.
	/// </summary>
	public void GetAttributeValue(XmlNode pNode, string pAttrName, ref int pVal)
	{
		// Attributes is null for nodes that are not elements, so such nodes count as having no
		// attribute.
		XmlAttribute pAttr = (pNode.Attributes != null) ? pNode.Attributes[pAttrName] : null;
		int iVal;

		m_pString = (pAttr != null) ? pAttr.Value : null;
		// m_pString keeps the raw text even when it is not a number, so a name like "00001" can
		// still be read back through GetString().
		if (m_pString != null && int.TryParse(m_pString, out iVal))
		{
			pVal = iVal;
		}
	}

	public void GetBoolean(XmlNode pNode, ref bool pVal)
	{
		/* Get		Text Value	*/
		pVal = XmlConvert.ToBoolean(pNode.InnerText);
	}

	public void GetHexBinary(XmlNode pNode, ref byte pVal)
	{
		if (this.GetTextValue(pNode))
		{
			// Only the first two hex digits are read: "A5FF" gives 0xA5.
			pVal = System.Convert.ToByte(m_pString.Substring(0,2),16);
		}
	}

	public void GetHexBinary(XmlNode pNode, ref byte[] pBuff)
	{
		if (this.GetTextValue(pNode))
		{
			int	i;
			// One byte per two hex digits, so an odd trailing digit is ignored: "ABC" gives { 0xAB
			// }.
			int	tmpLength = m_pString.Length >> 1;

			pBuff = new byte[tmpLength];
			pBuff.Initialize();

			for (i = 0; i < tmpLength; ++i)
			{
				pBuff[i] = System.Convert.ToByte(m_pString.Substring(i*2,2),16);
			}
		}
	}

	public void GetReservedForWordAllign(XmlNode pNode, ref ushort pVal)
	{
		if (this.GetTextValue(pNode))
		{
			// Parsed as 32 bits, then truncated: "12345" gives 0x2345.
			pVal = (ushort)(System.Convert.ToUInt32(m_pString,16));
		}
	}

	public void GetReservedForFutureUse(XmlNode pNode, ref ulong pVal)
	{
		if (this.GetTextValue(pNode))
		{
			int	length;

			length = m_pString.Length;
			// An odd digit count drops the last digit: "ABC" is read as "AB", giving 0xAB. Too
			// many digits for the type throws OverflowException.
			if ((length % 2) != 0)
			{
				length--;
			}

			pVal = System.Convert.ToUInt64(m_pString.Substring(0, length),16);
		}
	}

	public void GetReservedForFutureUse(XmlNode pNode, ref uint pVal)
	{
		if (this.GetTextValue(pNode))
		{
			int	length;

			length = m_pString.Length;
			if ((length % 2) != 0)
			{
				length--;
			}

			pVal = System.Convert.ToUInt32(m_pString.Substring(0, length),16);
		}
	}

	public void GetReservedForFutureUse(XmlNode pNode, ref ushort pVal)
	{
		if (this.GetTextValue(pNode))
		{
			int	length;
			length = m_pString.Length;
			if ((length % 2) != 0)
			{
				length--;
			}

			pVal = System.Convert.ToUInt16(m_pString.Substring(0,length),16);
		}
	}

	public void GetReservedForFutureUse(XmlNode pNode, ref byte pVal)
	{
		if (this.GetTextValue(pNode))
		{
			int	length;

			length = m_pString.Length;
			if ((length % 2) != 0)
			{
				length--;
			}

			pVal = System.Convert.ToByte(m_pString.Substring(0, length),16);
		}
	}

	public void GetReservedForFutureUse(XmlNode pNode, ref byte[] pBuff)
	{
		GetHexBinary(pNode, ref pBuff);
	}

	public void GetPaddingWord(XmlNode pNode,  ref ushort pPaddingWord)
	{
		/* Get		Text Value	*/
		if (this.GetTextValue(pNode))
		{
			// The first two hex digits become the high byte and the next two the low byte: "12AB"
			// gives 0x12AB. Fewer than four characters make Substring throw.
			pPaddingWord = (ushort)(System.Convert.ToUInt32(m_pString.Substring(0,2),16));
			pPaddingWord = (ushort)(pPaddingWord<<8|System.Convert.ToUInt32(m_pString.Substring(2,2),16));
		}
	}

	private uint get_DecToInt()
	{
		uint uiTemp = 0;
		if (m_pString != null)
		{
		uiTemp =System.Convert.ToUInt32(m_pString);
		}
		return	uiTemp;
	}

	bool GetTextValue(XmlNode pNode)
	{
		// Always returns true, so every caller goes on to convert whatever text the node holds.
		m_pString = pNode.InnerText;
		return true;
	}

}//class CXMLItem
