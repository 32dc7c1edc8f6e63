/*
 * XmlSerializer reads a trend element's name and query child elements into these two string
 * properties.
 */
using System.Xml.Serialization;

namespace RalviZa.Entity
{
    /// 
    /// 热门话题
    /// 
    [XmlRootAttribute("trend")]
    public class Trend
    {
        [XmlElement("name")]
        public string Name { get; set; }
        [XmlElement("query")]
        public string Query { get; set; }
    }
}
