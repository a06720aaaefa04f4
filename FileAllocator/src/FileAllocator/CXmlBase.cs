/*
 * Wraps an XmlDocument read from one file. Open loads and schema-validates the file, keeps the
 * document element as root and reads the declared encoding, and Save writes the document back to
 * the same path. The lookup and edit helpers take a parent node and fall back to that root when it
 * is null. They report failure by returning null or false, keeping the exception message for
 * GetErrorStr instead of throwing. Open must succeed first, since the helpers and Save use the
 * document and path it sets.
 */
using System;
using System.Text;
using System.IO;

namespace FileAllocator {
	/// <summary>
	/// ユーティリティクラス
	/// </summary>
	public partial class CXmlBase : MuxCommon.CMuxBase {

		////////////////////////////////////////////////////////////////
		// 定義

		private string m_errStr;										// エラー文字列
		private MuxCommon.ErrorDelegate m_pED;				// エラーハンドラ
		private MuxCommon.WarningDelegate m_pWD;				// ワーニングハンドラ

		private string m_path;											// XMLファイルのパス
		private System.Xml.XmlValidatingReader m_xmlReader;						// XMLファイルリーダ
		private System.Xml.XmlDocument m_xmlDoc;					// ドキュメントオブジェクト
		private System.Xml.XmlNode m_root;									// ドキュメントルータ

		private Encoding m_enc;										// XMLファイルのコード体系

		////////////////////////////////////////////////////////////////
		// 機能

		// 構築
		public CXmlBase(MuxCommon.ErrorDelegate pED, MuxCommon.WarningDelegate pWD) : base(pED, pWD) {

			m_errStr = null;
			m_path = null;
			m_xmlReader = null;
			m_xmlDoc = null;
			m_root = null;
			m_enc = null;
			m_pED = pED;
			m_pWD = pWD;
		}

		////////////////////////////////////////////////////////////////
		// 機能

		// エラー文字列
		public string GetErrorStr() {

			// An empty string stands for no recorded error, so callers need no null check.
			if (m_errStr == null) {
				return ("");
			}
			return (m_errStr);
		}

		// 開く
		public bool Open(string path) {

			Close();

			// XMLファイルを開く
			m_path = path;
			try {

				// ファイルリーダ作製
				System.Xml.XmlTextReader xmlTReader =
					new System.Xml.XmlTextReader(m_path);

				// リーダを生成し、パーサ設定
				xmlTReader.WhitespaceHandling =
						System.Xml.WhitespaceHandling.Significant;
				// The text reader keeps only significant whitespace, so fewer whitespace nodes sit
				// between elements when child lists are scanned later.
				m_xmlReader = new System.Xml.XmlValidatingReader(xmlTReader);
				// With schema validation on and no event handler attached, a validation error
				// throws during Load and ends in the catch below, so Open returns false.
				m_xmlReader.ValidationType =
						System.Xml.ValidationType.Schema;

				// ドキュメントオブジェクトを生成
				// XMLファイルを読み込む
				m_xmlDoc = new System.Xml.XmlDocument();
				// Parse and validation failures throw here; the ReadEncording result that follows
				// is ignored, so a missing declaration or unknown encoding leaves m_enc null while
				// Open still succeeds.
				m_xmlDoc.Load(m_xmlReader);
				// The loaded document element is the root used whenever a null parent is passed.
				m_root = m_xmlDoc.DocumentElement;

				// エンコーディングを読み込む
				ReadEncording();

			} catch (System.Exception ex) {

				m_errStr = ex.Message;
				return (false);
			} finally {

				// The document is in memory, so the reader and its file are released on both
				// paths and a later Save to the same path is not locked out.
				Close();
			}
			return (true);
		}

		// 保存
		public bool Save() {

			FileStream fs = null;
			// FileMode.Create creates or truncates the file at the path given to Open, so the
			// whole document replaces the file's contents.
			try {

				// ファイルを保存
				fs= new FileStream(m_path, FileMode.Create);
				m_xmlDoc.Save(fs);

			} catch (System.Exception e) {

				m_errStr = e.Message;
				return (false);

			} finally {
				// The stream is closed on success and on failure alike.
				if (null != fs) {
					fs.Close();
				}
			}
			return (true);
		}

		//////////////////////////////////////////////

		public Encoding GetEncoding() {
			return (m_enc);
		}

		public System.Xml.XmlDocument GetDocument() {
			return (m_xmlDoc);
		}

		public System.Xml.XmlNode GetRoot() {
			return (m_root);
		}

		//////////////////////////////////////////////

		// 子要素を名前で検索する
		public System.Xml.XmlNode FindElement(System.Xml.XmlNode parent, string name) {

			// A null parent means the root; with no root loaded there is nothing to search.
			if (parent == null) {
				parent = m_root;
				if (parent == null) {
					return null;
				}
			}

			System.Xml.XmlNode foundNode = null;
			try {

				// 親ノードから子ノードのリストを取得
				System.Xml.XmlNodeList elements = parent.ChildNodes;
				for (int i=0; i<elements.Count; ++i) {

					// Only element nodes are compared, by case-sensitive local name, so text and
					// comments are skipped and any namespace prefix is ignored; the first match
					// wins.
					System.Xml.XmlNode element = elements[i];

					// 要素ならば名前を比較する
					if (element.NodeType == System.Xml.XmlNodeType.Element &&
						(String.Compare(name, element.LocalName) == 0)) {

						// 見つかった
						foundNode = element;
						break;
					}
				}

			} catch (System.Exception ex) {
				m_errStr = ex.Message;
				return null;
			}
			return (foundNode);
		}

		// 指定ノードの属性を名前で検索する
		public System.Xml.XmlAttribute FindAttribute(
				System.Xml.XmlNode node, string attrName) {

			if (node == null) {
				node = m_root;
				if (node == null) {
					return null;
				}
			}

			try {

				// 指定ノードの所属する属性群リストを取得
				System.Xml.XmlAttribute attr = null;
				System.Xml.XmlAttributeCollection attrs = node.Attributes;
				for (int i=0; i<attrs.Count; ++i) {

					// The match uses a case-sensitive local name, unlike the case-insensitive Name
					// lookup in CAACS1File; the first match is returned, or null if there is none.
					attr = attrs[i];

					// 属性ならば名前を比較する
					if ((attr.NodeType == System.Xml.XmlNodeType.Attribute) &&
						(String.Compare(attr.LocalName, attrName) == 0)) {

						// 見つかった
						return (attr);
					}
				}

			} catch (System.Exception ex) {
				m_errStr = ex.Message;
				return null;
			}
			return null;
		}

		// 子要素（典型的には子ノード）を削除
		public bool DeleteChildElement(System.Xml.XmlNode parent,
													System.Xml.XmlNode child) {

			if (parent == null) {
				parent = m_root;
				if (parent == null) {
					return (false);
				}
			}

			// RemoveChild throws when child does not belong to parent, and that ends in the catch
			// with a false result.
			try {

				// 要素群に所属している子を、指定されたものを削除
				parent.RemoveChild(child);

			} catch (System.Exception ex) {
				m_errStr = ex.Message;
				return (false);
			}
			return (true);
		}

		// ルート要素を作製
		public System.Xml.XmlNode CreateRootElement(string name) {

			try {

				// ドキュメントの要素を作製して追加
				System.Xml.XmlElement elem = m_xmlDoc.CreateElement(name);
				// If the document already holds a root element, AppendChild throws, so null is
				// returned and m_root keeps its old value.
				m_root = m_xmlDoc.AppendChild(elem);

			} catch (System.Exception ex) {

				m_errStr = ex.Message;
				return (null);
			}

			return (m_root);
		}

		// 指定した位置に要素を挿入
		public System.Xml.XmlNode InsertElement(System.Xml.XmlNode parent, System.Xml.XmlNode after, string name) {

			if (parent == null) {
				parent = m_root;
				if (parent == null) {
					return (null);
				}
			}

			System.Xml.XmlNode insertedNode;
			try {

				// ドキュメントの要素を作製して追加
				System.Xml.XmlElement elem = m_xmlDoc.CreateElement(name);
				// A null after inserts the new element as the first child of parent.
				insertedNode = parent.InsertAfter(elem, after);

			} catch (System.Exception ex) {
				m_errStr = ex.Message;
				return (null);
			}
			return (insertedNode);
		}
		// 末尾に要素を挿入
		public System.Xml.XmlNode InsertElement(System.Xml.XmlNode parent, string name) {

			if (parent == null) {
				parent = m_root;
				if (parent == null) {
					return (null);
				}
			}

			System.Xml.XmlNode insertedNode;
			try {

				// ドキュメントの要素を作製して追加
				System.Xml.XmlElement elem = m_xmlDoc.CreateElement(name);
				insertedNode = parent.AppendChild(elem);

			} catch (System.Exception ex) {
				m_errStr = ex.Message;
				return (null);
			}
			return (insertedNode);
		}

		// 属性を挿入
		public System.Xml.XmlAttribute InsertAttr(
					System.Xml.XmlNode node, string name, string value) {

			System.Xml.XmlAttribute attr;
			try {

				// 属性を作製して追加
				attr = m_xmlDoc.CreateAttribute(name);
				attr.Value = value;
				// SetNamedItem replaces an existing attribute of the same name, so a repeated name
				// updates the value instead of adding a duplicate; a null node throws and gives
				// null.
				node.Attributes.SetNamedItem(attr);

			} catch (System.Exception ex) {
				m_errStr = ex.Message;
				return (null);
			}
			return (attr);
		}

		// 属性を更新
		public bool UpdateAttr(System.Xml.XmlNode attr, string value) {

			// A null attr throws and gives false, with the message kept.
			try {

				// 属性値を更新
				attr.Value = value;

			} catch (System.Exception ex) {
				m_errStr = ex.Message;
				return (false);
			}
			return (true);
		}

		////////////////////////////////////////////////////////////////
		// 補助機能

		// エンコードを読み込む
		private bool ReadEncording() {

			m_enc = null;
			try {

				// 最初の子要素を取得
				System.Xml.XmlNode first = m_xmlDoc.FirstChild;
				// An XML declaration can only be the first node, so checking FirstChild is enough;
				// any other first node leaves m_enc null.
				if (first == null) {
					return (false);
				}

				// 最初の子が処理命令（<?から?>で囲まれた文）ならば
				if (first.NodeType == System.Xml.XmlNodeType.XmlDeclaration) {
					// Encoding.GetEncoding throws for a name it does not know, and the catch turns
					// that into false with m_enc still null.
					System.Xml.XmlDeclaration dec =
												first as System.Xml.XmlDeclaration;

					// XML宣言オブジェクトからエンコーディングを取得
					m_enc = Encoding.GetEncoding(dec.Encoding);

					return (true);
				}
			} catch (System.Exception) {

				// 認識出来ないエンコーディング数値を指定された
			}
			return (false);
		}

		// 子ノードかつ正要素を見付ける
		private System.Xml.XmlNode FindLastChildElement(System.Xml.XmlNode parent) {

			if (parent == null) {
				parent = m_root;
			}
			System.Xml.XmlNodeList elements = parent.ChildNodes;



			// Scanning from the end skips trailing text or comment nodes and returns the last
			// element child, or null when there is none.
			System.Xml.XmlNode lastChild = null;

			// 子ノードが正要素でない間リストの後ろ方向へズレていく
			for (int i=elements.Count-1; i>=0; --i) {

				System.Xml.XmlNode child = elements[i];

				// 正要素が見付かったらそれを返す
				if (child.NodeType == System.Xml.XmlNodeType.Element) {
					lastChild = child;
					break;
				}
			}
			return (lastChild);
		}
	}
}
