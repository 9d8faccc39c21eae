// Stand-in for Unity UI (part of the engine, not rebuilt): Image, a picture showing a sprite.
namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
    }
}
