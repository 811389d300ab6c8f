// Stand-in for Unity's asset classes: TextAsset holds the text of a file in Resources; Sprite, Texture, Material,
// Font, Mesh and PhysicMaterial are engine assets holding data (other stand-in files add their members).
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text { get { return Encoding.UTF8.GetString(data); } }
        public byte[] bytes { get { return data; } }
        public override string ToString() { return text; }
    }
    public partial class Texture : Object { }
    public partial class Texture2D : Texture { }
    public partial class Sprite : Object { }
    public partial class Material : Object { }
    public partial class Font : Object { }
    public partial class Mesh : Object { }
    public class PhysicMaterial : Object { }
}
