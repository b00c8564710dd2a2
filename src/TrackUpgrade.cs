/*
 * Data asset for one track upgrade level: shop display strings, an icon, a gem price and a revenue
 * multiplier. The multiplier is stored as text and parsed into a BigInteger on every read. It is a
 * percentage where 100 means no change, since TrackManager divides by 100.
 */
using UnityEngine;
using System.Numerics;

[CreateAssetMenu(fileName = "TrackUpgrade")]
public class TrackUpgrade : ScriptableObject
{
    [SerializeField] private int level = 0;
    [SerializeField] private string capacityString = "";
    [SerializeField] private string revenueString = "";
    [SerializeField] private Sprite iconSprite = null;
    [SerializeField] private int price = 0;
    [SerializeField] private string revenueMultiplier = "100";

    public int Level
    {
        get
        {
            return level;
        }
    }

    public string CapacityString
    {
        get
        {
            return capacityString;
        }
    }

    public string RevenueString
    {
        get
        {
            return revenueString;
        }
    }

    public Sprite IconSprite
    {
        get
        {
            return iconSprite;
        }
    }

    public int Price
    {
        get
        {
            return price;
        }
    }

    /// <summary>
    /// BigInteger.Parse throws on an empty or non-numeric string, so every asset needs a numeric
    /// value here.
    /// </summary>
    public BigInteger RevenueMultiplier
    {
        get
        {
            return BigInteger.Parse(revenueMultiplier);
        }
    }
}
