using Xunit;

public class SlipTests
{
    [Fact]
    public void PickingUpAStackEmptiesItsSlotForAdd()
    {
        var game = GameTests.Host();
        game.Run("key E");
        game.Run("click 0");
        game.Run("click 9");
        game.Manager.Add(game.wood, 1);
        Assert.Equal("wood 1", game.Slot(0));
    }

    [Fact]
    public void DraggingAStackEmptiesItsSlotForAdd()
    {
        var game = GameTests.Host();
        game.Run("drag 0 5");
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
