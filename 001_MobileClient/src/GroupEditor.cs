/*
 * Runs an in-scene editor for one group of level elements. It turns a text script of the form
 * identifier@items?distance into placed prefab instances, and turns placed instances back into
 * such a script. GroupResolver maps each item's leading code to an ElementS value, CreateElement
 * sends it to one Create method per kind, and that method instantiates a prefab under
 * elementParent and attaches an ElementItem holding labelled raw fields. FinshEdit sorts those
 * items by x, rebuilds the script, stores it in PlayerPrefs and shows the main panel again. The
 * flags isResolver and finsh, and the offset newBeginPos, are shared state that decide panel
 * switching, scene loading and where elements land.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class GroupEditor : MonoBehaviour
{
    /// <summary>
    /// Each of these label arrays names one element kind's comma fields in field order. Its length
    /// is the minimum field count the matching Create method accepts and the number of labelled
    /// values it stores. Every array starts with the same two labels, for field 0 (the type code)
    /// and field 1 (the horizontal offset that newBeginPos is added to).
    /// </summary>
    public string[] coinDes = new string[]{"标识","横向相对位置","高度","类型"};
    public string[] signalDes = new string[]{"标识","横向相对位置"};
    public string[] bigcoinDes = new string[]{"标识","横向相对位置","高度","横向速度","振动幅度","频率"};
    public string[] ttqDes = new string[]{"标识", "横向相对位置", "高度", "大小", "速度", "类型"};
    public string[] flybambooDes = new string[]{"标识", "横向相对位置",  "高度", "类型", "瞄准时间"};
    public string[] spiderDes = new string[]{ "标识", "横向相对位置",  "高度", "类型"};
    /// <summary>
    /// Height is the fourth label here, so CreateBat reads height from field 3 and skips field 2.
    /// </summary>
    public string[] batDes = new string[]{"标识", "横向相对位置",  "运动方式", "高度", "振动幅度", "频率", "横向速度", "类型"};
    public string[] knifeDes = new string[]{ "标识", "横向相对位置",  "方向", "长度", "旋转角度", "类型"};
    public string[] bambooDes = new string[]{"标识", "横向相对位置",  "方向", "长度", "触发距离", "类型"};
    public string[] skillballDes = new string[] { "标识", "横向相对位置",  "高度", "类型", "速度", "振动幅度", "频率" };
    public string[] skeletonslDes = new string[] {  "标识", "横向相对位置",  "高度", "旋转角度", "头饰" };
    public string[] dartDes = new string[] { "标识", "横向相对位置",  "高度", "横向速度", "大小", "类型" };
    public string[] hedgehogDes = new string[] { "标识", "横向相对位置",  "类型", "速度" };
    public string[] magmaDes = new string[] { "标识", "横向相对位置",  "类型", "长度", "触发距离" };
    public string[] shackleDes = new string[] { "标识", "横向相对位置",  "高度",  "长度", "最大摆动角度", "频率", "类型" };
    public string[] hammerDes = new string[] { "标识", "横向相对位置",  "高度"  };
    public string[] dogDes = new string[] {"标识", "横向相对位置",  "高度",  "纵向速度", "横向速度", "小狗类型", "变火距离", "火类型" };
    public string[] boomerangDes = new string[] {"标识", "横向相对位置",  "高度", "速度", "大小", "返回位置", "类型"};
    public string[] gearDes = new string[] { "标识", "横向相对位置",  "方向", "速度", "大小", "类型" };

    /// <summary>
    /// Awake sets this only when it is still null, so the first GroupEditor to wake is the one
    /// Instance returns and later ones never replace it.
    /// </summary>
    private static GroupEditor _instance;

    public static GroupEditor Instance { get { return _instance; } }

    /// <summary>
    /// The prefab arrays are picked by a number parsed from each item. coin_p and skillBall_p take
    /// the type minus one. knife_p takes the clamped length minus one. gear_p takes 2 * size plus a
    /// direction bit. The remaining arrays take the parsed type directly, or after the hedgehog
    /// adjustment.
    /// </summary>
    public Transform[] coin_p;
    public Transform bounsSignal_p;
    public Transform bigGlod_p;
    public Transform[] ttq_p;
    public Transform[] flybamboo_p;
    public Transform[] spider_p;
    public Transform[] bat_p;
    public Transform[] knife_p;
    public Transform[] bamboo_p;
    public Transform[] skillBall_p;
    public Transform Skeleton_p;
    public Transform[] dart_p;
    public Transform[] hedgehog_p;
    public Transform[] boomerang_p;
    public Transform[] gear_p;
    public Transform magma_p;
    public Transform shackle_p;
    public Transform hammer_p;
    public Transform dog_p;
    /// <summary>
    /// main is shown before editing starts and again after FinshEdit. itemS is shown while elements
    /// are being edited and hidden while parSet is open.
    /// </summary>
    public GameObject itemS;
    public GameObject main;
    /// <summary>
    /// parSet is the per-element parameter panel: AddElement opens it, and CreateElement (outside
    /// resolving) or CannelEditorElement closes it.
    /// </summary>
    public CSElementPar parSet;
    public Text identifier;
    public Text startOrTest;
    /// <summary>
    /// nextDistance holds the text after '?'. outPutString both supplies a script for
    /// StartEditGroup to parse and receives the script FinshEdit rebuilds.
    /// </summary>
    public InputField nextDistance;
    public InputField outPutString;
    // my all items
    public List<ElementItem> allItems;
    /// <summary>
    /// Every created instance is parented here.
    /// </summary>
    public Transform elementParent;

    /// <summary>
    /// StartEditGroup sets this to true just before GroupResolver, and GroupResolver sets it back
    /// to false at its end. While it is true, CreateElement does not touch the panels for each
    /// element.
    /// </summary>
    bool isResolver = false;
    /// <summary>
    /// Once FinshEdit sets this, the next StartEditGroup call loads the Loading scene instead of
    /// opening the editor.
    /// </summary>
    bool finsh = false;
    /// <summary>
    /// This offset is added to every created element's x. GroupResolver raises it by the parsed
    /// distance after that group's elements are built, so a later parsed group lands further along.
    /// Example: after a script ending in ?10, an element with field 1 = 2 in the next script is
    /// placed at x = 12.
    /// </summary>
    float newBeginPos = 0f;
    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
    }

    /// <summary>
    /// Chooses one of three paths. After a finish, it loads the Loading scene. With a non-empty
    /// identifier, it starts a new empty group. Otherwise, it rebuilds a group from the text in
    /// outPutString, and that text's identifier part then fills identifier.
    /// </summary>
    public void StartEditGroup()
    {
        if (!finsh)
        {
            if (identifier.text != string.Empty)
            {
                allItems = new List<ElementItem>();
                main.SetActive(false);
                itemS.SetActive(true);
            }
            else
            {
                if (outPutString.text != null)
                {
                    // The flag must be set before parsing so that the many CreateElement calls
                    // inside GroupResolver leave the panels alone; the panels are switched once
                    // afterwards.
                    isResolver = true;
                    GroupResolver(outPutString.text);
                    main.SetActive(false);
                    itemS.SetActive(true);
                }
                else
                {
                    Debug.Log("标识符不能为空！！！");
                }
            }
        }
        else
        {
            Application.LoadLevel("Loading");
        }
    }



    /// <summary>
    /// Example: "G1@JB,2,3,1;CS,5?10" splits into "G1", "JB,2,3,1;CS,5" and "10". That gives
    /// identifier G1, a coin and a signal, nextDistance 10, and newBeginPos raised by 10.
    /// </summary>
    public void GroupResolver(string inputString)
    {
        // Both '@' and '?' act as separators, so only 2 parts (no distance) or 3 parts are
        // accepted. A script with no separator, or with extra separators, creates nothing.
        string[] split = inputString.Split('@', '?');
        if (split.Length >= 2 && split.Length < 4)
        {
            identifier.text = split[0];
            // A trailing ';' yields an empty item. Its code is "", so it falls to default and
            // creates nothing.
            string[] items = split[1].Split(';');

            foreach (string item in items)
            {
                string[] temp = item.Split(',');
                List<string> all_items = new List<string>();
                // This local ElementS hides the GameObject field of the same name for the rest of
                // the loop.
                ElementS itemS = ElementS.Null;
                for (int i = 0; i < temp.Length; i++)
                {
                    all_items.Add(temp[i]);
                }
                // The codes YH and TH, like unknown codes, leave the value at ElementS.Null, and
                // CreateElement then creates nothing for that item.
                switch (temp[0])
                {
                    case "JB":
                        itemS = ElementS.Coin;
                        break;
                    case "CS":
                        itemS = ElementS.BounsSignal;
                        break;
                    case "BC":
                        itemS = ElementS.BigCoin;
                        break;
                    case "TQ":
                        itemS = ElementS.TTQ;
                        break;
                    case "FM":
                        itemS = ElementS.FlyBamboo;
                        break;
                    case "ZZ":
                        itemS = ElementS.Spider;
                        break;
                    case "BF":
                        itemS = ElementS.Bat;
                        break;
                    case "DC":
                        itemS = ElementS.Knife;
                        break;
                    case "DZ":
                        itemS = ElementS.Bamboo;
                        break;
                    case "YH":
                        break;
                    case "SK":
                        itemS = ElementS.SkillBall;
                        break;
                    case "KL":
                        itemS = ElementS.Skeleton;
                        break;
                    case "TH":
                        break;
                    case "FB":
                        itemS = ElementS.Dart;
                        break;
                    case "CW":
                        itemS = ElementS.Hedgehog;
                        break;
                    case "HXB":
                        itemS = ElementS.Boomerang;
                        break;
                    case "CL":
                        itemS = ElementS.Gear;
                        break;
                    case "YJ":
                        itemS = ElementS.Magma;
                        break;
                    case "SL":
                        itemS = ElementS.Shackle;
                        break;
                    case "TC":
                        itemS = ElementS.Hammer;
                        break;
                    case "XG":
                        itemS = ElementS.Dog;
                        break;
                    default: break;
                }

                // The list keeps every comma field, including the code at index 0, which is why
                // each Create method reads its data from index 1 onward.
                CreateElement(itemS, all_items);
            }

            // The distance is shown as text even if it fails to parse; only a parsed value moves
            // newBeginPos. Because this runs after the loop, it shifts later groups, not this one.
            if (split.Length > 2)
            {
                nextDistance.text = split[2];
                float val = 0f;
                if (float.TryParse(split[2], out val))
                {
                    newBeginPos += val;
                }
            }
        }
        // Reset on every path, including a rejected part count, so a later manual CreateElement
        // goes back to switching panels.
        isResolver = false;
    }

    /// <summary>
    /// Rebuilds the script in the format GroupResolver reads: identifier, '@', each item's
    /// valuesToGroup() text in x order, '?', then nextDistance. The result goes both to
    /// outPutString and to PlayerPrefs under the key TestScriptEnemy. Since finsh is now true, the
    /// start button's next press loads the Loading scene; the label change reflects that.
    /// </summary>
    public void FinshEdit()
    {
        finsh = true;
        startOrTest.text = "Test Group!";
        string newScript = identifier.text + "@";
        // Sorting by world x makes the output list elements from left to right, whatever order
        // they were added in.
        allItems.Sort(new ElementCompare());
        for (int i = 0; i < allItems.Count; i++)
        {
            if (allItems[i] != null)
            {
                newScript += allItems[i].valuesToGroup();
            }
        }
        newScript += "?" + nextDistance.text;
        outPutString.text = newScript;

        PlayerPrefs.SetString("TestScriptEnemy", newScript);
        main.SetActive(true);
        itemS.SetActive(false);
    }

    /// <summary>
    /// The index is cast to ElementS for the log and passed to parSet.Init. The item list stays
    /// hidden until CreateElement or CannelEditorElement brings it back.
    /// </summary>
    public void AddElement(int index)
    {
        parSet.gameObject.SetActive(true);
        parSet.Init(index);
        itemS.SetActive(false);
        Debug.Log("AddElement:" + (ElementS)index);
    }

    /// <summary>
    /// Dispatches on the kind. ElementS.Null, or any value without a case, creates nothing but
    /// still goes through the panel step below.
    /// </summary>
    public void CreateElement(ElementS item, List<string> all_items)
    {
        switch (item)
        {
            case ElementS.Coin:
                CreateCoin(all_items);
                break;
            case ElementS.BounsSignal:
                CreateCoinSignal(all_items);
                break;
            case ElementS.BigCoin:
                CreateBigCoin(all_items);
                break;
            case ElementS.TTQ:
                CreateTTQ(all_items);
                break;
            case ElementS.FlyBamboo:
                CreateFlyBamboo(all_items);
                break;
            case ElementS.Spider:
                CreateSpider(all_items);
                break;
            case ElementS.Bat:
                CreateBat(all_items);
                break;
            case ElementS.Knife:
                CreateKnife(all_items);
                break;
            case ElementS.Bamboo:
                CreateBamboo(all_items);
                break;
            case ElementS.SkillBall:
                CreateSkillBall(all_items);
                break;
            case ElementS.Skeleton:
                CreateSkeleton(all_items);
                break;
            case ElementS.Dart:
                CreateDart(all_items);
                break;
            case ElementS.Hedgehog:
                CreateHedgehog(all_items);
                break;
            case ElementS.Magma:
                CreateMagma(all_items);
                break;
            case ElementS.Shackle:
                CreateShackle(all_items);
                break;
            case ElementS.Hammer:
                CreateHammer(all_items);
                break;
            case ElementS.Dog:
                CreateDog(all_items);
                break;
            case ElementS.Boomerang:
                CreateBoomerang(all_items);
                break;
            case ElementS.Gear:
                CreateGear(all_items);
                break;
            default: break;
        }

        // Outside resolving, this closes the parameter panel and shows the item list again after a
        // single element is created.
        if (!isResolver)
        {
            parSet.gameObject.SetActive(false);
            itemS.SetActive(true);
        }
    }

    /// <summary>
    /// Restores the same panels as CreateElement without creating anything.
    /// </summary>
    public void CannelEditorElement()
    {
        parSet.gameObject.SetActive(false);
        itemS.SetActive(true);
    }

    #region elementS
    /// <summary>
    /// Every Create method follows this pattern. It returns with nothing created if the list is
    /// null or shorter than its label array, and a field that fails to parse falls back to a
    /// default. The stored values keep the raw strings, so the rebuilt script repeats the input
    /// text even where a default was used. Fields beyond the label count are dropped from the
    /// stored values.
    /// </summary>
    void CreateCoin(List<string> all_items)
    {
        if (all_items != null && all_items.Count >= coinDes.Length)
        {
            float _x = 0, _y = 0;
            int kind = 1;
            if (!float.TryParse(all_items[1], out _x)) { _x = 0f; }
            if (!float.TryParse(all_items[2], out _y)) { _y = 0f; }
            // The type is 1-based. Example: "JB,2,3,2" uses coin_p[1], placed at (2 + newBeginPos,
            // 3, prefab z).
            if (!int.TryParse(all_items[3], out kind)) { kind = 1; }

            Transform coin = (Transform)Instantiate(coin_p[kind - 1], new Vector3(_x + newBeginPos, _y, coin_p[kind-1].position.z), Quaternion.identity);
            coin.parent = elementParent;
            ElementItem items = coin.gameObject.AddComponent<ElementItem>();
            items.values = new perValue[coinDes.Length];
            for (int i = 0; i < coinDes.Length; i++)
            {
                items.values[i]._na = coinDes[i];
                items.values[i]._value = all_items[i];
            }
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// Only x is read from the item. y comes from the prefab and z is 0.
    /// </summary>
    void CreateCoinSignal(List<string> all_items)
    {
        if (all_items != null && all_items.Count >= signalDes.Length)
        {
            float _x = 0;
            if (!float.TryParse(all_items[1], out _x)) { _x = 0f; }


            Transform coin = (Transform)Instantiate(bounsSignal_p, new Vector3(_x + newBeginPos, bounsSignal_p.position.y, 0), Quaternion.identity);
            coin.parent = elementParent;
            ElementItem items = coin.gameObject.AddComponent<ElementItem>();
            items.kind = ElementS.BounsSignal;
            items.values = new perValue[signalDes.Length];
            for (int i = 0; i < signalDes.Length; i++)
            {
                // The labels are read from coinDes, whose first two entries equal signalDes, so
                // the stored labels are the same either way.
                items.values[i]._na = coinDes[i];
                items.values[i]._value = all_items[i];
            }
        }
        else
        {
            return;
        }
    }


    /// <summary>
    /// Only x and y are applied to the instance; the speed, amplitude and frequency fields are only
    /// stored for output.
    /// </summary>
    void CreateBigCoin(List<string> all_items)
    {
        if (all_items != null && all_items.Count >= bigcoinDes.Length)
        {
            float _x = 0, _y = 0;
            if (!float.TryParse(all_items[1], out _x)) { _x = 0f; }
            if (!float.TryParse(all_items[2], out _y)) { _y = 0f; }

            Transform coin = (Transform)Instantiate(bigGlod_p, new Vector3(_x + newBeginPos, _y, bigGlod_p.position.z), Quaternion.identity);
            coin.parent = elementParent;
            ElementItem items = coin.gameObject.AddComponent<ElementItem>();
            items.kind = ElementS.BigCoin;
            items.values = new perValue[bigcoinDes.Length];
            for (int i = 0; i < bigcoinDes.Length; i++)
            {
                items.values[i]._na = bigcoinDes[i];
                items.values[i]._value = all_items[i];
            }
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// Field 3 is a uniform scale (default 1), and field 5 is a 0-based prefab index. Field 4 is
    /// only stored. Example: "TQ,1,2,1.5,3,0" gives ttq_p[0] at (1 + newBeginPos, 2) with scale
    /// 1.5.
    /// </summary>
    void CreateTTQ(List<string> all_items)
    {
        if (all_items != null && all_items.Count >= this.ttqDes.Length)
        {
            float _x = 0, _y = 0, _s = 0;
            int kind = 1;
            if (!float.TryParse(all_items[1], out _x)) { _x = 0f; }
            if (!float.TryParse(all_items[2], out _y)) { _y = 0f; }
            if (!float.TryParse(all_items[3], out _s)) { _s = 1; }
            if (!int.TryParse(all_items[5], out kind)) { kind = 0; }
            Transform ttq = (Transform)Instantiate(ttq_p[kind], new Vector3(_x + newBeginPos, _y, ttq_p[kind].position.z), Quaternion.identity);
            ttq.localScale = Vector3.one * _s;
            ttq.parent = elementParent;
            ElementItem items = ttq.gameObject.AddComponent<ElementItem>();
            items.kind = ElementS.TTQ;
            items.values = new perValue[ttqDes.Length];
            for (int i = 0; i < ttqDes.Length; i++)
            {
                items.values[i]._na = ttqDes[i];
                items.values[i]._value = all_items[i];
            }

        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// Field 3 picks the prefab, 0-based. The last field is only stored.
    /// </summary>
    void CreateFlyBamboo(List<string> all_items)
    {
        if (all_items != null && all_items.Count >= flybambooDes.Length)
        {
            float _x = 0, _y = 0;
            int kind = 0;
            if (!float.TryParse(all_items[1], out _x)) { _x = 0f; }
            if (!float.TryParse(all_items[2], out _y)) { _y = 0f; }
            if (!int.TryParse(all_items[3], out kind)) { kind = 0; }
            Transform coin = (Transform)Instantiate(flybamboo_p[kind], new Vector3(_x + newBeginPos, _y, flybamboo_p[kind].position.z), Quaternion.identity);
            coin.parent = elementParent;
            ElementItem items = coin.gameObject.AddComponent<ElementItem>();
            items.kind = ElementS.FlyBamboo;
            items.values = new perValue[flybambooDes.Length];
            for (int i = 0; i < flybambooDes.Length; i++)
            {
                items.values[i]._na = flybambooDes[i];
                items.values[i]._value = all_items[i];
            }
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// Field 3 picks the prefab, 0-based. x and y are placed as for the coin.
    /// </summary>
    void CreateSpider(List<string> all_items)
    {
        if (all_items != null && all_items.Count >= spiderDes.Length)
        {
            float _x = 0, _y = 0;
            int kind = 0;
            if (!float.TryParse(all_items[1], out _x)) { _x = 0f; }
            if (!float.TryParse(all_items[2], out _y)) { _y = 0f; }
            if (!int.TryParse(all_items[3], out kind)) { kind = 0; }
            Transform spider = (Transform)Instantiate(spider_p[kind], new Vector3(_x + newBeginPos, _y, spider_p[kind].position.z), Quaternion.identity);
            spider.parent = elementParent;
            ElementItem items = spider.gameObject.AddComponent<ElementItem>();
            items.kind = ElementS.Spider;
            items.values = new perValue[spiderDes.Length];
            for (int i = 0; i < spiderDes.Length; i++)
            {
                items.values[i]._na = spiderDes[i];
                items.values[i]._value = all_items[i];
            }
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// Field 2 is skipped for placement, height comes from field 3, and the prefab index from field
    /// 7. Fields 4 to 6 are only stored. Example: "BF,4,0,6,1,1,2,1" gives bat_p[1] at (4 +
    /// newBeginPos, 6).
    /// </summary>
    void CreateBat(List<string> all_items)
    {
        if (all_items != null && all_items.Count >= this.batDes.Length)
        {
            float _x = 0, _y = 0;
            int kind = 0;
            if (!float.TryParse(all_items[1], out _x)) { _x = 0f; }
            if (!float.TryParse(all_items[3], out _y)) { _y = 0f; }
            if (!int.TryParse(all_items[7], out kind)) { kind = 0; }
            Transform bat = (Transform)Instantiate(bat_p[kind], new Vector3(_x + newBeginPos, _y, bat_p[kind].position.z), Quaternion.identity);
            bat.parent = elementParent;
            ElementItem items = bat.gameObject.AddComponent<ElementItem>();
            items.kind = ElementS.Bat;
            items.values = new perValue[batDes.Length];
            for (int i = 0; i < batDes.Length; i++)
            {
                items.values[i]._na = batDes[i];
                items.values[i]._value = all_items[i];
            }
        }
        else
        {
            return;
        }
    }


    /// <summary>
    /// Knives sit at a fixed y of -55 and z of 0. The length field is clamped to 1..3 before
    /// choosing knife_p, so 5 uses knife_p[2] and 0 uses knife_p[0], while the stored value stays
    /// the raw text.
    /// </summary>
    void CreateKnife(List<string> all_items)
    {
        if (all_items != null && all_items.Count >= knifeDes.Length)
        {
            float _x = 0, _rz = 0;
            int dir = 0, size = 1, aniIndex = 0;
            if (!float.TryParse(all_items[1], out _x)) { _x = 0f; }
            if (!float.TryParse(all_items[4], out _rz)) { _rz = 0f; }
            if (!int.TryParse(all_items[2], out dir)) { dir = 0; }
            if (!int.TryParse(all_items[3], out size)) { size = 1; }
            if (!int.TryParse(all_items[5], out aniIndex)) { aniIndex = 0; }
            size = Mathf.Clamp(size, 1, 3);
            Transform knife = (Transform)Instantiate(knife_p[size - 1], new Vector3(_x + newBeginPos, -55, 0), Quaternion.identity);
            // The direction gives a z angle of (dir - 1) * 180: dir 1 gives 0 and dir 2 gives 180.
            // The next line then adds field 4, so dir 2 with angle 30 ends at 210 degrees.
            knife.localEulerAngles = new Vector3(0, 0, (dir - 1) * 180);
            knife.localEulerAngles = new Vector3(0, 0, knife.localEulerAngles.z + _rz);
            knife.parent = elementParent;
            // The instance needs at least one child. The animation from field 5 plays only when
            // that child has a PackedSprite.
            var knifePack = knife.GetChild(0).GetComponent<PackedSprite>();
            if (knifePack != null)
            {
                knifePack.DoAnim(aniIndex);
            }

            ElementItem items = knife.gameObject.AddComponent<ElementItem>();
            items.kind = ElementS.Knife;
            items.values = new perValue[knifeDes.Length];
            for (int i = 0; i < knifeDes.Length; i++)
            {
                items.values[i]._na = knifeDes[i];
                items.values[i]._value = all_items[i];
            }
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// Bamboos sit at y = -55 with the prefab's z. Field 5 picks the prefab, and the direction
    /// rotates it the same way as the knife.
    /// </summary>
    void CreateBamboo(List<string> all_items)
    {
        if (all_items != null && all_items.Count >= bambooDes.Length)
        {
            float _x = 0, _rz = 0;
            int dir = 0, length = 3, style = 0;
            if (!float.TryParse(all_items[1], out _x)) { _x = 0f; }
            if (!float.TryParse(all_items[4], out _rz)) { _rz = 0f; }
            if (!int.TryParse(all_items[2], out dir)) { dir = 0; }
            if (!int.TryParse(all_items[3], out length)) { length = 3; }
            if (!int.TryParse(all_items[5], out style)) { style = 0; }
            Transform bamboo = (Transform)Instantiate(bamboo_p[style], new Vector3(_x + newBeginPos, -55, bamboo_p[style].position.z), Quaternion.identity);
            bamboo.localEulerAngles = new Vector3(0, 0, (dir - 1) * 180);
            bamboo.parent = elementParent;
            var mr = bamboo.GetChild(0).GetComponentInChildren<MeshRenderer>();
            // The length slides the texture vertically: length 3 gives an offset of 1 - 0.3 = 0.7,
            // and length 10 gives 0. Renderer.material returns a per-renderer instance, so other
            // bamboos keep their own offset.
            mr.material.mainTextureOffset = new Vector2(0, 1 - length * 0.1f);
            ElementItem items = bamboo.gameObject.AddComponent<ElementItem>();
            items.kind = ElementS.Bamboo;
            items.values = new perValue[bambooDes.Length];
            for (int i = 0; i < bambooDes.Length; i++)
            {
                items.values[i]._na = bambooDes[i];
                items.values[i]._value = all_items[i];
            }
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// The type is 1-based, like the coin. Speed, amplitude and frequency are only stored.
    /// </summary>
    void CreateSkillBall(List<string> all_items)
    {
        if (all_items != null && all_items.Count >= skillballDes.Length)
        {
            float _x = 0, _y = 0;
            int kind = 1;
            if (!float.TryParse(all_items[1], out _x)) { _x = 0f; }
            if (!float.TryParse(all_items[2], out _y)) { _y = 0f; }
            if (!int.TryParse(all_items[3], out kind)) { kind = 1; }

            Transform skillball = (Transform)Instantiate(skillBall_p[kind - 1], new Vector3(_x + newBeginPos, _y, skillBall_p[kind - 1].position.z), Quaternion.identity);
            skillball.parent = elementParent;
            ElementItem items = skillball.gameObject.AddComponent<ElementItem>();
            items.kind = ElementS.SkillBall;
            items.values = new perValue[skillballDes.Length];
            for (int i = 0; i < skillballDes.Length; i++)
            {
                items.values[i]._na = skillballDes[i];
                items.values[i]._value = all_items[i];
            }
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// Field 3 is parsed as an integer z angle that replaces only the prefab's z rotation, keeping
    /// its x and y. Example: "KL,0,1,45,..." gives z = 45. Field 4 is only stored.
    /// </summary>
    void CreateSkeleton(List<string> all_items)
    {
        if (all_items != null && all_items.Count >= skeletonslDes.Length)
        {
            float _x = 0, _y = 0;
            int rz = 0;
            if (!float.TryParse(all_items[1], out _x)) { _x = 0f; }
            if (!float.TryParse(all_items[2], out _y)) { _y = 0f; }
            if (!int.TryParse(all_items[3], out rz)) { rz = 0; }

            Transform skeleton = (Transform)Instantiate(Skeleton_p, new Vector3(_x + newBeginPos, _y, Skeleton_p.position.z), Quaternion.identity);
            skeleton.localEulerAngles = new Vector3(Skeleton_p.localEulerAngles.x, Skeleton_p.localEulerAngles.y, rz);
            skeleton.parent = elementParent;
            ElementItem items = skeleton.gameObject.AddComponent<ElementItem>();
            items.kind = ElementS.Skeleton;
            items.values = new perValue[skeletonslDes.Length];
            for (int i = 0; i < skeletonslDes.Length; i++)
            {
                items.values[i]._na = skeletonslDes[i];
                items.values[i]._value = all_items[i];
            }
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// Field 4 scales the instance uniformly and field 5 picks the prefab, 0-based. Field 3 is only
    /// stored.
    /// </summary>
    void CreateDart(List<string> all_items)
    {
        if (all_items != null && all_items.Count >= dartDes.Length)
        {
            float _x = 0, _y = 0, _s = 0;
            int kind = 0;
            if (!float.TryParse(all_items[1], out _x)) { _x = 0f; }
            if (!float.TryParse(all_items[2], out _y)) { _y = 0f; }
            if (!float.TryParse(all_items[4], out _s)) { _s = 0f; }
            if (!int.TryParse(all_items[5], out kind)) { kind = 0; }
            Transform dart = (Transform)Instantiate(dart_p[kind], new Vector3(_x + newBeginPos, _y, dart_p[kind].position.z), Quaternion.identity);
            dart.localScale = Vector3.one * _s;
            dart.parent = elementParent;
            ElementItem items = dart.gameObject.AddComponent<ElementItem>();
            items.kind = ElementS.Dart;
            items.values = new perValue[dartDes.Length];
            for (int i = 0; i < dartDes.Length; i++)
            {
                items.values[i]._na = dartDes[i];
                items.values[i]._value = all_items[i];
            }
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// Type 0 picks prefab 0 or 1 at random (the int form of Random.Range excludes 2); types 1 and
    /// 2 map to indexes 0 and 1. The stored value stays "0", so the random choice is not written to
    /// the output. y and z come from the prefab.
    /// </summary>
    void CreateHedgehog(List<string> all_items)
    {
        if (all_items != null && all_items.Count >= hedgehogDes.Length)
        {
            float _x = 0;
            int kind = 0;
            if (!float.TryParse(all_items[1], out _x)) { _x = 0f; }
            if (!int.TryParse(all_items[2], out kind)) { kind = 0; }

            if (kind == 0)
            {
                kind = Random.Range(0, 2);
            }
            else
            {
                kind -= 1;
            }
            Transform hedgehog = (Transform)Instantiate(hedgehog_p[kind], new Vector3(_x + newBeginPos, hedgehog_p[kind].position.y, hedgehog_p[kind].position.z), Quaternion.identity);
            hedgehog.parent = elementParent;
            ElementItem items = hedgehog.gameObject.AddComponent<ElementItem>();
            items.kind = ElementS.Hedgehog;
            items.values = new perValue[hedgehogDes.Length];
            for (int i = 0; i < hedgehogDes.Length; i++)
            {
                items.values[i]._na = hedgehogDes[i];
                items.values[i]._value = all_items[i];
            }
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// The parsed speed and return point are copied onto Enemy_Boomerang, which is then disabled so
    /// the placed instance stays still in the editor. Example: "HXB,3,1,2,0.5,8,0" gives
    /// boomerang_p[0] at scale 0.5 with speed 2 and return point 8.
    /// </summary>
    void CreateBoomerang(List<string> all_items)
    {
        if (all_items != null && all_items.Count >= boomerangDes.Length)
        {
            float _x = 0, _y = 0, _speed = 1, _scale = 1, _returnpoint = 0;
            int kind = 0;
            if (!float.TryParse(all_items[1], out _x)) { _x = 0f; }
            if (!float.TryParse(all_items[2], out _y)) { _y = 0f; }
            if (!float.TryParse(all_items[3], out _speed)) { _speed = 1f; }
            if (!float.TryParse(all_items[4], out _scale)) { _scale = 1f; }
            if (!float.TryParse(all_items[5], out _returnpoint)) { _returnpoint = 0f; }
            if (!int.TryParse(all_items[6], out kind)) { kind = 0; }
            Transform boomerang = (Transform)Instantiate(boomerang_p[kind], new Vector3(_x + newBeginPos, _y, boomerang_p[kind].position.z), Quaternion.identity);
            boomerang.localScale = Vector3.one * _scale;
            Enemy_Boomerang script = boomerang.gameObject.GetComponent<Enemy_Boomerang>();
            script.speed = _speed;
            script.returnPoint = _returnpoint;
            script.enabled = false;
            boomerang.parent = elementParent;
            ElementItem items = boomerang.gameObject.AddComponent<ElementItem>();
            items.kind = ElementS.Boomerang;
            items.values = new perValue[boomerangDes.Length];
            for (int i = 0; i < boomerangDes.Length; i++)
            {
                items.values[i]._na = boomerangDes[i];
                items.values[i]._value = all_items[i];
            }

        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// Size 0 picks 0 or 1 at random; other sizes are reduced by one. The prefab index is 2 * size,
    /// plus 1 when dir &lt;= 0. Example: dir 1 and size 2 give index 2; dir 0 and size 1 give index
    /// 1. y and z come from the prefab.
    /// </summary>
    void CreateGear(List<string> all_items)
    {
        if (all_items != null && all_items.Count >= gearDes.Length)
        {
            float _x = 0, _speed = 1, _scale = 1;
            int dir = 0, size = 0;
            if (!float.TryParse(all_items[1], out _x)) { _x = 0f; }
            if (!int.TryParse(all_items[2], out dir)) { dir = 0; }
            if (!float.TryParse(all_items[3], out _speed)) { _speed = 1f; }
            if (!float.TryParse(all_items[4], out _scale)) { _scale = 1f; }
            if (!int.TryParse(all_items[5], out size)) { size = 0; }
            if (size == 0)
            {
                size = Random.Range(0, 2);
            }
            else
            {
                size -= 1;
            }
            int kind = 2 * size + ((dir > 0) ? (0) : (1));
            Transform gear = (Transform)Instantiate(gear_p[kind], new Vector3(_x + newBeginPos, gear_p[kind].position.y, gear_p[kind].position.z), Quaternion.identity);

            Enemy_Gear script = gear.gameObject.GetComponent<Enemy_Gear>();
            script.scale = _scale;
            script.speed = _speed;
            // isDown matches the direction bit used in the index: true exactly when dir <= 0.
            script.isDown = ((dir > 0) ? (false) : (true));
            script.enabled = false;
            gear.parent = elementParent;
            ElementItem items = gear.gameObject.AddComponent<ElementItem>();
            items.kind = ElementS.Gear;
            items.values = new perValue[gearDes.Length];
            for (int i = 0; i < gearDes.Length; i++)
            {
                items.values[i]._na = gearDes[i];
                items.values[i]._value = all_items[i];
            }

        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// Only x is parsed here. The whole field list, with the code at index 0, goes to
    /// Enemy_Magma.InitData before InitPrefab. The script is then disabled so it does not run in
    /// the editor, and the instance is parented before InitData is called.
    /// </summary>
    void CreateMagma(List<string> all_items)
    {
        if (all_items != null && all_items.Count >= magmaDes.Length)
        {
            float _x = 0;

            if (!float.TryParse(all_items[1], out _x)) { _x = 0f; }

            Transform magma = (Transform)Instantiate(magma_p, new Vector3(_x + newBeginPos, magma_p.position.y, magma_p.position.z), Quaternion.identity);

            Enemy_Magma script = magma.gameObject.GetComponent<Enemy_Magma>();

            magma.parent = elementParent;
            script.InitData(all_items);

            script.InitPrefab();

            script.enabled = false;

            ElementItem items = magma.gameObject.AddComponent<ElementItem>();
            items.kind = ElementS.Magma;
            items.values = new perValue[magmaDes.Length];
            for (int i = 0; i < magmaDes.Length; i++)
            {
                items.values[i]._na = magmaDes[i];
                items.values[i]._value = all_items[i];
            }

        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// Follows the same steps as the magma: x only, the full list to InitData, then InitPrefab,
    /// then the script is disabled.
    /// </summary>
    void CreateShackle(List<string> all_items)
    {
        if (all_items != null && all_items.Count >= shackleDes.Length)
        {
            float _x = 0;

            if (!float.TryParse(all_items[1], out _x)) { _x = 0f; }

            Transform shackle = (Transform)Instantiate(shackle_p, new Vector3(_x + newBeginPos, shackle_p.position.y, shackle_p.position.z), Quaternion.identity);

            Enemy_Shackle script = shackle.gameObject.GetComponent<Enemy_Shackle>();

            shackle.parent = elementParent;
            script.InitData(all_items);

            script.InitPrefab();

            script.enabled = false;

            ElementItem items = shackle.gameObject.AddComponent<ElementItem>();
            items.kind = ElementS.Shackle;
            items.values = new perValue[shackleDes.Length];
            for (int i = 0; i < shackleDes.Length; i++)
            {
                items.values[i]._na = shackleDes[i];
                items.values[i]._value = all_items[i];
            }

        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// Same sequence as the magma, using Enemy_Hammer. Only field 1 is used here; height reaches
    /// the script through InitData.
    /// </summary>
    void CreateHammer(List<string> all_items)
    {
        if (all_items != null && all_items.Count >= hammerDes.Length)
        {
            float _x = 0;

            if (!float.TryParse(all_items[1], out _x)) { _x = 0f; }

            Transform hammer = (Transform)Instantiate(hammer_p, new Vector3(_x + newBeginPos, hammer_p.position.y, hammer_p.position.z), Quaternion.identity);

            Enemy_Hammer script = hammer.gameObject.GetComponent<Enemy_Hammer>();

            hammer.parent = elementParent;
            script.InitData(all_items);

            script.InitPrefab();

            script.enabled = false;

            ElementItem items = hammer.gameObject.AddComponent<ElementItem>();
            items.kind = ElementS.Hammer;
            items.values = new perValue[hammerDes.Length];
            for (int i = 0; i < hammerDes.Length; i++)
            {
                items.values[i]._na = hammerDes[i];
                items.values[i]._value = all_items[i];
            }

        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// Same sequence as the magma, using Enemy_Dog, with the instance held in the variable tongue.
    /// </summary>
    void CreateDog(List<string> all_items)
    {
        if (all_items != null && all_items.Count >= dogDes.Length)
        {
            float _x = 0;

            if (!float.TryParse(all_items[1], out _x)) { _x = 0f; }

            Transform tongue = (Transform)Instantiate(dog_p, new Vector3(_x + newBeginPos, dog_p.position.y, dog_p.position.z), Quaternion.identity);

            Enemy_Dog script = tongue.gameObject.GetComponent<Enemy_Dog>();

            tongue.parent = elementParent;
            script.InitData(all_items);

            script.InitPrefab();

            script.enabled = false;

            ElementItem items = tongue.gameObject.AddComponent<ElementItem>();
            items.kind = ElementS.Dog;
            items.values = new perValue[dogDes.Length];
            for (int i = 0; i < dogDes.Length; i++)
            {
                items.values[i]._na = dogDes[i];
                items.values[i]._value = all_items[i];
            }

        }
        else
        {
            return;
        }
    }

    #endregion

    /// <summary>
    /// 对每个需要编辑的子物体重写比较方法
    /// </summary>
    public class ElementCompare : IComparer<ElementItem>
    {
        /// <summary>
        /// Null items sort before all others; otherwise items are ordered by ascending world x.
        /// Equal x values hit the first branch and return 1.
        /// </summary>
        public int Compare(ElementItem x, ElementItem y)
        {
            if (x == null && y == null)
            {
                return 0;
            }

            if (x == null)
            {
                return -1;
            }

            if (y == null)
            {
                return 1;
            }

            if (x.transform.position.x >= y.transform.position.x)
            {
                return 1;
            }
            else if (x.transform.position.x < y.transform.position.x)
            {
                return -1;
            }
            else
            {
                return 0;
            }
        }
    }
}
