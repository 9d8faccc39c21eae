/*
 * A popup that attaches itself to the main camera and shows one buy-coin variant chosen by index.
 * It offers close and buy actions, each of which destroys the popup. While it is open, the lottery
 * interface's MarkUGUI is switched on, and only the buy-fish action switches it off. Closing the
 * coin popup during a continue pause restarts the continue board's countdown.
 */
using UnityEngine;
public class CSBuyCoin : MonoBehaviour 
{
		public Vector3 vPosOnCamera;
		int iShowIndex;
		public PackedSprite PSBuyCoin;
		public SpriteText STBuyDes;
		public GameObject ObjBuyFish;
		GameObject TheBuyFish;

		// Use this for initialization
		void Start () 
		{
				// Parenting to the camera before setting localPosition makes vPosOnCamera an
				// offset relative to the camera.
				transform.parent = Camera.mainCamera.transform;
				transform.localPosition=vPosOnCamera;
				if(CSBtnManager.singleBtnManager.TheLotteryInterface)
				{
					CSBtnManager.singleBtnManager.TheLotteryInterface.GetComponent<CSLottery>().MarkUGUI.SetActive(true);
				}
		}
		
		// Update is called once per frame
		void Update () 
		{
		}

		public void ShowBuyCoin(int ilogo)
		{
			 // ilogo selects both the sprite animation and the StrWordsInBuyCoin text, and is kept
			 // so ClickBuyDialog can open the matching purchase.
			 iShowIndex=ilogo;
			PSBuyCoin.DoAnim(ilogo);
			STBuyDes.Text=PublicHolder.Instance.WordsInNinja.StrWordsInBuyCoin[ilogo];	
		}

		void ClickCloseBuyCoin()
		{
			if(CSNinja.singleNinja.isContinuePause)
			{
				if(CSNinja.singleNinja.theContinueBoard!=null)
				{
					CSNinja.singleNinja.theContinueBoard.GetComponent<CSContinueNinjaLogic>().StartCountDown(10);
				}
				CSNinja.singleNinja.theContinueBoard.transform.localPosition=new Vector3(CSNinja.singleNinja.theContinueBoard.transform.localPosition.x,
				CSNinja.singleNinja.theContinueBoard.transform.localPosition.y,120.0f);
				// The board's z is moved to 120, leaving x and y unchanged.
				CSNinja.singleNinja.isContinueForCoin=false;
			}
			Destroy(gameObject);
		}
		
		void ClickCloseBuyFish()
		{
				if(gameObject!=null)
				{
					Destroy(gameObject);
				}

		}
		
		void ClickBuyDialog()
		{
			// Passes on the index stored by ShowBuyCoin, so the purchase view matches the variant
			// that was shown.
			CSBtnManager.singleBtnManager.ShowPurchaseView(iShowIndex);
			Destroy(gameObject);
		}
		
		void ClickBuyFishDialog()
		{
			CSBtnManager.singleBtnManager.ShowBuyFishGift();
			if(gameObject!=null)
			{
				Destroy(gameObject);
			}
			if(CSBtnManager.singleBtnManager.TheLotteryInterface)
			{
				CSBtnManager.singleBtnManager.TheLotteryInterface.GetComponent<CSLottery>().MarkUGUI.SetActive(false);
			}		
		}	
			
		
}
