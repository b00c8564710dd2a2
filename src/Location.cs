/// <summary>
/// Four places, Map, Race, Training and Track, numbered 0 to 3 by declaration order.
/// </summary>
public enum Location
{
    Map,
    Race,
    Training,
    Track
}
