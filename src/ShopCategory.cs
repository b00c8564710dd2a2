/// <summary>
/// Three shop categories, Runner, TrackUpgrade and Boost, numbered 0 to 2 in order.
/// </summary>
public enum ShopCategory
{
    Runner,
    TrackUpgrade,
    Boost
}
