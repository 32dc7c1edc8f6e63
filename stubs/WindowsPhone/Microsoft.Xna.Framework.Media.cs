// Stand-in for XNA's Microsoft.Xna.Framework.Media: the phone's picture library is a folder here.
using System.IO;

namespace Microsoft.Xna.Framework.Media
{
    public class MediaLibrary
    {
        public static string Folder = Path.Combine(Path.GetTempPath(), "RalviZaPictures");

        public void SavePicture(string name, Stream source)
        {
            Directory.CreateDirectory(Folder);
            using (FileStream file = File.Create(Path.Combine(Folder, name)))
            {
                source.CopyTo(file);
            }
        }
    }
}
