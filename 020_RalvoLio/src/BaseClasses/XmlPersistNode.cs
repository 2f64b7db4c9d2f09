using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace BaseClasses
{
    /// <summary>
    /// A named settings node: string attributes and child nodes, saved as an XML element.
    /// </summary>
    public class XmlPersistNode
    {
        private readonly Dictionary<string, string> m_Attributes = new Dictionary<string, string>();
        private readonly List<XmlPersistNode> m_Nodes = new List<XmlPersistNode>();

        public XmlPersistNode(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        public int NodeCount
        {
            get { return m_Nodes.Count; }
        }

        public XmlPersistNode this[int index]
        {
            get { return m_Nodes[index]; }
        }

        /// <summary>
        /// An attribute's value; null when the node does not have it.
        /// </summary>
        public string this[string attribute]
        {
            get { return m_Attributes.TryGetValue(attribute, out string value) ? value : null; }
            set { m_Attributes[attribute] = value; }
        }

        /// <summary>
        /// Writes a flag attribute as "1" or "0".
        /// </summary>
        public void SetBoolAttr(string attribute, bool value)
        {
            this[attribute] = value ? "1" : "0";
        }

        /// <summary>
        /// A flag attribute written by <see cref="SetBoolAttr"/>; the fallback when the node does not
        /// have it or it holds something else.
        /// </summary>
        public bool GetBoolAttr(string attribute, bool fallback)
        {
            switch (this[attribute])
            {
                case "1": return true;
                case "0": return false;
                default: return fallback;
            }
        }

        /// <summary>
        /// Adds an empty child node of the given name and returns it.
        /// </summary>
        public XmlPersistNode AddNode(string name)
        {
            XmlPersistNode node = new XmlPersistNode(name);
            m_Nodes.Add(node);
            return node;
        }

        /// <summary>
        /// Reads the XML text's root element into this node; bad XML throws.
        /// </summary>
        public XmlPersistNode LoadFromString(string xml)
        {
            return LoadFromString(xml, true);
        }

        /// <summary>
        /// Reads the XML text's root element into this node and returns it; on bad XML returns null,
        /// or throws when asked to.
        /// </summary>
        public XmlPersistNode LoadFromString(string xml, bool throwOnError, object state)
        {
            return LoadFromString(xml, throwOnError);
        }

        public XmlPersistNode LoadFromString(string xml, bool throwOnError)
        {
            XmlDocument document = new XmlDocument();
            try
            {
                document.LoadXml(xml);
            }
            catch (XmlException)
            {
                if (throwOnError)
                {
                    throw;
                }
                return null;
            }
            ReadElement(document.DocumentElement);
            return this;
        }

        public string SaveToString(bool indent = false)
        {
            XmlDocument document = new XmlDocument();
            document.AppendChild(ToElement(document));
            using (StringWriter writer = new StringWriter())
            {
                using (XmlWriter xmlWriter = XmlWriter.Create(writer, new XmlWriterSettings { Indent = indent, OmitXmlDeclaration = true }))
                {
                    document.Save(xmlWriter);
                }
                return writer.ToString();
            }
        }

        private XmlElement ToElement(XmlDocument document)
        {
            XmlElement element = document.CreateElement(string.IsNullOrEmpty(Name) ? "Node" : Name);
            foreach (KeyValuePair<string, string> attribute in m_Attributes)
            {
                element.SetAttribute(attribute.Key, attribute.Value);
            }
            foreach (XmlPersistNode node in m_Nodes)
            {
                element.AppendChild(node.ToElement(document));
            }
            return element;
        }

        protected void ReadElement(XmlElement element)
        {
            Name = element.Name;
            m_Attributes.Clear();
            m_Nodes.Clear();
            foreach (XmlAttribute attribute in element.Attributes)
            {
                m_Attributes[attribute.Name] = attribute.Value;
            }
            foreach (XmlNode child in element.ChildNodes)
            {
                if (child is XmlElement childElement)
                {
                    XmlPersistNode node = new XmlPersistNode(childElement.Name);
                    node.ReadElement(childElement);
                    m_Nodes.Add(node);
                }
            }
        }
    }

    /// <summary>
    /// The root node of a settings file or string.
    /// </summary>
    public class XmlPersistFile : XmlPersistNode
    {
        public XmlPersistFile() : this(string.Empty) { }

        public XmlPersistFile(string name) : base(name) { }

        /// <summary>
        /// Starts an empty document: no attributes, no child nodes, the root element named as given.
        /// </summary>
        public void CreateNew(string rootName)
        {
            ReadElement(new XmlDocument().CreateElement(rootName));
        }

        /// <summary>
        /// Reads the file's root element into this node and returns it.
        /// </summary>
        /// <summary>
        /// Writes this node, indented, as the file's root element.
        /// </summary>
        public void SaveToXmlFile(string fileName)
        {
            File.WriteAllText(fileName, SaveToString(true));
        }

        public XmlPersistNode LoadFromXmlFile(string fileName, bool throwOnError, object state)
        {
            return LoadFromString(File.ReadAllText(fileName), throwOnError);
        }
    }
}
