/*
 * Runs the game's network paths against plain TCP sockets on loopback: a TcpListener plays the
 * host for a client, a TcpClient plays a second player joining a host, and a listener that keeps
 * the port makes hosting fail. The tests check the status line, which player each side owns and
 * whether a remote player can move or commit its transform.
 */
using System.IO;
using System.Linq;
using System.Net.Sockets;
using Unity.Netcode;
using Xunit;
using Object = UnityEngine.Object;

public class NetworkTests
{
    [Fact]
    public void ClientReachesAHostAndOwnsItsPlayer()
    {
        var game = new Game();
        TcpListener host = GameTests.Listen(game);
        game.Run("client 127.0.0.1");
        using TcpClient socket = host.AcceptTcpClient();
        // The line "1" sent here is what the client then reports as its ClientID and as its
        // player's owner.
        socket.GetStream().Write("1\n"u8);
        Assert.StartsWith("Status: Connected! ClientID: 1\n", game.Run("wait 10"));
        var player = Assert.Single(Object.FindObjectsOfType<PlayerController>());
        Assert.True(player.IsOwner);
        Assert.Equal(1ul, player.NetworkObject.OwnerClientId);
        Assert.NotNull(game.Manager);
        host.Stop();
    }

    [Fact]
    public void HostShowsAClientsPlayerThatItDoesNotControl()
    {
        var game = GameTests.Host();
        using var socket = new TcpClient("127.0.0.1", game.launcher.port);
        // The host first sends a joining socket its client id, 1, as one line.
        Assert.Equal("1", new StreamReader(socket.GetStream()).ReadLine());
        game.Run("wait 5");
        var remote = Object.FindObjectsOfType<PlayerController>().Single(player => player.NetworkObject.OwnerClientId == 1);
        Assert.False(remote.IsOwner);
        Assert.False(remote.GetComponent<PlayerMovement>().enabled);
        // On the host, the player of client 1 can't commit its transform.
        Assert.False(remote.GetComponent<ClientNetworkTransform>().CanCommitToTransform);
        // ConnectedClients[0] holds the host's own player, which can commit.
        Assert.True(NetworkManager.Singleton.ConnectedClients[0].PlayerObject.GetComponent<ClientNetworkTransform>().CanCommitToTransform);
    }

    [Fact]
    public void ClientGivesUpAfterThreeSecondsWhereNoHostListens()
    {
        var game = new Game();
        // The port is freed, so nothing listens where the client connects.
        GameTests.Listen(game).Stop();
        game.Run("client 127.0.0.1");
        Assert.DoesNotContain("Failed", game.Run("wait 140"));
        // The failure must not show within 140 waits but must show by 150, the span the test name
        // calls three seconds.
        Assert.StartsWith("Status: Failed to connect to host.\n", game.Run("wait 10"));
        Assert.True(GameTests.ButtonsUsable(game));
        Assert.False(NetworkManager.Singleton.IsClient);
    }

    [Fact]
    public void SecondHostOnAPortInUseFails()
    {
        var game = new Game();
        TcpListener other = GameTests.Listen(game);
        // The listener still holds the port, so hosting on it fails.
        Assert.StartsWith("Status: Failed to start host: ", game.Run("host"));
        Assert.True(GameTests.ButtonsUsable(game));
        other.Stop();
    }
}
