/*
 * Runs the leaderboard against a local test server on a free port. The first test serves a
 * tab-separated scores file and checks the ranked lines shown, then checks the message shown once
 * the server is gone. The second sends a request with a bad hash straight over HTTP and expects it
 * refused. Board builds the HSController pointed at that server and the ten text fields that
 * LeaderboardController fills.
 */
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LeaderboardTests : Play
{
    const string Secret = "YOUR_SECRET_KEY";

    static int FreePort()
    {
        // Port 0 lets the system pick a free loopback port, and the listener is stopped at once so
        // the server can bind to that port.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    static void Board(int port)
    {
        GameObject board = new GameObject("Leaderboard");
        HSController hs = board.AddComponent<HSController>();
        string site = "http://127.0.0.1:" + port + "/php/";
        hs.addScoreURL = site + "addscore.php?";
        hs.highscoreURL = site + "display.php?";
        hs.surroundingRankURL = site + "surroundingRank.php?";
        hs.grabRankURL = site + "grabRank.php?";
        LeaderboardController controller = board.AddComponent<LeaderboardController>();
        controller.texts = new Text[10];
        for (int i = 0; i < 10; i++) controller.texts[i] = Text("Text" + i).GetComponent<Text>();
    }

    [Fact]
    public void TopScoresComeFromTheServerAndAnUnreachableServerIsShown()
    {
        int port = FreePort();
        Directory.CreateDirectory(dataPath);
        string scores = Path.Combine(dataPath, "scores.txt");
        // Each line holds table, id, name, score and time. Only the two scores_lvl0 rows are
        // expected on screen, lowest score first, so Bob at 9.75 ranks 1 and Alice at 12.5 ranks
        // 2.
        File.WriteAllText(scores, "scores_lvl0\tp1\tAlice\t12.5\t0:12\nscores_lvl0\tp2\tBob\t9.75\t0:09\nscores_lvl1\tp3\tCarol\t30\t0:30\n");
        using (new LeaderboardServer(port, scores, Secret))
        {
            StartThenLoad("leaderboard", () => Board(port));
            FramesUntil(() => TextOf("Text5") != "");
            Assert.Equal("1\n2", TextOf("Text5"));
            Assert.Equal("Bob\nAlice", TextOf("Text6"));
            Assert.Equal("9.75\n12.5", TextOf("Text7"));
        }

        // The server is disposed by this point, but the leaderboard builder that StartThenLoad
        // registered still targets the same port, so the reload shows the unreachable message and
        // no ranks.
        Host.LoadSceneNow("leaderboard");
        FramesUntil(() => TextOf("Text3") == "The leaderboard cannot be reached.");
        Assert.Equal("The leaderboard cannot be reached.", TextOf("Text3"));
        Assert.Equal("", TextOf("Text5"));
    }

    [Fact]
    public async System.Threading.Tasks.Task ARequestWithAWrongHashIsRefused()
    {
        int port = FreePort();
        using (new LeaderboardServer(port, Path.Combine(Path.GetTempPath(), "none.txt"), Secret))
        using (HttpClient client = new HttpClient())
        {
            HttpResponseMessage reply = await client.GetAsync("http://127.0.0.1:" + port + "/php/display.php?table=scores_lvl0&hash=0123");
            Assert.Equal(HttpStatusCode.Forbidden, reply.StatusCode);
        }
    }
}
