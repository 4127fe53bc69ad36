using System.Collections.Generic;
using System.Security;
using System.Xml;

/// <summary>
/// XML配置解析
/// A table is a root element whose children are rows; each row's child elements are its fields,
/// and the "id" field is the row's key.
/// </summary>
public class XMLParser
{
    /// <summary>
    /// Read with XmlDocument (the runtime's SecurityElement.FromString parses nothing), as elements
    /// with their text.
    /// </summary>
    public static SecurityElement LoadXML(string xml)
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(xml.TrimStart('\uFEFF'));
        return ToElement(doc.DocumentElement);
    }

    private static SecurityElement ToElement(XmlElement node)
    {
        SecurityElement element = new SecurityElement(node.Name);
        foreach (XmlNode child in node.ChildNodes)
        {
            if (child is XmlElement)
            {
                element.AddChild(ToElement((XmlElement)child));
            }
            else if (child is XmlText || child is XmlCDataSection)
            {
                element.Text = SecurityElement.Escape(child.Value);
            }
        }
        return element;
    }

    /// <summary>
    /// Rows keyed by their int id; a row without an id or with a repeated id is logged and left out.
    /// </summary>
    public static Dictionary<int, Dictionary<string, string>> LoadIntMap(SecurityElement xml, string source)
    {
        Dictionary<int, Dictionary<string, string>> result = new Dictionary<int, Dictionary<string, string>>();
        if (xml == null || xml.Children == null)
        {
            return result;
        }
        foreach (SecurityElement row in xml.Children)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            if (row.Children != null)
            {
                foreach (SecurityElement field in row.Children)
                {
                    fields[field.Tag] = field.Text ?? string.Empty;
                }
            }
            int id;
            if (!fields.ContainsKey("id") || !int.TryParse(fields["id"], out id))
            {
                OutLog.Error(null, source + ": row without id");
                continue;
            }
            if (result.ContainsKey(id))
            {
                OutLog.Error(null, source + ": repeated id " + id);
                continue;
            }
            result.Add(id, fields);
        }
        return result;
    }
}
