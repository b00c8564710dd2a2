/*
 * On click, plays the free-runner video for the character of the ShopItem given to Setup, or shows
 * NO EMPTY SLOTS when no slot is free; Setup must run before any click.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class Btn_WatchVideoForFreeRunner : MonoBehaviour, IPointerClickHandler
{
    public ShopItem ShopItem { get; private set; }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (Core_Merge.SlotManager.IsEmptySlot())
        {
            Core_Merge.ShopVideos.ShowFreeRunnerVideo(this.ShopItem.Character);
        }
        else
        {
            Core_Merge.InfoBarManager.ShowText("NO EMPTY SLOTS");
        }
    }

    public void Setup(ShopItem shopItem)
    {
        this.ShopItem = shopItem;
    }
}
