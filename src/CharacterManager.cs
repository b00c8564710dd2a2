/*
 * Keeps the list of live character merge items: adding sets one up for a level and a slot,
 * removing drops it from the list and destroys its object, and trashing first credits the sale.
 */
using UnityEngine;

public class CharacterManager : MonoBehaviour {

    private System.Collections.Generic.List<MergeItem> activeCharacters =
        new System.Collections.Generic.List<MergeItem>();

    /// <summary>
    /// obj must carry a MergeItem component, since GetComponent's result is used without a check.
    /// </summary>
    public void AddCharacter(UnityEngine.GameObject obj, int level, Slot slot) {
        MergeItem mergeItem = obj.GetComponent<MergeItem>();

        activeCharacters.Add(mergeItem);

        mergeItem.Setup(Core_Data.CharacterList.CharacterOfLevel(level), slot);
    }

    public void RemoveMergeItem(MergeItem mergeItem) {
        activeCharacters.Remove(mergeItem);
        Destroy(mergeItem.gameObject);
    }

    public void TrashMergeItem(MergeItem mergeItem) {
        // The sale is priced from the level while the item still exists, before RemoveMergeItem
        // destroys it.
        Core_Merge.ShopValues.SellCharacter(mergeItem.Character.Level);

        RemoveMergeItem(mergeItem);
    }
}
