// Stand-in for UnityEngine's Material and Shader (Unity engine, not available here): a material keeps its name,
// shader and color; Shader.Find gives a shader of any name (there are no shader assets here).
namespace UnityEngine
{
    public class Material : Object
    {
        public Material(Shader shader)
        {
            this.shader = shader;
            name = "";
        }

        public Material(Material source)
        {
            shader = source.shader;
            color = source.color;
            name = source.name;
        }

        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public sealed class Shader : Object
    {
        private Shader() { }

        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }
    }
}
