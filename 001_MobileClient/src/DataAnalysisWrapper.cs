/*
 * Five static hooks for tutorial-guide and level events that only write their arguments to the
 * Unity console through Debug.Log. The methods hold no state, so they can be called in any order
 * and any number of times. StartLevel and CompleteLevel log Info and StepID but ignore level,
 * while FailLevel logs all three.
 */
using UnityEngine;

public partial class DataAnalysisWrapper
{
    /*新手引导类*/
    public static void StartGuide(int StepID)
    {
        Debug.Log("*************StartGuide = 开始弹新手引导** stepId = " + StepID);
    }

    public static void CompleteGuide(int StepID)
    {
        Debug.Log("*************CompleteGuide = 引导完成** stepId = " + StepID);
    }

    /*关卡类*/
    public static void StartLevel(string level, string Info, int StepID)
    {
        Debug.Log("*************StartLevel = 关卡开始计时间了** Info = " + Info);
        Debug.Log("*************StartLevel = 关卡开始计时间了** stepId = " + StepID);
    }

    public static void CompleteLevel(string level, string Info, int StepID)
    {
        Debug.Log("*************CompleteLevel = 关卡完成** Info = " + Info);
        Debug.Log("*************CompleteLevel = 关卡完成** stepId = " + StepID);
    }

    public static void FailLevel(string level, string Info, int StepID)
    {
        Debug.Log("*************FailLevel = 关卡失败** level = " + level);
        Debug.Log("*************FailLevel = 关卡失败** Info = " + Info);
        Debug.Log("*************FailLevel = 关卡失败** stepId = " + StepID);
    }

}
