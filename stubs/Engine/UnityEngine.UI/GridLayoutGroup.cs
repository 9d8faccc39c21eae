// Stand-in for Unity UI (part of the engine, not rebuilt): GridLayoutGroup, which lays its children out in a grid.
namespace UnityEngine.UI
{
    // Each frame the active children are placed left to right in rows of constraintCount cells
    // (one row when it is 0), from the top left.
    public class GridLayoutGroup : MonoBehaviour
    {
        public Vector2 cellSize = new Vector2(100f, 100f);
        public Vector2 spacing;
        public int constraintCount = 2;

        void LateUpdate()
        {
            int i = 0;
            foreach (Transform child in transform)
            {
                if (!child.gameObject.activeSelf)
                    continue;
                int col = constraintCount > 0 ? i % constraintCount : i;
                int row = constraintCount > 0 ? i / constraintCount : 0;
                child.localPosition = new Vector3(col * (cellSize.x + spacing.x), -row * (cellSize.y + spacing.y), child.localPosition.z);
                i++;
            }
        }
    }
}
