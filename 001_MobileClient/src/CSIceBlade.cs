/*
 * Moves an ice blade that grows by scrolling its texture offset downward and that resizes its
 * trigger collider to match. While the game is in the Gaming state, each frame grows it until a
 * Height-based limit and moves it horizontally at the global move rate. It is destroyed once it
 * lies 300 units left of the camera or the state becomes GameInit. Enemies it touches are either
 * turned into energy or, for aim enemies, destroyed.
 */
using UnityEngine;

public class CSIceBlade : MonoBehaviour
{
    public int DistanceGrow=200;
    public Transform TrTarget;
    private Transform myTrans;

    public BoxCollider myCollider;
    public GameObject theIce;
    public Texture2D[] picIce;
	public int PicIndex;
     public int Direction;
     
    private bool isGrowing;
    /// <summary>
    /// Growth stops once offset y is no longer above 1 - Height*0.1. For example, Height 4 stops at
    /// 0.6, while Height 10 or more runs until the offset drops below 0, where it is clamped to 0.
    /// </summary>
    public int Height;
	private bool isAlreadyGrow;

    public GameObject dieEffect;
    public Transform TrFallPoint;
    public Transform TrFollowTarget;
    public float disgap;
    public Transform TrNinja;

    void Start()
    {
        isGrowing = true;
        myTrans = transform.gameObject.transform;
        // Offset y starts at 1; the grown fraction used below is 1 - y.
        theIce.renderer.material.mainTextureOffset = new Vector2(0, 1);
    }

    void Update()
    {
        if (PublicHolder.Instance.GlobalData == null)
        {
            return;
        }
        if (PublicHolder.Instance.GlobalData.theGameState == GameState.Gaming)
        {
            if (isGrowing)
            {
                if (theIce.renderer.material.mainTextureOffset.y > 1f - Height * 0.1f)
                {
                    // The collider scales with the grown fraction g: its size is 60g by 190g and
                    // its center y is 85g, so g = 0.5 gives 30 by 95 with a center of 42.5.
                    myCollider.size = new Vector3(60 * (1f - theIce.renderer.material.mainTextureOffset.y), 190 * (1f - theIce.renderer.material.mainTextureOffset.y), 0);
                    myCollider.center = new Vector3(0f, 85 * (1f - theIce.renderer.material.mainTextureOffset.y), 0f);

                    theIce.renderer.material.mainTextureOffset -= new Vector2(0, CSNinja.adjustDeltaTime * 6f);

                    if (theIce.renderer.material.mainTextureOffset.y < 0)
                    {
                        isGrowing = false;
                        theIce.renderer.material.mainTextureOffset = new Vector2(0, 0);
                    }
                }
                else
                {
                    isGrowing = false;
                }
            }
            // Speed is 100 - flBaseMoveRate*flmoveRate, and movement continues after growth ends.
            myTrans.position += Vector3.right * CSNinja.adjustDeltaTime * (100 - PublicHolder.Instance.GlobalData.flBaseMoveRate * PublicHolder.Instance.GlobalData.flmoveRate);
        }
        // This check runs in every game state, not only in Gaming.
        if (myTrans.position.x < Camera.mainCamera.transform.position.x - 300 || PublicHolder.Instance.GlobalData.theGameState == GameState.GameInit)
        {
            Destroy(gameObject);
		}
		
    }

    void OnTriggerEnter(Collider collider)
    {
        // The tag must contain "enemy" and must not contain "ninja".
        if (collider.tag.Contains("enemy")&&!collider.tag.Contains("ninja"))
        {
            Debug.Log("enter collider!");
            // Enemies left of TrFixTarget become HaoXin energy. Further right, only "enemy_Aim"
            // objects whose isChangeParent is set are destroyed.
            if (collider.transform.position.x < CSNinja.singleNinja.csEnemy.TrFixTarget.position.x)
            {
                CSNinja.singleNinja.EnemyTurnToEnergy(collider.transform.position, (int)SpecialUseItem.HaoXin, false, false);
                if (collider.gameObject.activeSelf)
                {
                    // DontRequireReceiver avoids an error when the object has no DestroySelf
                    // method.
                    collider.gameObject.SendMessage("DestroySelf", SendMessageOptions.DontRequireReceiver);
                }
            }
            else if (collider.tag.Contains("enemy_Aim"))
			{
				CSEnemy_flyBamAim TheAim=collider.GetComponent<CSEnemy_flyBamAim>();
                if (TheAim.isChangeParent)
                {
                    collider.gameObject.SendMessage("DestroySelf", SendMessageOptions.DontRequireReceiver);
                }
            }        
            
            
        }
    }
}
