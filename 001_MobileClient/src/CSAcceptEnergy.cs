using UnityEngine;

/// <summary>
/// The dialog the player's own row in the friend list opens while friends' energy is received:
/// it turns receiving off (the own row's button turns it back on).
/// </summary>
public class CSAcceptEnergy : MonoBehaviour
{
    void ClickRejectEnergy()
    {
        // The same request the own row sends with 0, here with 1; friends' rows then show that
        // this player takes no energy.
        PublicHolder.Instance.GlobalData.client.SetRejectEnergyStatus(PublicHolder.Instance.GlobalData.myId, 1, false);
        PublicHolder.Instance.GlobalData.isRejectReceiveEnergy = true;
        Destroy(gameObject);
    }

    void ClickCloseBtn()
    {
        Destroy(gameObject);
    }
}
