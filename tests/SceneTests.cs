/*
 * Scene-flow tests: in the Lobby, submit loads Tree at once, while Play goes through Loading,
 * which holds "Tree" in SceneName.sceneName and then loads it. Credits returns to Lobby on a key
 * press or submit.
 */
using Xunit;

public class SceneTests
{
    [Fact]
    public void Job1_LobbySubmitLoadsTree_AndPlayLoadsTreeThroughLoading()
    {
        TestScene.Load("Lobby");
        Program.Run("submit");
        Assert.Equal("Tree", TestScene.Scene);

        TestScene.Load("Lobby");
        Program.Run("click Play");
        Assert.Equal("Loading", TestScene.Scene);
        Assert.Equal("Tree", SceneName.sceneName);
        Program.Run("wait 1");
        Assert.Equal("Tree", TestScene.Scene);
    }

    [Fact]
    public void Job6_CreditsSubmitOrAKeyLoadsLobby()
    {
        TestScene.Load("Credits");
        // Waiting five seconds alone does not leave Credits; input is needed.
        Program.Run("wait 5");
        Assert.Equal("Credits", TestScene.Scene);
        Program.Run("a");
        Assert.Equal("Lobby", TestScene.Scene);

        TestScene.Load("Credits");
        Program.Run("submit");
        Assert.Equal("Lobby", TestScene.Scene);
    }
}
