// Stand-in for the EZGUI UI library (not served by any registry): UIManager, the scene's one input manager and its UI cameras.
using UnityEngine;

public class UIManager : MonoBehaviour
{
    private static UIManager s_Instance;

    // The cameras the UI is seen and hit through, in order.
    public Camera[] uiCameras = new Camera[0];
    // The camera input rays are cast from.
    public Camera rayCamera;

    // The scene's manager; one is made if the scene has none.
    public static UIManager instance
    {
        get
        {
            if (s_Instance == null)
                s_Instance = FindObjectOfType(typeof(UIManager)) as UIManager;
            if (s_Instance == null)
                s_Instance = new GameObject("UIManager").AddComponent<UIManager>();
            return s_Instance;
        }
    }

    void Awake()
    {
        if (rayCamera == null)
            rayCamera = Camera.main;
    }

    public void ReplaceCamera(int index, Camera cam)
    {
        if (index < 0)
            return;
        if (index >= uiCameras.Length)
            System.Array.Resize(ref uiCameras, index + 1);
        uiCameras[index] = cam;
    }
}
