using UnityEngine;

/// <summary>
/// Battle error popup attached to the main camera at vPosOnCamera.
/// </summary>
public class CsNinjaWarError : MonoBehaviour {

    public Vector3 vPosOnCamera;

    public Transform[] errorMessages;
    private int _errorIndex;
	// Use this for initialization
	void Start () {
        transform.parent = Camera.mainCamera.transform;
        transform.localPosition = vPosOnCamera;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    /// <summary>
    /// 显示错误消息
    /// </summary>
    /// <param name="errorIndex">0对战转化错误；
    /// 1使用队长技能，队长阵亡；
    /// 2使用队长技能，队长没有选择；
    /// 3装备了一个英雄出现错误时出现；
    /// 4使用队长技能阵亡；
    /// 5变装英雄没有选择或者已经阵亡；
    ///6选择的英雄武器为0
    ///7选择的变身英雄为0
    ///8重复选择英雄
    ///9对手离开，意味着对战结束
    ///10你输了！
    ///11mqtt开启时变身英雄是死亡状态时
    ///12选择的英雄已经失去
    ///13选择的武器已经失去
    ///14炸弹已经死亡，不允许再使用
    ///15请提升角色到15级再来参战吧
    ///,16重复选择了变装英雄
    /// </param>
    public void ShowErrorMessage(int errorIndex)
    {
        // errorIndex must be within errorMessages; it is stored for the accept button.
        errorMessages[errorIndex].gameObject.SetActive(true);
        _errorIndex = errorIndex;
    }
    public void ClickAccpetBtn()
    {
        // Only errors 0 to 4 notify the button manager before the popup is destroyed.
        if (_errorIndex < 5)
        {
            CSBtnManager.singleBtnManager.ClickNinjaWarErrorAcceptBtn();
        }
        if (gameObject != null)
        {
            Destroy(gameObject);
        }
    }
}
