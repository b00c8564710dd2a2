/// <summary>
/// Four gem values, Gems_00 to Gems_03, numbered 0 to 3 by declaration order.
/// </summary>
public enum IAPType
{
    Gems_00,
    Gems_01,
    Gems_02,
    Gems_03
}
