/*
 * Maps a saved_search XML element onto this class for XmlSerializer, reading its id, name and
 * query child elements as strings.
 */
using System.Xml.Serialization;

namespace RalviZa.Entity
{
    /// 
    /// 保存的搜索
    /// 
    [XmlRootAttribute("saved_search")]
    public class SavedSearch
    {
        [XmlElement("id")]
        public string Id { get; set; }
        [XmlElement("name")]
        public string Name { get; set; }
        [XmlElement("query")]
        public string Query { get; set; }
    }
}
