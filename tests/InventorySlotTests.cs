using Xunit;

public class InventorySlotTests
{
    // A left-click pick-up placed elsewhere, and a drag, each leave their slot free for Add.
    [Theory]
    [InlineData("key E", "click 0", "click 9")]
    [InlineData("drag 0 5")]
    public void MovingAStackEmptiesItsSlotForAdd(params string[] commands)
    {
        var game = GameTests.Host();
        foreach (string command in commands)
        {
            game.Run(command);
        }
        game.Manager.Add(game.wood, 1);
        Assert.Equal("wood 1", game.Slot(0));
    }

    [Fact]
    public void WheelReachesTheLastToolbarSlotThenWraps()
    {
        var game = GameTests.Host();
        game.Run("key 8");
        game.Run("scroll 1");
        Assert.Equal(8, game.Highlighted);
        game.Run("scroll 1");
        Assert.Equal(0, game.Highlighted);
    }
}
