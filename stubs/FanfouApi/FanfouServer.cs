// Working replacement of the Fanfou API (api.fanfou.com), which cannot be reached from here. It serves, on
// 127.0.0.1 only, the calls that RalviZa.Task makes and nothing more: in memory, HTTP Basic auth, XML in the
// shapes that RalviZa.Entity reads. Users come from the command line: --user id:password[:protected].
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace FanfouApi
{
    public class FanfouServer
    {
        private class Account
        {
            public string Id, Password;
            public bool Protected;
            public readonly HashSet<string> Following = new HashSet<string>();
            public readonly List<XElement> Searches = new List<XElement>();
        }

        private class StatusRecord
        {
            public int Id, Photo = -1;
            public Account User;
            public string Text, ReplyToStatusId, ReplyToUserId, ReplyToScreenName, RepostStatusId;
            public DateTime Created;
            public readonly HashSet<string> FavoritedBy = new HashSet<string>();
        }

        private class Message
        {
            public int Id;
            public Account Sender, Recipient;
            public string Text, ReplyId;
            public DateTime Created;
        }

        private readonly Dictionary<string, Account> m_users = new Dictionary<string, Account>();
        private readonly List<StatusRecord> m_posts = new List<StatusRecord>();
        private readonly List<Message> m_messages = new List<Message>();
        private readonly List<byte[]> m_photos = new List<byte[]>();
        private DateTime m_clock;
        private string m_address;

        /// <summary>Starts the server; --urls (default http://127.0.0.1:5080) must name 127.0.0.1.</summary>
        public static WebApplication Start(string[] args)
        {
            FanfouServer server = new FanfouServer();
            List<string> rest = new List<string>();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] != "--user")
                {
                    rest.Add(args[i]);
                    continue;
                }
                string[] parts = args[++i].Split(':');
                server.m_users[parts[0]] = new Account { Id = parts[0], Password = parts[1], Protected = parts.Length > 2 && parts[2] == "protected" };
            }
            WebApplicationBuilder builder = WebApplication.CreateBuilder(rest.ToArray());
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            string urls = builder.Configuration["urls"] ?? "http://127.0.0.1:5080";
            if (urls.Split(';').Any(url => new Uri(url).Host != "127.0.0.1"))
            {
                throw new ArgumentException("the replacement serves on 127.0.0.1 only: " + urls);
            }
            builder.WebHost.UseUrls(urls);
            WebApplication app = builder.Build();
            server.Map(app);
            app.Start();
            return app;
        }

        private void Map(WebApplication app)
        {
            Get(app, "/account/verify_credentials.xml", (c, me) => UserXml("user", me, me));
            Get(app, "/statuses/home_timeline.xml", (c, me) => Statuses(c, me, p => p.User == me || me.Following.Contains(p.User.Id)));
            Get(app, "/statuses/mentions.xml", (c, me) => Statuses(c, me, p => p.Text.Contains("@" + me.Id) || p.ReplyToUserId == me.Id));
            Get(app, "/statuses/public_timeline.xml", (c, me) => Statuses(c, me, p => !p.User.Protected));
            Get(app, "/statuses/user_timeline.xml", (c, me) =>
            {
                Account user = Find(Arg(c, "id") ?? me.Id);
                return user == null ? 404 : Statuses(c, me, p => p.User == user);
            });
            Get(app, "/statuses/show.xml", (c, me) =>
            {
                StatusRecord post = FindPost(Arg(c, "id"));
                return post == null ? 404 : StatusXml(post, me);
            });
            Get(app, "/search/public_timeline.xml", (c, me) =>
            {
                string q = Arg(c, "q");
                return string.IsNullOrWhiteSpace(q) ? 400 : Statuses(c, me, p => !p.User.Protected && p.Text.Contains(q, StringComparison.OrdinalIgnoreCase));
            });
            Post(app, "/statuses/update.xml", (c, me) =>
            {
                string text = Arg(c, "status");
                return string.IsNullOrWhiteSpace(text) ? 400 : StatusXml(Publish(c, me, text), me);
            });
            Post(app, "/photos/upload.xml", (c, me) =>
            {
                IFormFile photo = c.Request.Form.Files["photo"];
                if (photo == null)
                {
                    return 400;
                }
                MemoryStream bytes = new MemoryStream();
                photo.CopyTo(bytes);
                m_photos.Add(bytes.ToArray());
                StatusRecord post = Publish(c, me, Arg(c, "status") ?? string.Empty);
                post.Photo = m_photos.Count - 1;
                return StatusXml(post, me);
            });
            // The size part of the path is ignored, so the image, thumb and large URLs all give
            // the same stored bytes, unlike Fanfou, where they serve different sizes of the photo.
            app.MapGet("/photos/{photo:int}/{size}.jpg", (int photo) =>
            {
                lock (m_users)
                {
                    return photo < m_photos.Count ? Results.Bytes(m_photos[photo], "image/jpeg") : Results.NotFound();
                }
            });
            Post(app, "/favorites/create/{id}.xml", (c, me) =>
            {
                StatusRecord post = FindPost((string)c.Request.RouteValues["id"]);
                if (post == null)
                {
                    return 404;
                }
                post.FavoritedBy.Add(me.Id);
                return StatusXml(post, me);
            });
            Get(app, "/trends/list.xml", (c, me) => new XElement("trends",
                m_posts.Where(p => !p.User.Protected).TakeLast(100)
                    .SelectMany(p => Regex.Matches(p.Text, "#([^#\\s]+)#").Select(m => m.Groups[1].Value))
                    .GroupBy(topic => topic).OrderByDescending(g => g.Count()).Take(10)
                    .Select(g => new XElement("trend", new XElement("name", g.Key), new XElement("query", g.Key)))));
            Get(app, "/saved_searches/list.xml", (c, me) => new XElement("saved_searches", me.Searches));
            Post(app, "/saved_searches/create.xml", (c, me) =>
            {
                string query = Arg(c, "query");
                if (string.IsNullOrWhiteSpace(query))
                {
                    return 400;
                }
                XElement search = me.Searches.FirstOrDefault(s => (string)s.Element("query") == query);
                if (search == null)
                {
                    search = new XElement("saved_search", new XElement("id", me.Searches.Count + 1), new XElement("name", query), new XElement("query", query));
                    me.Searches.Add(search);
                }
                return search;
            });
            Post(app, "/direct_messages/new.xml", (c, me) =>
            {
                Account to = Find(Arg(c, "user"));
                string text = Arg(c, "text");
                if (to == null)
                {
                    return 404;
                }
                if (!me.Following.Contains(to.Id) || !to.Following.Contains(me.Id))
                {
                    return 403;
                }
                if (string.IsNullOrWhiteSpace(text))
                {
                    return 400;
                }
                Message message = new Message { Id = m_messages.Count + 1, Sender = me, Recipient = to, Text = text, ReplyId = Arg(c, "in_reply_to_id"), Created = Tick() };
                m_messages.Add(message);
                return MessageXml(message, me);
            });
            Get(app, "/direct_messages/inbox.xml", (c, me) => Messages(c, me, m => m.Recipient == me));
            Get(app, "/direct_messages/sent.xml", (c, me) => Messages(c, me, m => m.Sender == me));
            Get(app, "/friendships/exists.xml", (c, me) =>
            {
                Account a = Find(Arg(c, "user_a")), b = Find(Arg(c, "user_b"));
                return a == null || b == null ? 404 : new XElement("friends", a.Following.Contains(b.Id));
            });
            Post(app, "/friendships/create.xml", (c, me) =>
            {
                Account user = Find(Arg(c, "id"));
                if (user == null)
                {
                    return 404;
                }
                if (user.Protected && !me.Following.Contains(user.Id))
                {
                    return 403;
                }
                me.Following.Add(user.Id);
                return UserXml("user", user, me);
            });
            Post(app, "/friendships/destroy.xml", (c, me) =>
            {
                Account user = Find(Arg(c, "id"));
                return user == null || !me.Following.Remove(user.Id) ? 404 : UserXml("user", user, me);
            });
            Get(app, "/users/show.xml", (c, me) =>
            {
                Account user = Find(Arg(c, "id") ?? me.Id);
                return user == null ? 404 : UserXml("user", user, me);
            });
            Get(app, "/statuses/followers.xml", (c, me) => Users(c, me, (user, other) => other.Following.Contains(user.Id)));
            Get(app, "/statuses/friends.xml", (c, me) => Users(c, me, (user, other) => user.Following.Contains(other.Id)));
        }

        private void Get(WebApplication app, string path, Func<HttpContext, Account, object> handler)
        {
            app.MapGet(path, (HttpContext c) => Answer(c, handler));
        }

        private void Post(WebApplication app, string path, Func<HttpContext, Account, object> handler)
        {
            app.MapPost(path, (HttpContext c) => Answer(c, handler));
        }

        /// <summary>Checks the Basic credentials, then runs the handler: an int is a status code, an element the answer.</summary>
        private async Task Answer(HttpContext c, Func<HttpContext, Account, object> handler)
        {
            if (c.Request.HasFormContentType)
            {
                await c.Request.ReadFormAsync();
            }
            object result = 401;
            lock (m_users)
            {
                m_address = c.Request.Scheme + "://" + c.Request.Host + "/";
                Account me = Authenticate(c.Request.Headers.Authorization.ToString());
                if (me != null)
                {
                    result = handler(c, me);
                }
            }
            if (result is int status)
            {
                c.Response.StatusCode = status;
                return;
            }
            c.Response.ContentType = "application/xml; charset=utf-8";
            await c.Response.WriteAsync(((XElement)result).ToString());
        }

        private Account Authenticate(string header)
        {
            if (!header.StartsWith("Basic "))
            {
                return null;
            }
            string[] credentials = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6))).Split(':', 2);
            Account user = Find(credentials[0]);
            return user != null && credentials.Length == 2 && user.Password == credentials[1] ? user : null;
        }

        private static string Arg(HttpContext c, string name)
        {
            string value = c.Request.Query[name];
            return value ?? (c.Request.HasFormContentType ? (string)c.Request.Form[name] : null);
        }

        private static int Arg(HttpContext c, string name, int otherwise)
        {
            return int.TryParse(Arg(c, name), out int value) ? value : otherwise;
        }

        private Account Find(string id)
        {
            return id != null && m_users.TryGetValue(id, out Account user) ? user : null;
        }

        private StatusRecord FindPost(string id)
        {
            return m_posts.FirstOrDefault(p => p.Id.ToString() == id);
        }

        /// <summary>Each status or message a second after the one before, so that their times order them.</summary>
        private DateTime Tick()
        {
            DateTime now = DateTime.UtcNow;
            now = now.AddTicks(-(now.Ticks % TimeSpan.TicksPerSecond));
            m_clock = now > m_clock ? now : m_clock.AddSeconds(1);
            return m_clock;
        }

        private StatusRecord Publish(HttpContext c, Account me, string text)
        {
            StatusRecord replyTo = FindPost(Arg(c, "in_reply_to_status_id"));
            StatusRecord post = new StatusRecord
            {
                Id = m_posts.Count + 1, User = me, Text = text, Created = Tick(),
                ReplyToStatusId = replyTo?.Id.ToString(), ReplyToUserId = replyTo == null ? null : Arg(c, "in_reply_to_user_id") ?? replyTo.User.Id,
                ReplyToScreenName = replyTo?.User.Id, RepostStatusId = FindPost(Arg(c, "repost_status_id"))?.Id.ToString(),
            };
            m_posts.Add(post);
            return post;
        }

        /// <summary>Newest first, after since_id, up to max_id, count a page (20 unless given), page from 1.</summary>
        private static IEnumerable<T> Page<T>(HttpContext c, IEnumerable<T> items, Func<T, int> id)
        {
            int since = Arg(c, "since_id", 0), max = Arg(c, "max_id", int.MaxValue), count = Arg(c, "count", 20);
            return items.Where(i => id(i) > since && id(i) <= max).OrderByDescending(id).Skip((Arg(c, "page", 1) - 1) * count).Take(count);
        }

        private XElement Statuses(HttpContext c, Account me, Func<StatusRecord, bool> filter)
        {
            return new XElement("statuses", Page(c, m_posts.Where(filter), p => p.Id).Select(p => StatusXml(p, me)));
        }

        private XElement Messages(HttpContext c, Account me, Func<Message, bool> filter)
        {
            return new XElement("direct-messages", Page(c, m_messages.Where(filter), m => m.Id).Select(m => MessageXml(m, me)));
        }

        private object Users(HttpContext c, Account me, Func<Account, Account, bool> related)
        {
            Account user = Find(Arg(c, "id") ?? me.Id);
            if (user == null)
            {
                return 404;
            }
            int count = 20;
            return new XElement("users", m_users.Values.Where(other => related(user, other))
                .Skip((Arg(c, "page", 1) - 1) * count).Take(count).Select(other => UserXml("user", other, me)));
        }

        private XElement UserXml(string name, Account user, Account viewer)
        {
            // Here screen_name repeats the account id, unlike Fanfou, where a user's screen name
            // is a display name set apart from the id.
            return new XElement(name, new XElement("id", user.Id), new XElement("screen_name", user.Id),
                new XElement("profile_image_url", m_address + "avatars/" + user.Id + ".jpg"),
                new XElement("following", viewer.Following.Contains(user.Id)));
        }

        private XElement StatusXml(StatusRecord post, Account viewer)
        {
            string photo = m_address + "photos/" + post.Photo + "/";
            // The source element is always "RalviZa" here, whoever posted, unlike Fanfou, where it
            // names the client that sent the status.
            return new XElement("status", new XElement("id", post.Id), new XElement("text", post.Text), new XElement("created_at", Time(post.Created)),
                new XElement("source", "RalviZa"), new XElement("favorited", post.FavoritedBy.Contains(viewer.Id)),
                Optional("in_reply_to_status_id", post.ReplyToStatusId), Optional("in_reply_to_user_id", post.ReplyToUserId),
                Optional("in_reply_to_screen_name", post.ReplyToScreenName), Optional("repost_status_id", post.RepostStatusId),
                UserXml("user", post.User, viewer),
                post.Photo < 0 ? null : new XElement("photo", new XElement("imageurl", photo + "image.jpg"),
                    new XElement("thumburl", photo + "thumb.jpg"), new XElement("largeurl", photo + "large.jpg")));
        }

        private XElement MessageXml(Message message, Account viewer)
        {
            return new XElement("direct_message", new XElement("id", message.Id), new XElement("text", message.Text),
                new XElement("created_at", Time(message.Created)), Optional("in_reply_to_id", message.ReplyId),
                UserXml("sender", message.Sender, viewer), UserXml("recipient", message.Recipient, viewer));
        }

        private static XElement Optional(string name, string value)
        {
            return value == null ? null : new XElement(name, value);
        }

        private static string Time(DateTime time)
        {
            return time.ToString("ddd MMM dd HH:mm:ss +0000 yyyy", CultureInfo.InvariantCulture);
        }
    }
}
