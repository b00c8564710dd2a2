/// <summary>
/// Reasons a video was watched; Unknown is 0, the type's default value.
/// </summary>
public enum VideoWatchedReason
{
    Unknown,
    DoubleSpeed,
    OfflineEarnings,
    FreeRunner,
    MoreIncome,
    Gems
}
