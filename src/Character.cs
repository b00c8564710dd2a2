/*
 * Asset describing one character level: sprite, track prefab, and prices and revenue kept as
 * decimal strings that the getters parse into BigInteger on every read. A runtime rank, clamped to
 * 1 through 100, shortens lap time and so raises race speed; Awake and Clone both reset it to 1.
 */
using UnityEngine;

using System.Numerics;

[CreateAssetMenu(fileName = "Character")]
public class Character : ScriptableObject
{
    // Properties and references
    [SerializeField] private int level;
    [SerializeField] private string characterName;
    [SerializeField] private Sprite mergeSprite;
    [SerializeField] private GameObject trackPrefab;

    [SerializeField] private string startPrice;
    [SerializeField] private float timePerLap;
    [SerializeField] private string revenue;
    [SerializeField] private float accelerationTime = 2f;

    [SerializeField] private float secondsToTrainLvlOne;
    [SerializeField] private string costToTrainLvlOne;

    private int rank;

    // Getters
    public int Level => level;
    public string Name => characterName;

    public Sprite MergeSprite => mergeSprite;
    public GameObject TrackPrefab => trackPrefab;

    public BigInteger StartPrice => BigInteger.Parse(startPrice);
    public float SecondsToTrainLvlOne => secondsToTrainLvlOne;
    public BigInteger CostToTrainLvlOne => BigInteger.Parse(costToTrainLvlOne);

    public int Rank => rank < 100 ? Mathf.Max(1, rank) : 100;
    /// <summary>
    /// Each rank above 1 cuts lap time by 0.5% of the base, e.g. 10 s at rank 21 gives 10 - 0.05 *
    /// 20 = 9 s, and rank 100 gives 5.05 s.
    /// </summary>
    public float TimePerLap => timePerLap - (timePerLap / 200) * (Rank - 1);
    public BigInteger Revenue => BigInteger.Parse(revenue);
    public int XP => Mathf.RoundToInt(Mathf.Pow(2.0f, Level));
    public float AccelerationTime => accelerationTime;

    /// <summary>
    /// Revenue per lap over the serialized lap time, both scaled by 100 so hundredths of a second
    /// survive integer division: revenue 500 at 2.5 s gives 50000 / 250 = 200. Rank plays no part
    /// here.
    /// </summary>
    public BigInteger RevenuePerSecond => BigInteger.Divide(BigInteger.Multiply(Revenue, new BigInteger(100)), new BigInteger((timePerLap * 100)));
    public float RaceSpeed => 1.0f / TimePerLap;

    private void Awake()
    {
        SetRank(1);
    }

    public void SetRank(int r)
    {
        rank = r;
    }

    public Character Clone()
    {
        Character character = Instantiate(this);

        character.level = level;
        character.characterName = characterName;
        character.mergeSprite = mergeSprite;
        character.trackPrefab = trackPrefab;

        character.startPrice = startPrice;
        character.timePerLap = timePerLap;
        character.revenue = revenue;
        character.accelerationTime = accelerationTime;

        character.SetRank(1);

        return character;
    }
}
