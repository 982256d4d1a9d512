/*
 * Creates, edits, queries and deletes records in an XML configuration file at path + filename,
 * where a record is an element identified by its Name attribute and holds child elements carrying
 * values. Every method loads its own XmlDocument from disk, so calls share no in-memory state; the
 * file is the only shared state, and the methods that change it save back to the same file. Values
 * to write are passed as "elementName|value" strings. AddNodeXmlFile uses findNode and
 * DeleteXmlFile to replace an existing record before appending a new one. AddNodeXmlFileS builds a
 * two-level layout of record, host element and one data child, which findNodeS reads and
 * DeleteXmlFileS removes.
 */
using System;
using System.Linq;
using System.Xml;

namespace RaldaBex.Common.FileManager
{
    /**
     * 类名： XMLreadWrite
     * 功能： 完成xml配置文件的建立、增加节点、删除节点、修改节点、查询节点等
     */
    public class XmlReadWrite
    {
        /**
         * 功能： 用于创建xml配置文件 
         * 参数： rootName是根节点的名称
         * 参数： path是所处路径
         * 参数： filename是文件名
         */ 
        public void CreateXmlFile(String rootName,String path,String filename)
        {
            XmlDocument xmlDoc = new XmlDocument();//创建xml文件
            //创建表头
            XmlNode node = xmlDoc.CreateXmlDeclaration("1.0","utf-8","");
            xmlDoc.AppendChild(node);
            //创建根节点
            XmlNode root = xmlDoc.CreateElement(rootName);
            xmlDoc.AppendChild(root);

            try
            {
                // path and filename are joined by plain concatenation, so path must end with its
                // separator, e.g. "C:\cfg\" + "db.xml"; an existing file at that location is
                // overwritten.
                xmlDoc.Save(path+filename);
            }
            catch (Exception ex)
            {
                // The failure is logged through AppBasicTool.SubmitLog and not rethrown, so the
                // caller gets no sign that the file was not written.
                AppBasicTool.SubmitLog(AppBasicTool.GetMethodInfo()+ex.ToString());
            }            
        }
        
        /**
         * 功能： 用于添加配置文件中指定的Node节点
         * 参数： NodeName 新增NODE节点名称 （就是所属父节点名称）
         * 参数： key 新增NODE节点键值
         * 参数： Nodes 新增节点下的子孙节点（多个节点以数组形式传递）[节点名称|节点值]
         * 参数： rootName 所属父节点
         * 参数： path是所处路径
         * 参数： filename是文件名
         */ 
        public void AddNodeXmlFile(String NodeName, String key, String[] Nodes, String rootName, String path, String filename)
        {
            // If a record with this tag and Name already exists, it is removed and saved first, so
            // the Load below reads the file without it and the new record replaces it instead of
            // duplicating it.
            if (findNode(NodeName, key, path, filename))
            {
                DeleteXmlFile(NodeName, key, "", path, filename);
            }
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, Load does not fetch external DTDs or entities referenced by the
            // file.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(path + filename);
            // Uses the first element with the tag rootName anywhere in the document; if there is
            // none, root is null and the append below throws.
            XmlNode root = xmlDoc.GetElementsByTagName(rootName).Item(0);
            //添加新节点
            XmlNode Node = xmlDoc.CreateElement(NodeName);            
            //添加Name属性
            XmlAttribute xmlAttr = xmlDoc.CreateAttribute("Name");
            xmlAttr.InnerText = key;
            Node.Attributes.Append(xmlAttr);
            if (Nodes != null)
            {
                //子孙节点
                foreach (string str in Nodes)
                {
                    // Each entry is split into name and text, e.g. "Port|3306" becomes
                    // <Port>3306</Port>; an entry without '|' throws IndexOutOfRangeException, and
                    // text after a second '|' is dropped.
                    string[] part = str.Split('|');     //生成节点的名称、值对
                    XmlNode NodeQ = xmlDoc.CreateElement(part[0]);
                    NodeQ.InnerText = part[1];
                    Node.AppendChild(NodeQ);
                }
            }            
            root.AppendChild(Node);         //添加到字节点下

            xmlDoc.Save(path + filename);//保存文档
        }
        /**
        * 功能： 用于添加配置文件中指定的Node节点（用于数据库链接信息中的机器信息交互栏）
        * 参数： NodeName 新增NODE节点名称 （就是所属父节点名称）
        * 参数： key 新增NODE节点键值
        * 参数： Nodes 新增节点下的子孙节点（多个节点以数组形式传递）[节点名称|节点值]
        * 参数： ghostname 存下get的名字
        * 参数： rootName 所属父节点
        * 参数： path是所处路径
        * 参数： filename是文件名
        */
        public int AddNodeXmlFileS(String NodeName, String key, String[] Nodes, String ghostname, String rootName, String path, String filename)
        {
            // Trace: key found and host found gives 1 with the host updated in place; key found
            // and host missing gives 2 with a new host element added; key missing gives 3 with a
            // new record created.
            int tag = 0;//1 表示更新节点数据，2 表示更新节点主机数据，3 表示更新节点用户数据  
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(path + filename);
            XmlNode root = xmlDoc.GetElementsByTagName(rootName).Item(0);
            XmlNode MachNode =null;
            XmlNodeList xmlNodeList = xmlDoc.GetElementsByTagName(NodeName);
            for (int i = 0; i < xmlNodeList.Count; i++)
            {
                // Every element with this tag must carry a Name attribute, otherwise this
                // comparison throws NullReferenceException.
                if (xmlNodeList.Item(i).Attributes["Name"].Value == key)
                {
                    MachNode = xmlNodeList.Item(i);                    
                    // Nodes must hold at least two "name|value" entries: the first gives the host
                    // element's tag and Name, the second gives the data child's tag and text.
                    string[] machine = Nodes[0].Split('|') ;            
                    string[] data = Nodes[1].Split('|');                 
                    foreach (XmlNode xn in MachNode.ChildNodes)//遍历所有子节点 
                    {
                        // Every child of the record must be an element with a Name attribute,
                        // because text or comment children have no attributes and would make this
                        // line throw.
                        if (xn.Attributes["Name"].InnerText == machine[1])//存在相同主机名
                        {
                            // The first child of the host element and its data attribute take the
                            // new values, as on the other paths.
                            xn.ChildNodes[0].InnerText = data[1];                            
                            xn.Attributes["data"].InnerText = ghostname;
                            xmlDoc.Save(path + filename);//保存文档
                            tag = 1;
                            return tag;
                        }
                    }
                    // Only the first record with a matching key is searched; if its hosts do not
                    // match, MachNode stays set and the host is added to that record.
                    break;
                }                
            }
            
           // A non-null MachNode here means the key matched but no host child had the requested
           // name.
           if(MachNode!=null)
            {
                XmlAttribute xmlAttr = xmlDoc.CreateAttribute("Name");
                //载入主机名
                string[] machine = Nodes[0].Split('|');
                XmlNode MNode = xmlDoc.CreateElement(machine[0]);
                xmlAttr = xmlDoc.CreateAttribute("Name");
                xmlAttr.InnerText = machine[1];
                MNode.Attributes.Append(xmlAttr);
                //载入用户名
                xmlAttr = xmlDoc.CreateAttribute("data");
                xmlAttr.InnerText = ghostname;
                MNode.Attributes.Append(xmlAttr);
                string[] data = Nodes[1].Split('|');
                XmlNode DataNode = xmlDoc.CreateElement(data[0]);
                DataNode.InnerText = data[1];
                MNode.AppendChild(DataNode);
                MachNode.AppendChild(MNode);
                // AppendChild on a node already in the tree moves it, so the existing record ends
                // up as the last child of root.
                root.AppendChild(MachNode);//添加到根节点下
                tag = 2;
            }
            else
            {
                // No record carries this key, so a new record is built with one host element
                // holding one data child.
                XmlNode rNode = xmlDoc.CreateElement(NodeName);                
                XmlAttribute xmlAttr = xmlDoc.CreateAttribute("Name");
                xmlAttr.InnerText = key;
                rNode.Attributes.Append(xmlAttr);
                 //载入主机名
                string[] machine = Nodes[0].Split('|');
                XmlNode MachNode1 = xmlDoc.CreateElement(machine[0]);
                xmlAttr = xmlDoc.CreateAttribute("Name");
                xmlAttr.InnerText = machine[1];
                MachNode1.Attributes.Append(xmlAttr);
                //载入用户名
                xmlAttr = xmlDoc.CreateAttribute("data");
                xmlAttr.InnerText = ghostname;
                MachNode1.Attributes.Append(xmlAttr);
                string[] data = Nodes[1].Split('|');
                XmlNode DataNode = xmlDoc.CreateElement(data[0]);
                DataNode.InnerText = data[1];
                MachNode1.AppendChild(DataNode);
                rNode.AppendChild(MachNode1);
                root.AppendChild(rNode);//添加到根节点下
                tag = 3;
            }
            xmlDoc.Save(path + filename);//保存文档
            return tag;
        }
        
        /**
         * 功能： 修改配置文件中的某个节点的值
         * 参数： NodeName要修改的节点名
         * 参数： key节点的是属性
         * 参数： Nodes值节点 的名称|新值
         * path是所处路径
         * filename是文件名
         */ 
        public void WriteXmlFile(String NodeName, String key,String[] Nodes, String path, String filename)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(path + filename);
            XmlNodeList xmlNodeList = xmlDoc.GetElementsByTagName(NodeName);
            // The loop does not stop at the first match, so every record with this tag and key
            // gets the new values.
            for (int i = 0; i < xmlNodeList.Count; i++)
            {
                if(xmlNodeList[i].Attributes["Name"].Value==key)
                {
                    foreach (string str in Nodes)
                    {
                        string[] value = str.Split('|');
                        // value[0] is an XPath relative to the record; if it selects nothing,
                        // SelectSingleNode returns null and setting InnerText throws.
                        xmlNodeList[i].SelectSingleNode(value[0]).InnerText = value[1];
                    }
                }
            }
            xmlDoc.Save(path + filename);
        }
        
        /**
         * 功能： 返回配置文件中某个节点的值
         * 参数： NodeName要查询的节点名
         * 参数： key节点的是属性
         * 参数： Nodes节点名称
         * path是所处路径
         * filename是文件名
         */ 
        public string ReadXmlFile(String NodeName, String key,String Nodes, String path, String filename)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            string strValue = "";
            xmlDoc.Load(path + filename);
            XmlNodeList xmlNodeList = xmlDoc.GetElementsByTagName(NodeName);
            for (int i = 0; i < xmlNodeList.Count; i++)
            {
                // Without a break, the last matching record wins; if none matches, the empty
                // string is returned.
                if (xmlNodeList[i].Attributes["Name"].Value == key)
                {
                    strValue = xmlNodeList[i].SelectSingleNode(Nodes).InnerText;
                }
            }
            xmlDoc.Save(path + filename);
            return strValue;
        }
        
        /**
         * 功能： 返回配置文件中是否存在某个节点
         * 参数： NodeName要查询的节点名
         * 参数： key节点的属性
         * path是所处路径
         * filename是文件名
         */ 
        public bool findNode(String NodeName, String key, String path, String filename)
        {
            XmlDocument xmlDoc = new XmlDocument();                      
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(path + filename);
            XmlNodeList xmlNodeList = xmlDoc.GetElementsByTagName(NodeName);
            for (int i = 0; i < xmlNodeList.Count; i++)
            {
                // Returns on the first record whose Name equals key, searching elements with this
                // tag at any depth.
                if (xmlNodeList[i].Attributes["Name"].Value == key)
                {
                    return true;
                }
            }
            return false;
        }
        /**
        * 功能： 返回配置文件中是否存在某个节点 --交互窗口信息
        * 获取交互信息窗口中，机器列表中的特定机器
        * 参数： NodeName要查询的节点名 
        * 参数： key节点名集合中的点
        * host 具体机器列表中的特定机器 
        * path是所处路径
        * filename是文件名
        */
        public string findNodeS(String NodeName, String key,String host, String path, String filename)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(path + filename);
            XmlNodeList node = xmlDoc.GetElementsByTagName(NodeName);
            for (int i = 0; i < node.Count; i++)
            {
                if(node.Item(i).Attributes["Name"].Value == key)
                {
                    // If this record has no host with that name, the search goes on to later
                    // records with the same key.
                    for(int j = 0; j < node.Item(i).ChildNodes.Count; j++)
                    {
                        // Returns the text of the host's first child node, which AddNodeXmlFileS
                        // creates as the data element; the empty string at the end means no key
                        // and host pair matched.
                        if(node.Item(i).ChildNodes[j].Attributes["Name"].Value.Equals(host))
                            return node.Item(i).ChildNodes[j].ChildNodes[0].InnerText;
                    }
                }
            }
            return "";
        }
        /**
        * 功能：返回指定节点
        * 参数：更新节点列表的时候用
        * path是所处路径
        * filename是文件名                 
        */
        public XmlNode findNodeN(string NodeName, string key, string path, string filename)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(path + filename);
            XmlNodeList node = xmlDoc.GetElementsByTagName(NodeName);
            for (int i = 0; i < node.Count;i++ )
            {
                if (node.Item(i).Attributes["Name"].Value == key)
                {
                    // The node belongs to a document local to this call, so changing it does not
                    // alter the file unless the caller saves its OwnerDocument.
                    return node.Item(i);
                }
            }
            return null;
        }
        /**
        * 功能： 返回配置文件中的节点NodeName的数据集合
        * 参数： NodeName要查询的节点名
        * path是所处路径
        * filename是文件名
        */
        public XmlNodeList ReadGrounXmlFile(String NodeName,String path, String filename)
        {
            XmlDocument xmlDoc = new XmlDocument();                        
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(path + filename);
            // GetElementsByTagName returns a live list tied to this document, which the caller
            // keeps after the method returns.
            XmlNodeList xmlNodeList = xmlDoc.GetElementsByTagName(NodeName);
            xmlDoc.Save(path + filename);
            return xmlNodeList;
        }
        
        /**
         * 功能： 修改配置文件中指定node节点中内部的值
         * 参数： NodeName要修改的节点名
         * 参数： key属性值
         * 参数： Nodes节点名称
         */ 
        public void ModXmlFile(String NodeName, String key, String Nodes,String Datas, String path, String filename)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(path + filename);
            XmlNodeList xmlNodeList = xmlDoc.GetElementsByTagName(NodeName);
            for (int i = 0; i < xmlNodeList.Count; i++)
            {
                // As in WriteXmlFile, every matching record is updated, and the Save below runs
                // even when none matched.
                if (xmlNodeList.Item(i).Attributes["Name"].Value == key)
                {
                    xmlNodeList[i].SelectSingleNode(Nodes).InnerText =Datas;
                }
            }
            xmlDoc.Save(path + filename);
        }
        /**
        * 功能： 返回配置文件中的节点NodeName的条目数
        * 参数： NodeName要查询的节点名
        * path是所处路径
        * filename是文件名
        */
        public int ReadXmlNodelen(String NodeName,String path, String filename)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(path + filename);
            // Counts elements with this tag at any depth in the document, not only direct children
            // of the root.
            XmlNodeList xmlNodeList = xmlDoc.GetElementsByTagName(NodeName);
            xmlDoc.Save(path + filename);
            return xmlNodeList.Count;
        }
        
        /**
         * 功能： 删除配置文件中指定的节点
         * 参数： NodeName父节点的名称 （由于我们配置文件的特殊性，这是必须提供的）
         * 参数： key父节点的值
         * 参数： Nodes子节点的名称
         */ 
        public void DeleteXmlFile(String NodeName, String key, String Nodes, String path, String filename)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(path + filename);
            XmlNodeList xmlNodeList = xmlDoc.GetElementsByTagName(NodeName);
            for (int i = 0; i < xmlNodeList.Count; i++)
            {
                if (xmlNodeList[i].Attributes["Name"].Value == key)
                {
                    // An empty Nodes removes the whole record; any other value is an XPath naming
                    // the child of the record to remove.
                    if(Nodes.Equals(""))
                    {
                        // DocumentElement.RemoveChild only accepts a direct child of the root
                        // element, so this path expects records to sit directly under it.
                        xmlDoc.DocumentElement.RemoveChild(xmlNodeList[i]);
                        xmlDoc.Save(path + filename);
                    }
                    else
                    {
                        xmlNodeList[i].RemoveChild(xmlNodeList[i].SelectSingleNode(Nodes));
                        xmlDoc.Save(path + filename);
                    }                    
                    // Only the first matching record is affected, and the file is saved only when
                    // a match was found.
                    break;
                }
            }
        }
        /**
       * 功能： 删除配置文件中的主机节点
       * NodeName：表示主机曾用名
       * key:表示通过a可以获得的主机信息
       * host:表示主机名
       * path:所处路径
       * filename:文件名
       */
        public void DeleteXmlFileS(String NodeName, String key,String host, String path, String filename)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(path + filename);
            XmlNodeList xmlNodeList = xmlDoc.GetElementsByTagName(NodeName);
            for (int i = 0; i < xmlNodeList.Count; i++)
            {
                if (xmlNodeList[i].Attributes["Name"].Value == key)
                {
                    for (int j = 0; j < xmlNodeList[i].ChildNodes.Count;j++ )
                    {
                        // Every child of the matching record must have a Name attribute for this
                        // lookup to succeed.
                        String name = xmlNodeList[i].ChildNodes[j].Attributes["Name"].Value;
                        if (host.Equals(name))
                        {
                            // The method returns right after removing the child, so the shift in
                            // ChildNodes indexes never affects the loop.
                            xmlNodeList[i].RemoveChild(xmlNodeList[i].ChildNodes[j]);
                            xmlDoc.Save(path + filename);
                            return;
                        }
                    }
                }
            }
            // Reached when no host matched; the unchanged document is written back.
            xmlDoc.Save(path + filename);
        }

    }
}
