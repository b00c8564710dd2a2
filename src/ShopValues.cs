/*
 * Counts how many of each character level have been bought and prices purchases from those counts.
 * BuyCharacter charges, counts, spawns and saves in one step, while selling refunds only the start
 * price.
 */
using System.Collections.Generic;
using System.Numerics;
using UnityEngine;

public class ShopValues : MonoBehaviour
{
    public List<int> CharactersBought { get; private set; }

    public void Awake()
    {
        // Thirty zero counts are created, so a level passed in must be below the list length.
        // LoadCharactersBought replaces the whole list.
        CharactersBought = new List<int>();
        for (int i = 0; i < 30; i++)
        {
            CharactersBought.Add(0);
        }
    }

    public BigInteger CostOfLevel(int level)
    {
        if (CharactersBought[level] == 0)
        {
            return Core_Data.CharacterList.CharacterOfLevel(level).StartPrice;
        }
        // The price grows 25% per purchase, worked in hundredths. For a start price of 1000 after
        // two buys: 1.25² = 1.5625, ×100 truncates to 156, and 1000 × 156 / 100 = 1560.
        float modifier = Mathf.Pow(1.25f, CharactersBought[level]);
        BigInteger mod = new BigInteger(modifier * 100);
        BigInteger bigMod = BigInteger.Multiply(Core_Data.CharacterList.CharacterOfLevel(level).StartPrice, mod);
        return BigInteger.Divide(bigMod, new BigInteger(100));
    }

    public BigInteger CostOfLevelWhenSelling(int level)
    {
        return Core_Data.CharacterList.CharacterOfLevel(level).StartPrice;
    }

    public void SellCharacter(int level)
    {
        Core_Merge.PlayerCurrency.AddMoney(CostOfLevelWhenSelling(level));
    }

    public void BuyCharacter(int level)
    {
        // The price is read before the count rises, so the buyer pays the current price rather
        // than the next one.
        BigInteger price = CostOfLevel(level);
        CharactersBought[level]++;
        Core_Audio.SFX.BuyRunner();
        Core_Merge.PlayerCurrency.SubtractMoney(price);
        Core_Merge.Spawner.ChooseRandomSlotAndSpawnMergeItem(level, false);
        Core_Merge.SaveLoad.SaveCharacters();
    }

    public void LoadCharactersBought(List<int> loadData)
    {
        CharactersBought = loadData;
    }
}
