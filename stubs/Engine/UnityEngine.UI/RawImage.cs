// Stand-in for Unity UI (part of the engine, not rebuilt): RawImage, a picture showing a texture.
namespace UnityEngine.UI
{
    public class RawImage : MonoBehaviour
    {
        public Texture texture;
    }
}
