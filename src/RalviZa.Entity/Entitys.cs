/*
 * Defines the XML-mapped data classes for statuses, direct messages, users, trends, saved searches
 * and photos, read with XmlSerializer. Wrapper classes map a root element onto an
 * ObservableCollection so parsed lists can be bound directly to WPF views. DirectMsgs is itself
 * the collection: its items come from children named direct_message, the type name set on
 * DirectMsg.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Xml.Serialization;
using System.Collections.ObjectModel;
using System.Globalization;

namespace RalviZa.Entity
{
    /// <summary>
    /// Each trend child element becomes one entry in Items.
    /// </summary>
    [XmlRootAttribute("trends")]
    public class Trends
    {
        [XmlElement("trend")]
        public ObservableCollection<Trend> Items { get; set; }
    }
    /// 
    /// 私信消息的Entity
    /// 
    [System.Xml.Serialization.XmlTypeAttribute(TypeName = "array")]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="direct-messages")]
    public class DirectMsgs : ObservableCollection<DirectMsg>
    {
    }
    [XmlRootAttribute("users")]
    public class Users
    {
        /// <summary>
        /// The singular property name still holds every user child element.
        /// </summary>
        [XmlElement("user")]
        public ObservableCollection<User> Item { get; set; }
    }
    /// 
    /// 用户发布的消息
    /// 
    [XmlRootAttribute("status")]
    public class Status
    {
        [XmlElement("id")]
        public string Id { get; set; }
        [XmlElement("text")]
        public string Text { get; set; }
        /// <summary>
        /// Kept as the raw string because this format is not read by XmlSerializer as a DateTime;
        /// CreateTime parses it.
        /// </summary>
        [XmlElement("created_at")]
        public string created_at { get; set; }
        /// <summary>
        /// Get-only, so XmlSerializer ignores it. It parses on every read with a fixed English
        /// culture. A null or mismatched value throws instead of returning a default. Because the
        /// format includes an offset, the result is shifted to local time.
        /// </summary>
        public DateTime CreateTime
        {
            get
            {
                return DateTime.ParseExact(created_at, "ddd MMM dd HH:mm:ss zzzz yyyy", new CultureInfo("en-us"));
            }
        }
        [XmlElement("source")]
        public string Source { get; set; }
        /// <summary>
        /// XmlSerializer reads this as xs:boolean, so the element text must be true, false, 1 or 0.
        /// </summary>
        [XmlElement("favorited")]
        public Boolean Favorited { get; set; }
        [XmlElement("user")]
        public User User { get; set; }
        [XmlElement("photo")]
        public Photo Photo { get; set; }
        /// <summary>
        /// Left null when the element is absent, as for a status that is not a reply.
        /// </summary>
        [XmlElement("in_reply_to_status_id")]
        public string ReplyToStatusID { get; set; }
        [XmlElement("in_reply_to_screen_name")]
        public string ReplyToUserScreenName { get; set; }

    }
    
    /// 
    /// 消息中的图片
    /// 
    public class Photo
    {
        [XmlElement("imageurl")]
        public string ImageUrl { get; set; }
        [XmlElement("thumburl")]
        public string ThumbUrl { get; set; }
        [XmlElement("largeurl")]
        public string LargeUrl { get; set; }

    }
    [XmlRootAttribute("statuses")]
    public class Statuses
    {
        /// 
        /// 返回的消息集合
        /// 
        [XmlElement("status")]
        public ObservableCollection<Status> Items { get; set; }
    }
    [XmlRootAttribute("saved_searches")]
    public class SavedSearchs
    {
        /// 
        /// 返回的保存搜索集合
        /// 
        [XmlElement("saved_search")]
        public ObservableCollection<SavedSearch> Items { get; set; }
    }
    /// 
    /// 单个私信消息
    /// 
    [XmlRootAttribute("direct_message")]
    [XmlType("direct_message")]
    public class DirectMsg
    {
        [XmlElement("id")]
        public string Id { get; set; }
        [XmlElement("text")]
        public string Text { get; set; }
        [XmlElement("created_at")]
        public string created_at { get; set; }
        /// <summary>
        /// Same parse and failure rules as Status.CreateTime.
        /// </summary>
        public DateTime CreateTime
        {
            get
            {
                return DateTime.ParseExact(created_at, "ddd MMM dd HH:mm:ss zzzz yyyy", new CultureInfo("en-us"));
            }
        }
        [XmlElement("sender")]
        public User Sender { get; set; }
        [XmlElement("recipient")]
        public User Recipient { get; set; }

    }
}
