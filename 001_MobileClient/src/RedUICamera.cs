using UnityEngine;

/// <summary>
/// On a UI camera that shows one scroll area: a press inside the camera's view makes its listener
/// (the RedUILisener in the scene that uses this camera, unless one is wired) the current one,
/// which then gets the drag and the release. RemoveCurListener ends the gesture early. The last
/// one made is redUICamera; SetCameraEnable turns its input on and off.
/// </summary>
public class RedUICamera : MonoBehaviour
{
    public static RedUICamera redUICamera;

    public RedUILisener listener;

    RedUILisener curListener;
    Camera myCamera;

    public static void SetCameraEnable(bool isEnable)
    {
        if (redUICamera != null)
        {
            redUICamera.enabled = isEnable;
        }
    }

    void Awake()
    {
        redUICamera = this;
        myCamera = GetComponent<Camera>();
    }

    public void RemoveCurListener()
    {
        curListener = null;
    }

    void Update()
    {
        Vector3 mousePosition = Input.mousePosition;
        if (Input.GetMouseButtonDown(0))
        {
            curListener = IsInView(mousePosition) ? FindListener() : null;
            if (curListener != null)
            {
                curListener.OnRedMouseDown(mousePosition);
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            if (curListener != null)
            {
                RedUILisener upListener = curListener;
                curListener = null;
                upListener.OnRedMouseUp(mousePosition);
            }
        }
        else if (Input.GetMouseButton(0) && curListener != null)
        {
            curListener.OnRedMouseMove(mousePosition);
        }
    }

    bool IsInView(Vector3 mousePosition)
    {
        if (myCamera == null)
        {
            return true;
        }
        Rect view = myCamera.rect;
        float x = mousePosition.x / Screen.width;
        float y = mousePosition.y / Screen.height;
        return x >= view.xMin && x <= view.xMax && y >= view.yMin && y <= view.yMax;
    }

    RedUILisener FindListener()
    {
        if (listener != null)
        {
            return listener;
        }
        ScrollList[] lists = FindObjectsOfType(typeof(ScrollList)) as ScrollList[];
        if (lists == null)
        {
            return null;
        }
        for (int i = 0; i < lists.Length; i++)
        {
            if (lists[i].uiCamera != null && lists[i].uiCamera.gameObject == gameObject)
            {
                return lists[i];
            }
        }
        return null;
    }
}
