/*
 * Drives the host with mistyped input through Play and checks that each error message is printed
 * while the game neither ends nor loses its scene. It also checks that Host.Play refuses a game
 * name it does not know.
 */
using System.IO;
using Xunit;

public class HostTests {
    /// <summary>A mistyped command, object, key or number is reported, and the game goes on.</summary>
    [Fact]
    public void MistypedCommandsAreReportedAndPlayGoesOn() {
        using (Play p = new Play("TimbermanGame")) {
            p.Do("jump", "click Nothing", "key Nokey", "wait soon", "click");
            Assert.Contains("unknown command: jump", p.Out);
            Assert.Contains("no active object Nothing", p.Out);
            Assert.Contains("unknown key: Nokey", p.Out);
            Assert.Contains("not a number: soon", p.Out);
            Assert.False(p.Lost);
            Assert.NotEmpty(p.Show("Tree/Trunks"));
        }
    }

    [Fact]
    public void AnUnknownGameIsRefused() {
        Assert.False(Host.Play("NoSuchGame", 1, new StringReader("")));
        // Host.Games lists the known names, so TimbermanGame, used in the test above, must be
        // among them.
        Assert.Contains("TimbermanGame", Host.Games());
    }
}
