/*
 * Drives a Game through its text commands and checks what it prints or what the engine's object
 * search finds: the launcher status, the player's ownership, inventory slots, the held stack,
 * dropped items and the movement animators. Each test builds its own Game, most through Host,
 * which first points the launcher at a port that was free a moment before and then runs "host".
 * Player expects exactly one PlayerController, so it suits only tests with no second peer. Listen,
 * ButtonsUsable and Host are also used by the other test classes.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class GameTests
{
    // Listens on a free loopback port and points the game's launcher at it.
    internal static TcpListener Listen(Game game)
    {
        // Port 0 lets the operating system choose a free port; the listener's local endpoint then
        // tells which one it chose.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        game.launcher.port = (ushort)((IPEndPoint)listener.LocalEndpoint).Port;
        return listener;
    }

    internal static bool ButtonsUsable(Game game)
    {
        // Both launcher buttons must be interactable again; the failure tests use this to see that
        // the launcher can be used after a failed start.
        return game.launcher.hostButton.interactable && game.launcher.clientButton.interactable;
    }

    internal static Game Host()
    {
        var game = new Game();
        // The listener is stopped at once, so the port is free again when the game hosts on it.
        Listen(game).Stop();
        game.Run("host");
        return game;
    }

    private static PlayerController Player()
    {
        // Assert.Single fails the test when there is no player or more than one.
        return Assert.Single(Object.FindObjectsOfType<PlayerController>());
    }

    // Walks the player straight onto the item.
    private static void WalkOnto(Game game, WorldDroppedItem item)
    {
        // Vector3 subtraction, then the implicit conversion to Vector2, which drops z.
        Vector2 way = item.transform.position - Player().transform.position;
        // The step count assumes each move step covers 0.12 units, as the 10-step move to x 1.20
        // below shows; rounding up makes the player reach the item, so an item 1.0 away takes
        // ceil(8.33) = 9 steps.
        game.Run($"move {way.x} {way.y} {(int)Math.Ceiling(way.magnitude / 0.12f)}");
    }

    [Fact]
    public void HostStartsWithAnOwnedPlayerAndItsInventory()
    {
        var game = Host();
        // The status is the first line of the view and names the port that Host took from Listen.
        Assert.StartsWith($"Status: Started as Host on port {game.launcher.port}\n", game.View());
        Assert.True(Player().IsOwner);
        // The host's own player belongs to client 0.
        Assert.Equal(0ul, Player().NetworkObject.OwnerClientId);
        Assert.NotNull(game.Manager);
    }

    [Fact]
    public void InventoryStartsWithStoneAndWood()
    {
        var game = Host();
        Assert.Equal("stone 4", game.Slot(0));
        Assert.Equal("wood 4", game.Slot(1));
        Assert.Equal(0, game.Highlighted);
    }

    [Fact]
    public void KeysWheelAndClicksSelectASlot()
    {
        var game = Host();
        game.Run("key 3");
        // Key N selects slot N - 1, so key 3 gives slot 2.
        Assert.Equal(2, game.Highlighted);
        game.Run("scroll 1");
        Assert.Equal(3, game.Highlighted);
        game.Run("key 1");
        game.Run("scroll -1");
        // Key 1 selects slot 0, and scrolling back from there wraps to slot 8, the last toolbar
        // slot.
        Assert.Equal(8, game.Highlighted);
        game.Run("click 1");
        Assert.Equal(1, game.Highlighted);
        // Slot 1 holds wood from the start, so clicking it makes wood the selected item.
        Assert.Same(game.wood, game.Manager.GetSelectedItem().itemData);
    }

    [Fact]
    public void KeyEOpensMainAndStopsMovementUntilClosed()
    {
        var game = Host();
        Assert.Contains("Main: open", game.Run("key E"));
        // With the main inventory open the player stays at the origin after five steps.
        Assert.Contains("at (0.00, 0.00), movement off", game.Run("move 1 0 5"));
        Assert.Contains("Main: closed", game.Run("key E"));
        Assert.Contains("movement on", game.Run("move 1 0 5"));
    }

    [Fact]
    public void LeftClicksPickUpAndPlaceStacks()
    {
        var game = Host();
        game.Run("key E");
        game.Manager.Add(game.wood, 3);
        Assert.Contains("Held: wood 4", game.Run("click 1"));
        Assert.Equal("-", game.Slot(1));
        // The held wood 4 swaps with the wood 3 that Add put in slot 2 rather than topping up slot
        // 1, as the held count shows.
        Assert.Contains("Held: wood 3", game.Run("click 2"));
        Assert.Equal("wood 4", game.Slot(2));
        Assert.Contains("Held: stone 4", game.Run("click 0"));
        Assert.Equal("wood 3", game.Slot(0));
        // Slot 9 is empty, so the held stone is put down and nothing is left in hand.
        Assert.Contains("Held: nothing", game.Run("click 9"));
        Assert.Equal("stone 4", game.Slot(9));
    }

    [Fact]
    public void RightClickPicksUpHalf()
    {
        var game = Host();
        game.Manager.Add(game.stone, 1);
        // Slot 0 holds 4 + 1 = 5 stone; the right click takes 2 and leaves 3, so the half taken is
        // rounded down.
        Assert.Contains("Held: stone 2", game.Run("click 0 right"));
        Assert.Equal("stone 3", game.Slot(0));
    }

    [Fact]
    public void ShiftClickMovesAStackToppingUpMatchingStacksFirst()
    {
        var game = Host();
        game.Run("key E");
        game.Manager.Add(game.stone, 8);
        game.Run("click 0 shift");
        // Add topped slot 0 up from 4 to 8 and put the other 4 in slot 2, the first empty slot;
        // shift-clicking slot 0 sends its stone 8 to slot 9.
        Assert.Equal(("-", "stone 8"), (game.Slot(0), game.Slot(9)));
        game.Run("click 9 shift");
        // Shift-clicking slot 9 first fills slot 2 from 4 to 8, then puts the remaining 4 in the
        // now empty slot 0.
        Assert.Equal(("stone 4", "stone 8", "-"), (game.Slot(0), game.Slot(2), game.Slot(9)));
    }

    [Fact]
    public void DragMovesIntoAnEmptySlotOnly()
    {
        var game = Host();
        game.Run("drag 0 5");
        Assert.Equal(("-", "stone 4"), (game.Slot(0), game.Slot(5)));
        game.Run("drag 1 5");
        // Slot 5 is taken, so the drag from slot 1 changes nothing.
        Assert.Equal(("wood 4", "stone 4"), (game.Slot(1), game.Slot(5)));
    }

    [Fact]
    public void AddFillsStacksThenEmptySlotsAndReturnsTheRest()
    {
        var game = Host();
        game.Run("key E");
        // Stacks hold 8 here: 4 stone top up slot 0, the 25 empty slots of the 27 (all but slots 0
        // and 1) take 8 each, and 1000 - 4 - 200 = 796 come back unplaced.
        Assert.Equal(1000 - 4 - 25 * 8, game.Manager.Add(game.stone, 1000));
        Assert.Equal(("stone 8", "wood 4", "stone 8"), (game.Slot(0), game.Slot(1), game.Slot(26)));
    }

    [Fact]
    public void BackgroundDropsTheHeldItemNearThePlayer()
    {
        var game = Host();
        // A right click on the wood 4 in slot 1 picks up half, 2 wood.
        game.Run("click 1 right");
        Assert.Contains("Held: nothing", game.Run("background"));
        var item = Assert.Single(Object.FindObjectsOfType<WorldDroppedItem>());
        Assert.Equal("wood-world", item.GetComponent<SpriteRenderer>().sprite.name);
        // The drop lands near the player but not on the player's spot at the origin.
        Assert.InRange(((Vector2)item.transform.position).magnitude, 0.01f, 1.5f);
    }

    [Fact]
    public void WalkingOntoADroppedItemPicksUpWhatFits()
    {
        var game = Host();
        game.Run("click 1 right");
        game.Run("background");
        WalkOnto(game, Object.FindObjectsOfType<WorldDroppedItem>()[0]);
        Assert.Empty(Object.FindObjectsOfType<WorldDroppedItem>());
        // The 2 dropped wood go back on top of the 2 left in slot 1.
        Assert.Equal("wood 4", game.Slot(1));

        game.Run("key E");
        game.Run("click 1 right");
        game.Run("background");
        game.Run("key E");
        // The inventory is filled with wood so that the dropped wood no longer fits.
        game.Manager.Add(game.wood, 1000);
        var item = Object.FindObjectsOfType<WorldDroppedItem>()[0];
        WalkOnto(game, item);
        // Object's implicit bool is false once an object is destroyed, so this checks the item was
        // left in the world.
        Assert.True(item);
    }

    [Fact]
    public void MovingMovesThePlayerAndSetsTheAnimators()
    {
        var game = Host();
        // Ten steps of 0.12 units along x end at x 1.20.
        Assert.Contains("at (1.20, 0.00), movement on, Horizontal=1 Vertical=0 Magnitude=1 LastHorizontal=1", game.Run("move 1 0 10"));
        Assert.Equal(1, Player().bottomPart.GetFloat("Magnitude"));
    }

    [Fact]
    public void DropdownSampleShowsBothValuesOrAsksForASelection()
    {
        var game = new Game();
        Assert.EndsWith("Dropdown: Selected values: 1 - 2", game.Run("dropdown 1 2"));
        // A second value of -1 counts as no selection.
        Assert.EndsWith("Dropdown: Error: Please make a selection", game.Run("dropdown 1 -1"));
    }

    [Fact]
    public void ClientWithoutAnIpAsksForOne()
    {
        var game = new Game();
        Assert.StartsWith("Status: Please enter host IP!", game.Run("client"));
        // The buttons stay usable when no IP was given.
        Assert.True(ButtonsUsable(game));
    }
}
