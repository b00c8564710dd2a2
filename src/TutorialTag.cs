/// <summary>
/// Twelve tutorial tag values; Any and NoTag take 0 and 1, named steps follow.
/// </summary>
public enum TutorialTag
{
    Any,
    NoTag,
    MainBuyButton,
    Drag2To1,
    Drag1ToTrack,
    Unlock1,
    ShopOpenButton,
    MapOpenBtn,
    GotoRaceBtn,
    GotoGymButton,
    StartTrainingButton,
    ExitGym
}
