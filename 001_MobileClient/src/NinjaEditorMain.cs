/*
 * Editor menu: three buttons hide the main panel and show one of the group, level and game panels.
 * A fourth button empties the three PlayerPrefs test keys that the editors write.
 */
using UnityEngine;
using UnityEngine.UI;

public class NinjaEditorMain : MonoBehaviour {

    public Button group;
    public Button level;
    public Button game;
    public Button cleardata;
    public GameObject main;
    public GameObject grp;
    public GameObject lev;
    public GameObject gam;
	// Use this for initialization
	void Start () {
       group.onClick.AddListener(() => { OnClick(0); });
       level.onClick.AddListener(() => { OnClick(1); });
       game.onClick.AddListener(() => { OnClick(2); });
       cleardata.onClick.AddListener(() => { ClearData(); });

	}
     /// <summary>
     /// num 0, 1 or 2 picks the panel; any other value hides all three.
     /// </summary>
     void OnClick(int num) {
        main.SetActive(false);
        grp.SetActive(num == 0);
        lev.SetActive(num == 1);
        gam.SetActive(num == 2);
    }
    void ClearData() {
        PlayerPrefs.SetString("TestScriptEnemy", string.Empty);
        PlayerPrefs.SetString("TestLevel", string.Empty);
        PlayerPrefs.SetString("TestGame", string.Empty);
    }
}
