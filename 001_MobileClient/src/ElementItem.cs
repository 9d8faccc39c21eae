/*
 * Holds an editor element's kind and parameter list and turns them into one text entry; each
 * instance adds itself to GroupEditor.Instance.allItems on Start and removes itself on OnDestroy.
 */
using UnityEngine;
using System;

public class ElementItem : MonoBehaviour {


	/// <summary>
	/// 这个物体创建时的类型
	/// </summary>
	public ElementS kind;


    /// <summary>
    /// 坐标会变，故不记录于数组
    /// </summary>
	public perValue[] values;
    
    

    void Start()
    {
       
       
        GroupEditor.Instance.allItems.Add(this);
    }

    /// <summary>
    /// 把元素数据转成字符串
    /// </summary>
    /// <returns></returns>
	public string valuesToGroup()
	{
        // Refreshes the position entries first, so the string reflects where the object is now.
        FixValues();
		string value = string.Empty;
		if (values != null && values.Length > 0) {

			// Joins the values with commas and ends with a semicolon, e.g. 1, 2, 3 gives "1,2,3;";
			// an empty array gives an empty string.
			for (int i = 0; i < values.Length; i ++) {
				if(i == values.Length - 1)
				{
					value = value + values[i]._value +  ";";
				}else
				{
					value = value + values[i]._value + ",";
				}
			}
			
			

		}
        return value;
	}

    private void FixValues()
    {
        //更新相对位置
        for (int i = 0; i < values.Length; i++)
        {
            if (values[i]._na == "横向相对位置")
            {
                values[i]._value = transform.position.x.ToString();
            }
            if (values[i]._na == "高度")
            {
                values[i]._value = transform.position.y.ToString();

            }
        }
        
    }

    void OnDestroy()
    {
        if (GroupEditor.Instance.allItems.Contains(this))
        {
            GroupEditor.Instance.allItems.Remove(this);
        }
    }

}
