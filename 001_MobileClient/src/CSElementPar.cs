/*
 * Fills an element-editing panel and hands its entries to GroupEditor. Init shows the title for an
 * element index, copies that kind's field labels from GroupEditor.Instance and switches on the
 * matching number of input fields. CreateElement reads back the text of those active fields in
 * order and passes it, with the kind, to GroupEditor.Instance.CreateElement, while Cannel cancels
 * through GroupEditor instead. OnDisable switches every input off again, so each Init starts from
 * an all-inactive panel and the active fields always form a leading run.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
public class CSElementPar : MonoBehaviour {


    public Text title;//标题

    //当前元素编号
    ElementS currentIndex;

    public Text[] dess;
    public InputField[] values;

    /// <summary>
    /// Display titles indexed by the raw int given to Init; an index at or beyond its 19 entries
    /// throws before the kind is read.
    /// </summary>
    string[] titles = new string[] { "金币", "Coinsignal", "大金币", "弹球", "飞行竹子", "蜘蛛",
            "蝙蝠", "刀，倒刺", "竹子鬼爪", "技能球", "骷髅骨", "飞镖", "刺猬", "岩浆", "锁链", "铁锤", "鬼犬", "回旋镖", "齿轮" };

    public void Init(int index)
    {

        title.text = titles[index];
        currentIndex = (ElementS)index;

        string[] des = new string[1];
        int Vcount = 0;
        // Each kind gets its label array and a fixed field count, e.g. Bat shows 8 fields and
        // Hammer 3; dess, values and the label array must each hold at least that many entries.
        switch (currentIndex)
        {
            case ElementS.Coin:
                des = GroupEditor.Instance.coinDes;
                Vcount = 4;
                break;
            case ElementS.BounsSignal:
                des = GroupEditor.Instance.signalDes;
                Vcount = 2;
                break;
            case ElementS.BigCoin:
                des = GroupEditor.Instance.bigcoinDes;
                Vcount =  6;
                break;
            case ElementS.TTQ:
                des = GroupEditor.Instance.ttqDes;
                Vcount = 6;
                break;
            case ElementS.FlyBamboo:
                des = GroupEditor.Instance.flybambooDes;
                Vcount = 5;
                break;
            case ElementS.Spider:
                des = GroupEditor.Instance.spiderDes;
                Vcount = 4;
            
                break;
            case ElementS.Bat:
                des = GroupEditor.Instance.batDes;
                Vcount = 8;
                break;
            case ElementS.Knife:
                des = GroupEditor.Instance.knifeDes;
                Vcount = 6;
                break;
            case ElementS.Bamboo:
                des = GroupEditor.Instance.bambooDes;
                Vcount = 6;

                break;
            case ElementS.SkillBall:
                des = GroupEditor.Instance.skillballDes;
                Vcount = 7;

                break;
            case ElementS.Skeleton:
                des = GroupEditor.Instance.skeletonslDes;
                Vcount = 5;

                break;
            case ElementS.Dart:
                des = GroupEditor.Instance.dartDes;
                Vcount = 6;

                break;
            case ElementS.Hedgehog:
                des = GroupEditor.Instance.hedgehogDes;
                Vcount = 4;

                break;
            case ElementS.Boomerang:
                des = GroupEditor.Instance.boomerangDes;
                Vcount = 7;

                break;
            case ElementS.Gear:
                des = GroupEditor.Instance.gearDes;
                Vcount = 6;

                break;
            case ElementS.Magma:
                des = GroupEditor.Instance.magmaDes;
                Vcount = 5;

                break;
            case ElementS.Shackle:
                des = GroupEditor.Instance.shackleDes;
                Vcount =7;

                break;
            case ElementS.Hammer:
                des = GroupEditor.Instance.hammerDes;
                Vcount = 3;

                break;
            case ElementS.Dog:
                des = GroupEditor.Instance.dogDes;
                Vcount = 8;

                break;
            // A kind without a case keeps the new title but activates no fields.
            default:
                return;
        }
        for (int i = 0; i < Vcount; i++)
        {
            dess[i].text = des[i];
            values[i].gameObject.SetActive(true);
        }




    }

    public void CreateElement()
    {
        List<string> datas = new List<string>();
        for (int i = 0; i < values.Length; i++)
        {
            // Stops at the first inactive field because the active ones form a leading run; with
            // Spider's 4 fields, datas holds values[0] to values[3].
            if (values[i].gameObject.activeSelf)
            {
                datas.Add(values[i].text);
            }
            else { break; }
        }

        GroupEditor.Instance.CreateElement(currentIndex, datas);
       

    }


    public void Cannel()
    {
        GroupEditor.Instance.CannelEditorElement();
    }

    void OnDisable()
    {
        for (int i = 0; i < values.Length; i++)
        {
            values[i].gameObject.SetActive(false);
        }
    }
}
