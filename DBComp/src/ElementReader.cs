using System;
using System.Xml;

namespace DBComp
{
    /// <summary>
	/// Converts and XMLNodeList (which must contain only XMLElements) 
	/// into an IEnumerator, to improve control over the iteration process.
	/// </summary>
	public class ElementReader
	{
		private XmlNodeList	xmlNodeList;		/* element list */
		private int					counter;
		
		/// <summary>
		/// Constructor
		/// </summary>
		public ElementReader(XmlNodeList nodeList)
		{
			// The list is read in place, so nodes added to or removed from it later change what is
			// returned.
			xmlNodeList = nodeList;
			counter = 0;
		}
					
		/// <summary>
		/// Gets the next XmlElement from the list.
		/// </summary>
        public XmlNode GetNextElement()
		{
			// Non-element nodes such as comments and whitespace are skipped by recursing. Null is
			// returned once the list is exhausted.
			XmlNode nextNode = null;	/* 戻り値用 */

			/* 条件：要素番号がステップ数を超えないこと */
			if (counter < xmlNodeList.Count)
			{
				/* 要素取得 */
				nextNode  = xmlNodeList.Item(counter);

				/* 要素番号を次の位置へ */
				++counter;

				/* 条件：取得した要素がXmlElementではないこと */
				if (nextNode.NodeType != XmlNodeType.Element)
				{
					/* ここに来た場合、諦めて次の要素に行く */
					nextNode = GetNextElement();
				}
			}
			return nextNode;
		}
		
		/// <summary>
		/// Restart iterating from the start of the list.
		/// </summary>
		public void Reset()
		{
			counter = 0;
		}
	}
}
