/*
 * Helpers over small XML files in which each record is an element identified by its Name attribute
 * and holds child elements with text. The S methods add one more level of children that carry Name
 * and data attributes. Apart from CreateXmlFile, each method loads the file from path + filename
 * and finds records by tag name anywhere in the document, and most save it back. Every call is
 * therefore a full read and usually a full write. Each element with the searched tag must have a
 * Name attribute, or reading its Value throws NullReferenceException.
 */
using System;
using System.Linq;

using System.Xml;
using RaldaBex.Common.HttpManager;

namespace RaldaBex.Common.Files
{
    public class XmlReadWrite
    {

        #region XmlService
        /// <summary> 创建Xml文件。 </summary>
        /// <param name="rootName"> 跟节点名称。 </param>
        /// <param name="path"> 路径。 </param>
        /// <param name="filename"> 文件名。 </param>
        public void CreateXmlFile(string rootName, string path, string filename)
        {
            // Overwrites any existing file with only the declaration and an empty root. A failed
            // save is logged and not rethrown, so the caller is not told.
            XmlDocument doc = new XmlDocument();

            XmlNode node = doc.CreateXmlDeclaration("1.0", "utf-8", "");
            //追加这个节点
            doc.AppendChild(node);

            //处理关键信息，创建节点
            XmlNode root = doc.CreateElement(rootName);
            doc.AppendChild(root);

            try
            {
                doc.Save(path + filename);
            }
            catch (Exception ex)
            {
                AppBasicTool.SubmitLog(AppBasicTool.GetMethodInfo()+ex.ToString());
            }
        }

        /// <summary> 添加子节点。 </summary>
        /// <param name="NodeName"> 节点名称。 </param>
        /// <param name="key"> 属性值关键字。 </param>
        /// <param name="Nodes"> 子节点名称（节点名|节点值）。 </param>
        /// <param name="rootName"> 根节点名称。 </param>
        /// <param name="path"> 路径。 </param>
        /// <param name="filename"> 文件名。 </param>
        public void AddNodeXmlFile(string NodeName, string key, string[] Nodes, string rootName, string path, string filename)
        {
            // A record with the same tag and Name is deleted first, so the call replaces rather
            // than duplicates. The new record goes under the first rootName element, which must
            // exist. Each Nodes entry is "child|text", so "Value|0" becomes a Value child with
            // text 0. An entry without '|' throws IndexOutOfRangeException, and parts after a
            // second '|' are ignored.
            XmlDocument doc = new XmlDocument();
            if (findNode(NodeName, key, path, filename))
            {
                DeleteXmlFile(NodeName, key, "", path, filename);
            }
            doc.Load(path + filename);
            XmlNode xn = doc.GetElementsByTagName(rootName).Item(0);

            XmlNode info = doc.CreateElement(NodeName);
            XmlAttribute xa = doc.CreateAttribute("Name"); xa.InnerText = key;
            info.Attributes.Append(xa);
            if (Nodes != null)
                foreach (string no in Nodes)
                {
                    string[] non = no.Split('|');
                    XmlNode node1 = doc.CreateElement(non[0]); node1.InnerText = non[1]; info.AppendChild(node1);
                }
            xn.AppendChild(info);
            doc.Save(path + filename);
        }
        /// <summary>
        /// Nodes[0] is "tag|name" and Nodes[1] is "tag|text", so at least two entries are needed.
        /// Returns 1 when a child of the record already has that name, 2 when the record exists but
        /// the child is new, and 3 when both the record and the child are created. E.g.
        /// {"Server|s1","Url|u"} on a record whose child has Name s1 sets that child's first child
        /// to "u", overwrites its data attribute, and returns 1.
        /// </summary>
        public int AddNodeXmlFileS(string NodeName, string key, string[] Nodes, string ghostname, string rootName, string path, string filename)
        {
            int isupdata = 0;
            XmlDocument doc = new XmlDocument();
            doc.Load(path + filename);
            XmlNode xn = doc.GetElementsByTagName(rootName).Item(0);
            XmlNode info = null;
            XmlNodeList xnl = doc.GetElementsByTagName(NodeName);
            for (int i = 0; i < xnl.Count; i++)
            {
                if (xnl.Item(i).Attributes["Name"].Value == key)
                {
                    info = xnl.Item(i);

                    string[] non2 = Nodes[0].Split('|');
                    string[] non3 = Nodes[1].Split('|');
                    foreach (XmlNode node1 in info.ChildNodes)//现有服务器去更新
                    {
                        // Each child of the record needs a Name attribute; the matching one also
                        // needs a data attribute and at least one child.
                        if (node1.Attributes["Name"].InnerText == non2[1])
                        {
                            node1.ChildNodes[0].InnerText = non3[1];
                            node1.Attributes["data"].InnerText = ghostname;
                            doc.Save(path + filename);
                            isupdata = 1;
                            return isupdata;
                        }
                    }
                    // Only the first record with this Name is searched; later records with the
                    // same Name are not.
                    break;
                }
            }
            if (info != null)//游戏已经下载，但是还没有该服务器
            {
                XmlAttribute xa = doc.CreateAttribute("Name");
                string[] non = Nodes[0].Split('|');
                XmlNode info2 = doc.CreateElement(non[0]);

                xa = doc.CreateAttribute("Name");//添加服务器名
                xa.InnerText = non[1];
                info2.Attributes.Append(xa);

                xa = doc.CreateAttribute("data");//添加区名
                xa.InnerText = ghostname;
                info2.Attributes.Append(xa);

                non = Nodes[1].Split('|');
                XmlNode node1 = doc.CreateElement(non[0]); node1.InnerText = non[1]; info2.AppendChild(node1);
                info.AppendChild(info2);
                // info is already in the document, so AppendChild moves it to the end of the
                // rootName element rather than copying it.
                xn.AppendChild(info);
                isupdata = 2;
            }
            else//游戏没有下载，添加游戏及服务器信息
            {
                XmlNode info1 = doc.CreateElement(NodeName);
                XmlAttribute xa = doc.CreateAttribute("Name"); xa.InnerText = key;
                info1.Attributes.Append(xa);

                string[] non = Nodes[0].Split('|');
                XmlNode info2 = doc.CreateElement(non[0]);
                xa = doc.CreateAttribute("Name"); xa.InnerText = non[1];
                info2.Attributes.Append(xa);
                xa = doc.CreateAttribute("data"); xa.InnerText = ghostname;
                info2.Attributes.Append(xa);
                non = Nodes[1].Split('|');
                XmlNode node1 = doc.CreateElement(non[0]); node1.InnerText = non[1]; info2.AppendChild(node1);

                info1.AppendChild(info2);
                xn.AppendChild(info1);
                isupdata = 3;
            }
            doc.Save(path + filename);
            return isupdata;
        }
        /// <summary> 修改节点值。 </summary>
        /// <param name="NodeName"> 节点名称。 </param>
        /// <param name="key"> 属性值关键字。 </param>
        /// <param name="Nodes"> 子节点名称（节点名|节点值）。 </param>
        /// <param name="path"> 路径。 </param>
        /// <param name="filename"> 文件名。 </param>
        public void WriteXmlFile(string NodeName, string key, string[] Nodes, string path, string filename)
        {
            // Every record with the tag and Name is updated, not just the first. Each "child|text"
            // entry needs an existing child of that tag, since SelectSingleNode returns null
            // otherwise and setting InnerText throws.
            XmlDocument doc = new XmlDocument();
            doc.Load(path + filename);
            XmlNodeList list = doc.GetElementsByTagName(NodeName);
            for (int i = 0; i < list.Count; i++)
                if (list[i].Attributes["Name"].Value == key)
                {
                    foreach (string no in Nodes)
                    {
                        string[] non = no.Split('|');
                        list[i].SelectSingleNode(non[0]).InnerText = non[1];
                    }
                }
            doc.Save(path + filename);
        }

        /// <summary> 读取节点值。 </summary>
        /// <param name="NodeName"> 节点名称。 </param>
        /// <param name="key"> 属性值关键字。 </param>
        /// <param name="Nodes"> 子节点名称。 </param>
        /// <param name="path"> 路径。 </param>
        /// <param name="filename"> 文件名。 </param>
        public string ReadXmlFile(string NodeName, string key, string Nodes, string path, string filename)
        {
            // If several records match, the last one's value is returned; no match returns an
            // empty string. The file is saved back although nothing changed.
            XmlDocument doc = new XmlDocument();
            string data = "";
            doc.Load(path + filename);
            XmlNodeList list = doc.GetElementsByTagName(NodeName);
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].Attributes["Name"].Value == key)
                {
                    data = list[i].SelectSingleNode(Nodes).InnerText;
                }
            }
            doc.Save(path + filename);
            return data;
        }
        /// <summary>
        /// Read-only: returns true at the first record with the tag and Name.
        /// </summary>
        public bool findNode(string NodeName, string key, String path, string filename)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(path + filename);
            XmlNodeList list1 = doc.GetElementsByTagName(NodeName);
            for (int i = 0; i < list1.Count; i++)
            {
                if (list1[i].Attributes["Name"].Value == key)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Returns the text of the first child of the nested element whose Name equals host. It
        /// searches every record with this Name in order and returns an empty string when none
        /// matches.
        /// </summary>
        public string findNodeS(string NodeName, string key, string host, string path, string filename)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(path + filename);
            XmlNodeList xnl = doc.GetElementsByTagName(NodeName);
            for (int i = 0; i < xnl.Count; i++)
            {
                if (xnl.Item(i).Attributes["Name"].Value == key)//寻找游戏节点
                {
                    for (int j = 0; j < xnl.Item(i).ChildNodes.Count; j++)
                    {
                        if (xnl.Item(i).ChildNodes[j].Attributes["Name"].Value.Equals(host))
                        {
                            return xnl.Item(i).ChildNodes[j].ChildNodes[0].InnerText;
                        }
                    }
                }
            }
            return "";
        }
        /// <summary>
        /// The returned node belongs to a document loaded only for this call, so edits to it are
        /// not written to the file by any method here.
        /// </summary>
        public XmlNode findNodeN(string NodeName, string key, string path, string filename)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(path + filename);
            XmlNodeList xnl = doc.GetElementsByTagName(NodeName);
            for (int i = 0; i < xnl.Count; i++)
            {
                if (xnl.Item(i).Attributes["Name"].Value == key)//寻找游戏节点
                {
                    return xnl.Item(i);
                }
            }
            return null;

        }

        /// <summary>
        /// Returns the list from a document local to this call; as with findNodeN, edits to it are
        /// not saved.
        /// </summary>
        public XmlNodeList ReadGrounXmlFile(string NodeName, string path, string filename)
        {
            XmlDocument doc = new XmlDocument();

            doc.Load(path + filename);
            XmlNodeList list = doc.GetElementsByTagName(NodeName);
            doc.Save(path + filename);
            return list;
        }

        /// <summary>
        /// Sets the text of the child named Nodes in every matching record. The file is saved even
        /// when nothing matched, so a missing key is skipped without error.
        /// </summary>
        public void ModXmlFile(string NodeName, string key, string Nodes, string Datas, string path, string filename)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(path + filename);
            XmlNodeList list = doc.GetElementsByTagName(NodeName);
            for (int i = 0; i < list.Count; i++)
            {
                if (list.Item(i).Attributes["Name"].Value == key)
                {
                    list[i].SelectSingleNode(Nodes).InnerText = Datas;
                }
            }
            doc.Save(path + filename);
        }

        /// <summary>
        /// Counts every element with the tag anywhere in the document, nested ones included.
        /// </summary>
        public int ReadXmlNodelen(string NodeName, string path, string filename)
        {
            XmlDocument doc = new XmlDocument();

            doc.Load(path + filename);
            XmlNodeList list = doc.GetElementsByTagName(NodeName);
            doc.Save(path + filename);
            return list.Count;
        }

        /// <summary> 删除节点并保存。 </summary>
        /// <param name="NodeName"> 节点名称。 </param>
        /// <param name="key"> 属性值关键字。 </param>
        /// <param name="path"> 路径。 </param>
        /// <param name="filename"> 文件名。 </param>
        public void DeleteXmlFile(string NodeName, string key, string Nodes, string path, string filename)
        {
            // Acts on the first matching record only. With Nodes empty the whole record is
            // removed, otherwise its first child named Nodes; nothing is saved when no record
            // matches.
            XmlDocument doc = new XmlDocument();
            doc.Load(path + filename);
            XmlNodeList list = doc.GetElementsByTagName(NodeName);
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].Attributes["Name"].Value == key)
                {
                    if (Nodes.Equals(""))
                    {
                        // RemoveChild on the root element throws ArgumentException unless the
                        // record is a direct child of the root.
                        doc.DocumentElement.RemoveChild(list[i]);
                        doc.Save(path + filename);
                    }
                    else
                    {
                        list[i].RemoveChild(list[i].SelectSingleNode(Nodes));
                        doc.Save(path + filename);
                    }
                    break;
                }
            }
        }
        /// <summary>
        /// Removes the first nested element whose Name equals host, then saves and returns at once.
        /// Records with this Name are tried in order, and with no match the file is saved
        /// unchanged.
        /// </summary>
        public void DeleteXmlFileS(string NodeName, string key, string host, string path, string filename)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(path + filename);
            XmlNodeList list = doc.GetElementsByTagName(NodeName);
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].Attributes["Name"].Value == key)
                {
                    for (int j = 0; j < list[i].ChildNodes.Count; j++)
                    {
                        string temp = list[i].ChildNodes[j].Attributes["Name"].Value;
                        if (host.Equals(temp))
                        {
                            list[i].RemoveChild(list[i].ChildNodes[j]);
                            doc.Save(path + filename);
                            return;
                        }
                    }
                }
            }
            doc.Save(path + filename);
        }
        #endregion
    }
}
