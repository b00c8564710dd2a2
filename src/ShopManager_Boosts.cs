/*
 * Creates one BoostItem per boost from a prefab in index order, keyed by boost. All items are then
 * refreshed together with one revenue figure derived from the player's income.
 */
using System.Collections.Generic;
using System.Numerics;
using UnityEngine;

public class ShopManager_Boosts : MonoBehaviour
{
    [SerializeField] private Transform contentTransform = null;
    [SerializeField] private GameObject boostItemPrefab = null;

    private Dictionary<Boost, BoostItem> boostItemDict = new Dictionary<Boost, BoostItem>();

    public void Start()
    {
        for (int i = 0; i < Core_Data.BoostList.NumberOfBoosts(); i++)
        {
            Boost boost = Core_Data.BoostList.BoostOfIndex(i);
            BoostItem boostItem = Instantiate(boostItemPrefab).GetComponent<BoostItem>();
            boostItem.transform.SetParent(contentTransform);
            // The UnityEngine prefix is needed because System.Numerics, imported for BigInteger,
            // also defines Vector3.
            boostItem.transform.localScale = UnityEngine.Vector3.one;
            boostItem.transform.localPosition = UnityEngine.Vector3.zero;
            boostItem.Setup(boost);
            boostItemDict.Add(boost, boostItem);
        }
    }

    public void UpdatePricesAndRevenue()
    {
        // The figure is sixty times revenue per second, which is one minute of income. It is
        // computed once and shared by every item.
        BigInteger revBatch = BigInteger.Multiply(Core_Merge.PlayerCurrency.RevPerSecond, new BigInteger(60));
        foreach (KeyValuePair<Boost, BoostItem> pair in boostItemDict)
        {
            pair.Value.UpdatePriceAndRevenue(revBatch);
        }
    }
}
