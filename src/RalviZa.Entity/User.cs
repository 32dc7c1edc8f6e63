/*
 * XmlSerializer reads a user element into this class; following must hold an XML boolean such as
 * true or false, while the other fields stay strings.
 */
using System;
using System.Xml.Serialization;

namespace RalviZa.Entity
{
    /// 
    /// 用户
    /// 
    [XmlRootAttribute("user")]
    public class User
    {
        [XmlElement("id")]
        public string ID { get; set; }
        [XmlElement("screen_name")]
        public string ScreenName { get; set; }
        [XmlElement("profile_image_url")]
        public string ProfileImageUrl { get; set; }
        [XmlElement("following")]
        public Boolean Following { get; set; }
    }
}
