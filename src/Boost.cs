/*
 * Asset holding a boost's display name, description, icon, duration in minutes and price in gems,
 * all set in the editor and exposed read-only.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Boost")]
public class Boost : ScriptableObject
{
    // Properties & References
    [SerializeField] private string boostName;
    [SerializeField] private string description;
    [SerializeField] private Sprite iconSprite;

    [SerializeField] private int minutesOfBoost;

    [SerializeField] private int price;

    public string BoostName => boostName;
    public string Description => description;

    public Sprite IconSprite => iconSprite;

    public int MinutesOfBoost => minutesOfBoost;

    public int Price => price; // price in gems
}
