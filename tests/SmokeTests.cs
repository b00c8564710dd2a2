using Xunit;

public class SmokeTests
{
    [Fact]
    public void StartsFromALaterSave()
    {
        var game = new SaveState { board = new[] { 3, 3 } }.Start();
        Assert.Equal("L3 Pig", game.Cell(0));
        Assert.StartsWith("== TRACK", game.Look());
        game.NoExceptions();
    }
}
