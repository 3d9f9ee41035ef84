/*
 * Lets the player step through the gold packs and buy the one shown. current_index points into
 * StoreInterface.goldKeys, and that key looks up the amount in the manager's GoldIds. The left and
 * right buttons wrap around the ends. A purchase runs as a coroutine that waits for the manager to
 * leave the in-progress state, then resets that state and refreshes the store.
 */
using UnityEngine;
using System.Collections;

public class GoldBuyWidget : MonoBehaviour {

    int current_index;
    public GameObject[] gwLRbuttons ;
    public UILabel goldBuyLabel;
    public bool backToCategory = false;

    public void OnEnable()
    {
        // With fewer than two packs there is nothing to step through, so both arrows are hidden.
        if (StoreInterface.manager.GoldIds.Count < 2)
        {
            gwLRbuttons[0].SetActive(false);
            gwLRbuttons[1].SetActive(false);
        }
        current_index = 0;
        GoldBuyLabel_refresh();
    }

    public void OnGoldBackButton_click()
    {
        current_index = 0;
        StoreInterface.Instance.StoreState = StoreInterface.State.market;
        SoundPlayer.PlaySound("click");
    }

    public void OnGoldLeftButton_click()
    {
        if (current_index > 0)
        {
            current_index--;
        }
        else
        {
            // Wraps from the first pack to the last, so with 3 packs index 0 goes to 2.
            current_index = StoreInterface.manager.GoldIds.Count-1;
        }
        GoldBuyLabel_refresh();
        SoundPlayer.PlaySound("click");
    }
    
    public void OnGoldRightButton_click()
    {
        if (current_index < StoreInterface.manager.GoldIds.Count-1)
        {
            current_index++;
        }
        else
        {
            current_index = 0;
        }
        GoldBuyLabel_refresh();
        SoundPlayer.PlaySound("click");
    }
    
    private void GoldBuyLabel_refresh()
    {
        int goldvalue;
        // If the key is missing from GoldIds, the label keeps its old text.
        if (StoreInterface.manager.GoldIds.TryGetValue(StoreInterface.goldKeys[current_index],out goldvalue))
        {
            goldBuyLabel.text = "" + goldvalue;
        }
    }

    public void OnBuyGold_click()
    {
        StartCoroutine(BuyGold(current_index));
        SoundPlayer.PlaySound("click");
    }


    private IEnumerator BuyGold(int index)
    {
        StoreInterface.manager.BuyItem(StoreInterface.goldKeys[index]);
        // Checks once per frame until the purchase is no longer in progress.
        while (StoreInterface.manager.GetPurchaseState() == PurchaseState.inProgress)
        {
            yield return null;
        }
        StoreInterface.manager.ResetPurchaseState();
        StoreInterface.Instance.StoreRefresh();
    }
}
