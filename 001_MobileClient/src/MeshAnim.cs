using UnityEngine;

/// <summary>
/// Clips a quad mesh to a part of itself, for icons that scroll past the edge of a list. Init
/// takes which mesh vertex is each corner (left-bottom, left-top, right-top, right-bottom);
/// SetClip(left, right, up, down) keeps the part from left to right across and from down to up
/// (fractions 0..1 of the whole quad) and crops the texture with it. Nothing left hides it.
/// </summary>
public class MeshAnim : MonoBehaviour
{
    // The corners of Unity's quad: left-bottom 0, left-top 3, right-top 1, right-bottom 2.
    public static int[] vertexIndexType_2 = new int[] { 0, 3, 1, 2 };

    int[] vertexIndex;
    Mesh mesh;
    Vector3[] v3Corners = new Vector3[4];
    Vector2[] v2Uvs = new Vector2[4];

    public void Init(int[] vertexType)
    {
        vertexIndex = vertexType;
        MeshFilter filter = GetComponent<MeshFilter>();
        if (filter == null || filter.mesh == null)
        {
            return;
        }
        mesh = filter.mesh;
        Vector3[] vertices = mesh.vertices;
        Vector2[] uvs = mesh.uv;
        for (int i = 0; i < 4; i++)
        {
            int index = vertexIndex[i];
            if (index < 0 || index >= vertices.Length)
            {
                mesh = null;
                return;
            }
            v3Corners[i] = vertices[index];
            v2Uvs[i] = index < uvs.Length ? uvs[index] : Vector2.zero;
        }
    }

    public void SetClip(float left, float right, float up, float down)
    {
        bool isEmpty = left >= right || down >= up;
        if (renderer != null)
        {
            renderer.enabled = !isEmpty;
        }
        if (mesh == null || isEmpty)
        {
            return;
        }
        Vector3[] vertices = mesh.vertices;
        Vector2[] uvs = mesh.uv;
        SetCorner(vertices, uvs, 0, left, down);
        SetCorner(vertices, uvs, 1, left, up);
        SetCorner(vertices, uvs, 2, right, up);
        SetCorner(vertices, uvs, 3, right, down);
        mesh.vertices = vertices;
        if (uvs.Length == vertices.Length)
        {
            mesh.uv = uvs;
        }
        mesh.RecalculateBounds();
    }

    /// <summary>
    /// Puts corner k at fraction (fx, fy) of the whole quad, measured from its left-bottom corner.
    /// </summary>
    void SetCorner(Vector3[] vertices, Vector2[] uvs, int k, float fx, float fy)
    {
        int index = vertexIndex[k];
        Vector3 bottom = Vector3.Lerp(v3Corners[0], v3Corners[3], fx);
        Vector3 top = Vector3.Lerp(v3Corners[1], v3Corners[2], fx);
        vertices[index] = Vector3.Lerp(bottom, top, fy);
        if (index < uvs.Length)
        {
            Vector2 uvBottom = Vector2.Lerp(v2Uvs[0], v2Uvs[3], fx);
            Vector2 uvTop = Vector2.Lerp(v2Uvs[1], v2Uvs[2], fx);
            uvs[index] = Vector2.Lerp(uvBottom, uvTop, fy);
        }
    }
}
