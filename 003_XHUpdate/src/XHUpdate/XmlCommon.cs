/*
 * Gives XPath-driven read and edit access to one XML file on disk. Each operation builds a fresh
 * document in xmlDoc, loads the file, finds its target with SelectSingleNode, and for edits saves
 * straight back to the same file. Nothing is cached between calls, so each call sees the file as
 * it is when that call loads it. A node returned by a getter belongs to a document that nothing
 * here saves again. XmlCreate writes a new file and records its path, so the path-less methods
 * that follow work on that file; Dispose only sets a flag.
 */
using System;
using System.Text;
using System.Xml;
namespace XHUpdate
{
    /// <summary>
    /// Reads and edits one XML file through XPath. Every method except the XmlCreate overloads and
    /// the CreateNode overloads taking a FilePath works on xmlPath_, which must be set by the
    /// constructor or XmlPath first.
    /// </summary>
    public class XmlCommon : IDisposable
    {
        /// <summary>
        /// Set by Dispose(bool); no method here reads it to refuse later calls.
        /// </summary>
        public bool disposed = false;
        public string xmlPath_ = null;
        /// <summary>
        /// Root element name that the shorter XmlCreate overloads write; the four-argument
        /// XmlCreate replaces it whenever it is given a non-empty name.
        /// </summary>
        public string startelement_ = "Startelement";
        public XmlDocument xmlDoc = null;
        public string XmlPath { set { this.xmlPath_ = value; } }
        public string XmlStartElement { set { this.startelement_ = value; } }
        /// <summary>
        /// The getter reloads the file at xmlPath_ into whatever document xmlDoc already holds, so
        /// xmlDoc must have been assigned first (by the setter or by an earlier call) or the getter
        /// throws NullReferenceException.
        /// </summary>
        public XmlDocument GetXmlDocument
        {
            get
            {
                // A null resolver stops Load from fetching external DTDs or entities that the file
                // refers to; every load in this class does the same.
                this.xmlDoc.XmlResolver = null;
                this.xmlDoc.Load(this.xmlPath_);
                return this.xmlDoc;
            }
            set
            {
                this.xmlDoc = value;
            }
        }
        public XmlCommon()
        {
        }
        /// <summary>
        /// Fails fast on a null or empty path; the parameterless constructor skips this, and
        /// XmlPath can be set later instead.
        /// </summary>
        public XmlCommon(string XmlPath)
        {
            if (XmlPath == null || XmlPath == string.Empty)
            {
                throw new Exception("XmlPath Path Not Null!");
            }
            this.xmlPath_ = XmlPath;
        }
        public void XmlCreate()
        {
            if (this.xmlPath_ == null || this.xmlPath_ == string.Empty)
            {
                throw new Exception("XmlPath Path Not Null!");
            }
            XmlCreate(this.xmlPath_, System.Text.Encoding.UTF8, this.startelement_);
        }
        public void XmlCreate(string XmlPath)
        {
            if (XmlPath == null || XmlPath == string.Empty)
            {
                throw new Exception("XmlPath Path Not Null!");
            }
            XmlCreate(XmlPath, System.Text.Encoding.UTF8, this.startelement_);
        }
        public void XmlCreate(string XmlPath, Encoding encoding)
        {
            if (XmlPath == null || XmlPath == string.Empty)
            {
                throw new Exception("XmlPath Path Not Null!");
            }
            XmlCreate(XmlPath, encoding, this.startelement_);
        }
        /// <summary>
        /// XmlTextWriter creates the file or overwrites an existing one at XmlPath, and this
        /// overload does no empty-path check of its own.
        /// </summary>
        public void XmlCreate(string XmlPath, Encoding encoding, string StartElement_)
        {
            XmlTextWriter xmlTextWriter = new XmlTextWriter(XmlPath, encoding);
            // Recording the path here is what lets every later call without a path, such as
            // GetNodeValue, target the newly created file.
            this.xmlPath_ = XmlPath;
            xmlTextWriter.WriteStartDocument();
            // With a null or empty name only the XML declaration is written, and startelement_
            // keeps its old value; XmlDocument.Load throws on such a file because it has no root
            // element.
            if (StartElement_ != null && !(StartElement_ == string.Empty))
            {
                this.startelement_ = StartElement_;
                xmlTextWriter.WriteStartElement(StartElement_);
            }
            // Closing flushes the writer and releases the file, so the next Load can open it.
            xmlTextWriter.Close();
        }
        /// <summary>
        /// Works on FilePath and leaves xmlPath_ unchanged. If ParentNode matches nothing,
        /// SelectSingleNode gives null, AppendChild throws and the file is not saved. Example:
        /// ParentNode "/Startelement", name "Item", value "1" appends &lt;Item&gt;1&lt;/Item&gt; as
        /// the root's last child.
        /// </summary>
        public void CreateNode(string FilePath, string ParentNode, string CreateNodeName, string CreateNodeValue)
        {
            this.xmlDoc = new XmlDocument();
            this.xmlDoc.XmlResolver = null;
            this.xmlDoc.Load(FilePath);
            XmlNode xmlNode = this.xmlDoc.SelectSingleNode(ParentNode);
            XmlElement xmlElement = this.xmlDoc.CreateElement(CreateNodeName);
            // InnerText escapes markup characters, so a value such as "a<b" is stored as text, not
            // as a child element.
            xmlElement.InnerText = CreateNodeValue;
            xmlNode.AppendChild(xmlElement);
            this.xmlDoc.Save(FilePath);
        }
        public void CreateNode(string ParentNode, string CreateNodeName, string CreateNodeValue)
        {
            this.xmlDoc = new XmlDocument();
            this.xmlDoc.XmlResolver = null;
            this.xmlDoc.Load(this.xmlPath_);
            XmlNode xmlNode = this.xmlDoc.SelectSingleNode(ParentNode);
            XmlElement xmlElement = this.xmlDoc.CreateElement(CreateNodeName);
            xmlElement.InnerText = CreateNodeValue;
            xmlNode.AppendChild(xmlElement);
            this.xmlDoc.Save(this.xmlPath_);
        }
        public void CreateNode(string FilePath, string ParentNode, string CreateNodeName, string CreateNodeValue, System.Collections.ArrayList AttributeName, System.Collections.ArrayList AttributeValue)
        {
            this.xmlDoc = new XmlDocument();
            this.xmlDoc.XmlResolver = null;
            this.xmlDoc.Load(FilePath);
            XmlNode xmlNode = this.xmlDoc.SelectSingleNode(ParentNode);
            XmlElement xmlElement = this.xmlDoc.CreateElement(CreateNodeName);
            xmlElement.InnerText = CreateNodeValue;
            // Names and values are paired by index, and pairing stops at the shorter list: names
            // {a,b,c} with values {1,2} set a="1" and b="2" and skip c. A name given twice keeps
            // its last value.
            for (int i = 0; i < AttributeName.Count && i < AttributeValue.Count; i++)
            {
                xmlElement.SetAttribute(AttributeName[i].ToString(), AttributeValue[i].ToString());
            }
            xmlNode.AppendChild(xmlElement);
            this.xmlDoc.Save(FilePath);
        }
        public void CreateNode(string ParentNode, string CreateNodeName, string CreateNodeValue, System.Collections.ArrayList AttributeName, System.Collections.ArrayList AttributeValue)
        {
            this.xmlDoc = new XmlDocument();
            this.xmlDoc.XmlResolver = null;
            this.xmlDoc.Load(this.xmlPath_);
            XmlNode xmlNode = this.xmlDoc.SelectSingleNode(ParentNode);
            XmlElement xmlElement = this.xmlDoc.CreateElement(CreateNodeName);
            xmlElement.InnerText = CreateNodeValue;
            for (int i = 0; i < AttributeName.Count && i < AttributeValue.Count; i++)
            {
                xmlElement.SetAttribute(AttributeName[i].ToString(), AttributeValue[i].ToString());
            }
            xmlNode.AppendChild(xmlElement);
            this.xmlDoc.Save(this.xmlPath_);
        }
        public void CreateNode(string FilePath, string ParentNode, string CreateNodeName, string CreateNodeValue, string AttributeName, string AttributeValue)
        {
            // XmlDataDocument derives from XmlDocument, so loading, selecting and saving behave as
            // in the other overloads.
            this.xmlDoc = new XmlDataDocument();
            this.xmlDoc.XmlResolver = null;
            this.xmlDoc.Load(FilePath);
            XmlNode xmlNode = this.xmlDoc.SelectSingleNode(ParentNode);
            XmlElement xmlElement = this.xmlDoc.CreateElement(CreateNodeName);
            xmlElement.InnerText = CreateNodeValue;
            xmlElement.SetAttribute(AttributeName, AttributeValue);
            xmlNode.AppendChild(xmlElement);
            this.xmlDoc.Save(FilePath);
        }
        public void CreateNode(string ParentNode, string CreateNodeName, string CreateNodeValue, string AttributeName, string AttributeValue)
        {
            this.xmlDoc = new XmlDataDocument();
            this.xmlDoc.XmlResolver = null;
            this.xmlDoc.Load(this.xmlPath_);
            XmlNode xmlNode = this.xmlDoc.SelectSingleNode(ParentNode);
            XmlElement xmlElement = this.xmlDoc.CreateElement(CreateNodeName);
            xmlElement.InnerText = CreateNodeValue;
            xmlElement.SetAttribute(AttributeName, AttributeValue);
            xmlNode.AppendChild(xmlElement);
            this.xmlDoc.Save(this.xmlPath_);
        }
        /// <summary>
        /// Only direct children of ParentNode are checked. Names are compared case-sensitively and
        /// include any prefix. Every matching child is updated, not just the first.
        /// </summary>
        public void UpDateXmlNode(string ParentNode, string NodeName, string NodeValue)
        {
            this.xmlDoc = new XmlDocument();
            this.xmlDoc.XmlResolver = null;
            this.xmlDoc.Load(this.xmlPath_);
            XmlNodeList childNodes = this.xmlDoc.SelectSingleNode(ParentNode).ChildNodes;
            foreach (XmlNode xmlNode in childNodes)
            {
                if (xmlNode.Name == NodeName)
                {
                    // Setting InnerText replaces any child elements of the node with a single text
                    // node.
                    xmlNode.InnerText = NodeValue;
                }
            }
            this.xmlDoc.Save(this.xmlPath_);
        }
        /// <summary>
        /// Overwrites the whole content of the first node that ParentNode selects, including any
        /// child elements.
        /// </summary>
        public void UpDateXmlNode(string ParentNode, string NodeValue)
        {
            this.xmlDoc = new XmlDocument();
            this.xmlDoc.XmlResolver = null;
            this.xmlDoc.Load(this.xmlPath_);
            XmlNode xmlNode = this.xmlDoc.SelectSingleNode(ParentNode);
            xmlNode.InnerText = NodeValue;
            this.xmlDoc.Save(this.xmlPath_);
        }
        /// <summary>
        /// Removes only the first match. A path that matches nothing gives a null node, so the call
        /// throws before anything is saved.
        /// </summary>
        public void DelXmlNode(string DelNodeName)
        {
            this.xmlDoc = new XmlDocument();
            this.xmlDoc.XmlResolver = null;
            this.xmlDoc.Load(this.xmlPath_);
            XmlNode xmlNode = this.xmlDoc.SelectSingleNode(DelNodeName);
            xmlNode.ParentNode.RemoveChild(xmlNode);
            this.xmlDoc.Save(this.xmlPath_);
        }
        public void AddXmlAttribute(string Node, string AttributeName, string AttributeValue)
        {
            this.xmlDoc = new XmlDocument();
            this.xmlDoc.XmlResolver = null;
            this.xmlDoc.Load(this.xmlPath_);
            // The cast needs the XPath to select an element; an attribute or text node throws
            // InvalidCastException.
            XmlElement xmlElement = (XmlElement)this.xmlDoc.SelectSingleNode(Node);
            xmlElement.SetAttribute(AttributeName, AttributeValue);
            this.xmlDoc.Save(this.xmlPath_);
        }
        /// <summary>
        /// Every child of ParentNode is cast to XmlElement, so a comment or other non-element child
        /// throws before the save. GetAttribute returns "" for a missing attribute, so an Oldvalue
        /// of "" matches every child that lacks the attribute and adds it with newValue.
        /// </summary>
        public void UpdateXmlAttrubuteKey(string ParentNode, string AttributeName, string newValue, string Oldvalue)
        {
            this.xmlDoc = new XmlDocument();
            this.xmlDoc.XmlResolver = null;
            this.xmlDoc.Load(this.xmlPath_);
            XmlNodeList childNodes = this.xmlDoc.SelectSingleNode(ParentNode).ChildNodes;
            foreach (XmlNode xmlNode in childNodes)
            {
                XmlElement xmlElement = (XmlElement)xmlNode;
                if (xmlElement.GetAttribute(AttributeName) == Oldvalue)
                {
                    xmlElement.SetAttribute(AttributeName, newValue);
                }
            }
            this.xmlDoc.Save(this.xmlPath_);
        }
        /// <summary>
        /// Despite the parameter name, this matches child element names, not attributes, ignoring
        /// case through ToUpper: AttributeName "version" matches &lt;Version&gt;, and its text
        /// becomes newValue.
        /// </summary>
        public void UpdateXmlAttrubuteKey(string ParentNode, string AttributeName, string newValue)
        {
            this.xmlDoc = new XmlDocument();
            this.xmlDoc.XmlResolver = null;
            this.xmlDoc.Load(this.xmlPath_);
            XmlNodeList childNodes = this.xmlDoc.SelectSingleNode(ParentNode).ChildNodes;
            foreach (XmlNode xmlNode in childNodes)
            {
                XmlElement xmlElement = (XmlElement)xmlNode;
                if (xmlElement.Name.ToUpper() == AttributeName.ToUpper())
                {
                    xmlElement.InnerText = newValue;
                }
            }
            this.xmlDoc.Save(this.xmlPath_);
        }
        /// <summary>
        /// Selects the children of ParentNode by an attribute value and replaces their text
        /// content. An AttributeValue of "" also selects the children that lack the attribute.
        /// </summary>
        public void UpdateXmlAttrubute(string ParentNode, string AttributeName, string AttributeValue, string newValue)
        {
            this.xmlDoc = new XmlDocument();
            this.xmlDoc.XmlResolver = null;
            this.xmlDoc.Load(this.xmlPath_);
            XmlNodeList childNodes = this.xmlDoc.SelectSingleNode(ParentNode).ChildNodes;
            foreach (XmlNode xmlNode in childNodes)
            {
                XmlElement xmlElement = (XmlElement)xmlNode;
                if (xmlElement.GetAttribute(AttributeName) == AttributeValue)
                {
                    xmlElement.InnerText = newValue;
                }
            }
            this.xmlDoc.Save(this.xmlPath_);
        }
        /// <summary>
        /// Same selection as the overload above, but matching children get attribute AttrubuteName2
        /// set or added instead of a new text.
        /// </summary>
        public void UpdateXmlAttrubute(string ParentNode, string AttributeName, string AttributeValue, string AttrubuteName2, string newValue)
        {
            this.xmlDoc = new XmlDocument();
            this.xmlDoc.XmlResolver = null;
            this.xmlDoc.Load(this.xmlPath_);
            XmlNodeList childNodes = this.xmlDoc.SelectSingleNode(ParentNode).ChildNodes;
            foreach (XmlNode xmlNode in childNodes)
            {
                XmlElement xmlElement = (XmlElement)xmlNode;
                if (xmlElement.GetAttribute(AttributeName) == AttributeValue)
                {
                    xmlElement.SetAttribute(AttrubuteName2, newValue);
                }
            }
            this.xmlDoc.Save(this.xmlPath_);
        }
        /// <summary>
        /// Same steps as AddXmlAttribute: SetAttribute adds the attribute when it is absent and
        /// overwrites it when it is present.
        /// </summary>
        public void UpdateXmlAttrubute(string Node, string AttributeName, string newValue)
        {
            this.xmlDoc = new XmlDocument();
            this.xmlDoc.XmlResolver = null;
            this.xmlDoc.Load(this.xmlPath_);
            XmlElement xmlElement = (XmlElement)this.xmlDoc.SelectSingleNode(Node);
            xmlElement.SetAttribute(AttributeName, newValue);
            this.xmlDoc.Save(this.xmlPath_);
        }
        /// <summary>
        /// Removes the tested attribute only from children whose value equals AttributeValue;
        /// children with other values keep theirs.
        /// </summary>
        public void DelXmlAttribute(string ParentNode, string AttributeName, string AttributeValue)
        {
            this.xmlDoc = new XmlDocument();
            this.xmlDoc.XmlResolver = null;
            this.xmlDoc.Load(this.xmlPath_);
            XmlNodeList childNodes = this.xmlDoc.SelectSingleNode(ParentNode).ChildNodes;
            foreach (XmlNode xmlNode in childNodes)
            {
                XmlElement xmlElement = (XmlElement)xmlNode;
                if (xmlElement.GetAttribute(AttributeName) == AttributeValue)
                {
                    xmlElement.RemoveAttribute(AttributeName);
                }
            }
            this.xmlDoc.Save(this.xmlPath_);
        }
        /// <summary>
        /// RemoveAttribute does nothing when the element has no such attribute, and the file is
        /// still saved.
        /// </summary>
        public void DelXmlAttribute(string Node, string AttributeName)
        {
            this.xmlDoc = new XmlDocument();
            this.xmlDoc.XmlResolver = null;
            this.xmlDoc.Load(this.xmlPath_);
            XmlElement xmlElement = (XmlElement)this.xmlDoc.SelectSingleNode(Node);
            xmlElement.RemoveAttribute(AttributeName);
            this.xmlDoc.Save(this.xmlPath_);
        }
        /// <summary>
        /// Returns the live child list of the selected node. Edits made through it stay in memory,
        /// and nothing here writes them to the file.
        /// </summary>
        public XmlNodeList GetNodeList(string parentNode)
        {
            this.xmlDoc = new XmlDocument();
            this.xmlDoc.XmlResolver = null;
            this.xmlDoc.Load(this.xmlPath_);
            return this.xmlDoc.SelectSingleNode(parentNode).ChildNodes;
        }
        /// <summary>
        /// Returns null when nothing matches; the document is not saved, so a caller's edits to the
        /// node are not written to the file.
        /// </summary>
        public XmlNode GetNode(string Node)
        {
            this.xmlDoc = new XmlDocument();
            this.xmlDoc.XmlResolver = null;
            this.xmlDoc.Load(this.xmlPath_);
            return this.xmlDoc.SelectSingleNode(Node);
        }
        /// <summary>
        /// The cast fails with InvalidCastException if the match is not an element, and a null
        /// match is returned as null.
        /// </summary>
        public XmlElement GetElement(string Node)
        {
            this.xmlDoc = new XmlDocument();
            this.xmlDoc.XmlResolver = null;
            this.xmlDoc.Load(this.xmlPath_);
            return (XmlElement)this.xmlDoc.SelectSingleNode(Node);
        }
        public string GetNodeValue(string Node)
        {
            this.xmlDoc = new XmlDocument();
            this.xmlDoc.XmlResolver = null;
            this.xmlDoc.Load(this.xmlPath_);
            XmlElement xmlElement = (XmlElement)this.xmlDoc.SelectSingleNode(Node);

            // InnerText joins the text of every descendant, so for <a><b>1</b><c>2</c></a> the
            // result is "12".
            return xmlElement.InnerText;
        }
        /// <summary>
        /// Returns the text of the first child whose attribute matches, or "" when none does, so a
        /// missing match and an empty element give the same result.
        /// </summary>
        public string GetNodeValue(string ParentNode, string AttrubuteName, string AttributeValue)
        {
            string result = "";
            this.xmlDoc = new XmlDocument();
            this.xmlDoc.XmlResolver = null;
            this.xmlDoc.Load(this.xmlPath_);
            XmlNodeList childNodes = this.xmlDoc.SelectSingleNode(ParentNode).ChildNodes;
            foreach (XmlNode xmlNode in childNodes)
            {
                XmlElement xmlElement = (XmlElement)xmlNode;
                if (xmlElement.GetAttribute(AttrubuteName) == AttributeValue)
                {
                    result = xmlElement.InnerText;
                    break;
                }
            }
            return result;
        }
        /// <summary>
        /// Appends an empty element as the last child of the first node matched by parentNode.
        /// </summary>
        public void AddChildNode(string parentNode, string childNode)
        {
            this.xmlDoc = new XmlDocument();
            this.xmlDoc.XmlResolver = null;
            this.xmlDoc.Load(this.xmlPath_);
            XmlNode xmlNode = this.xmlDoc.SelectSingleNode(parentNode);
            XmlNode newChild = this.xmlDoc.CreateElement(childNode);
            xmlNode.AppendChild(newChild);
            this.xmlDoc.Save(this.xmlPath_);
        }
        public void AddChildNode(string parnetNode, string childNode, string NodeValue)
        {
            this.xmlDoc = new XmlDocument();
            this.xmlDoc.XmlResolver = null;
            this.xmlDoc.Load(this.xmlPath_);
            XmlNode xmlNode = this.xmlDoc.SelectSingleNode(parnetNode);
            XmlNode newChild = this.xmlDoc.CreateElement(childNode);
            // The value is set before the append, so the element is created together with its text
            // content.
            newChild.InnerText = NodeValue;
            xmlNode.AppendChild(newChild);
            this.xmlDoc.Save(this.xmlPath_);
        }
        /// <summary>
        /// DocumentElement is the root element, or null for a document without one.
        /// </summary>
        public XmlNode GetXmlRoot()
        {
            this.xmlDoc = new XmlDocument();
            this.xmlDoc.XmlResolver = null;
            this.xmlDoc.Load(this.xmlPath_);
            return this.xmlDoc.DocumentElement;
        }
        public string GetXmlRootString()
        {
            this.xmlDoc = new XmlDocument();
            this.xmlDoc.XmlResolver = null;
            this.xmlDoc.Load(this.xmlPath_);
            // Name is the qualified name, so a root written as <x:Root> returns "x:Root".
            return this.xmlDoc.DocumentElement.Name;
        }
        /// <summary>
        /// The class holds no open file or writer between calls, so disposing releases nothing;
        /// SuppressFinalize is the standard dispose pattern even though no finalizer is declared.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// The disposing branch is empty, so both the managed and the finalizer paths end up only
        /// marking the instance as disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                }
            }
            this.disposed = true;
        }
    }//end class
}//end namespace
