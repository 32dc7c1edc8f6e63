/*
 * Checks that a direct-message list in the XML shape the API sends deserializes into DirectMsgs,
 * including the message id and the nested sender and recipient.
 */
using System.IO;
using System.Xml.Serialization;
using RalviZa.Entity;
using Xunit;

namespace RalviZa.Tests
{
    public class EntityTests
    {
        [Fact]
        public void DirectMessageListAsTheApiSendsItFillsDirectMsgs()
        {
            // The hyphenated root and the underscored element names are what the API sends, and
            // the serializer attributes on DirectMsgs have to match them.
            string xml = "<direct-messages><direct_message><id>7</id><text>hi</text><created_at>Sat Jul 30 08:00:00 +0000 2011</created_at>"
                + "<sender><id>alice</id><screen_name>alice</screen_name></sender><recipient><id>bob</id></recipient></direct_message></direct-messages>";

            DirectMsgs msgs = (DirectMsgs)new XmlSerializer(typeof(DirectMsgs)).Deserialize(new StringReader(xml));

            DirectMsg msg = Assert.Single(msgs);
            Assert.Equal("7", msg.Id);
            Assert.Equal("alice", msg.Sender.ScreenName);
            Assert.Equal("bob", msg.Recipient.ID);
        }
    }
}
