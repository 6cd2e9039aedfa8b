/*
 * Wraps one XML file that is loaded in the constructor: GetElement reads the text at
 * root/parent/child, and SaveElement sets that text, first creating a missing parent or child
 * element under the root, then writes the whole document back to the same file.
 */
using System.Xml;

namespace jsxml
{
	/// <summary>
	/// 读写一个XML文件中 根/父节点/子节点 的文本
	/// </summary>
	public class MainClass
	{
		private string mFileName;
		private XmlDocument mDocument = new XmlDocument();

		public MainClass(string file)
		{
			mFileName = file;
			mDocument.Load(file);
		}

		/// <summary>
		/// 取 根/parent/child 的文本，不存在时为空字符串
		/// </summary>
		public string GetElement(string parent, string child)
		{
			// The two names form an XPath relative to the root, so only the first matching node is
			// read.
			XmlNode node = mDocument.DocumentElement.SelectSingleNode(parent + "/" + child);
			return node == null ? "" : node.InnerText;
		}

		/// <summary>
		/// 设置 根/parent/child 的文本（不存在时创建）并保存文件
		/// </summary>
		public void SaveElement(string parent, string child, string value)
		{
			XmlElement root = mDocument.DocumentElement;
			XmlNode parentNode = root.SelectSingleNode(parent);
			if (parentNode == null)
			{
				parentNode = root.AppendChild(mDocument.CreateElement(parent));
			}
			XmlNode node = parentNode.SelectSingleNode(child);
			if (node == null)
			{
				node = parentNode.AppendChild(mDocument.CreateElement(child));
			}
			node.InnerText = value;
			mDocument.Save(mFileName);
		}
	}
}
