/*
 * Shows one racer's head picture and name in the rank bar, and switches the head between a normal
 * and a gray material. The local ninja gets a fixed label instead of its name, a larger head and a
 * lower name offset.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerUIinfo : MonoBehaviour {
    public Material normal;
    public Material gray;
    public CSReuseablePicture psHead;
    public Text _name;

    string _head;

    public void Init(string head, string name, bool isLocalNinja = false) 
    {
        _head = head;
        SetNormal();
        if (isLocalNinja) 
        {
            _name.text = "我";
            psHead.transform.localScale = new Vector3(0.15f, 1, 0.15f);
            _name.transform.localPosition = new Vector3(0, -18, 0);
        }
        else 
        {
            _name.text = name;
            psHead.transform.localScale = new Vector3(0.1f, 1, 0.1f);
            _name.transform.localPosition = new Vector3(0, -13, 0);
        }
    }

    public void SetGray() 
    {
        // DoAnim is called again with the stored head id after each material swap.
        psHead.gameObject.renderer.material = gray;
        psHead.DoAnim(_head, false);
        
    }

    public void SetNormal() 
    {
        psHead.gameObject.renderer.material = normal;
        psHead.DoAnim(_head, false);
    }
}
