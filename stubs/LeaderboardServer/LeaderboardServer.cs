// Stand-in for the game's leaderboard server: a small HTTP server on 127.0.0.1 that answers
// HSController's four pages from the scores it keeps in a file (a line a score: table, player id,
// name, score and time, separated by tabs). Each request must carry the hash HSController's
// Md5Sum makes of its parameters and the secret; one that does not match is refused (403).
// Rows come back as "rank<TAB>name<TAB>score" lines, the lowest score (the fastest time) first.
//   dotnet run --project stubs/LeaderboardServer -- PORT SCORES_FILE SECRET
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

public sealed class LeaderboardServer : IDisposable
{
    private readonly HttpListener listener = new HttpListener();
    private readonly string scoresFile;
    private readonly string secret;
    private readonly object fileLock = new object();

    public LeaderboardServer(int port, string scoresFile, string secret)
    {
        this.scoresFile = scoresFile;
        this.secret = secret;
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    public static int Main(string[] args)
    {
        if (args.Length != 3)
        {
            Console.Error.WriteLine("usage: LeaderboardServer PORT SCORES_FILE SECRET");
            return 2;
        }
        using (new LeaderboardServer(int.Parse(args[0]), args[1], args[2]))
        {
            Console.WriteLine("leaderboard on http://127.0.0.1:" + args[0] + "/php/ (Ctrl+C to stop)");
            Thread.Sleep(Timeout.Infinite);
        }
        return 0;
    }

    private void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = listener.GetContext(); }
            catch (Exception) { return; }
            int status = 200;
            string reply;
            try { reply = Answer(context.Request.Url.AbsolutePath, context.Request.QueryString); }
            catch (UnauthorizedAccessException) { status = 403; reply = "Bad hash"; }
            catch (Exception e) { status = 400; reply = e.Message; }
            byte[] body = Encoding.UTF8.GetBytes(reply);
            context.Response.StatusCode = status;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }

    private string Answer(string page, System.Collections.Specialized.NameValueCollection q)
    {
        string table = q["table"] ?? "", id = q["id_player"] ?? "";
        switch (page)
        {
            case "/php/addscore.php":
                Check(table + id + q["name"] + q["score"] + q["time"], q["hash"]);
                float.Parse(q["score"], CultureInfo.InvariantCulture);
                lock (fileLock) File.AppendAllText(scoresFile, string.Join("\t", table, id, q["name"], q["score"], q["time"]) + "\n");
                return "OK";
            case "/php/display.php":
                Check(table, q["hash"]);
                return Rows(Ranked(table).Take(10));
            case "/php/surroundingRank.php":
                Check(table + id, q["hash"]);
                List<Row> all = Ranked(table);
                int at = all.FindIndex(r => r.Id == id);
                return at < 0 ? "" : Rows(all.Skip(Math.Max(0, at - 2)).Take(5));
            case "/php/grabRank.php":
                Check(table + id, q["hash"]);
                return Rows(Ranked(table).Where(r => r.Id == id).Take(1));
            default:
                throw new InvalidOperationException("no page " + page);
        }
    }

    private void Check(string fields, string hash)
    {
        byte[] sum = MD5.HashData(Encoding.UTF8.GetBytes(fields + secret));
        if (hash != string.Concat(sum.Select(b => b.ToString("x2")))) throw new UnauthorizedAccessException();
    }

    private sealed class Row
    {
        public int Rank;
        public string Id, Name;
        public float Score;
    }

    /// <summary>Each player's best score in the table, ranked from the lowest.</summary>
    private List<Row> Ranked(string table)
    {
        string[] lines;
        lock (fileLock) lines = File.Exists(scoresFile) ? File.ReadAllLines(scoresFile) : new string[0];
        List<Row> rows = lines.Select(l => l.Split('\t')).Where(f => f.Length >= 4 && f[0] == table)
            .Select(f => new Row { Id = f[1], Name = f[2], Score = float.Parse(f[3], CultureInfo.InvariantCulture) })
            .GroupBy(r => r.Id).Select(g => g.OrderBy(r => r.Score).First())
            .OrderBy(r => r.Score).ToList();
        for (int i = 0; i < rows.Count; i++) rows[i].Rank = i + 1;
        return rows;
    }

    private static string Rows(IEnumerable<Row> rows)
    {
        return string.Join("\n", rows.Select(r => r.Rank + "\t" + r.Name + "\t" + r.Score.ToString(CultureInfo.InvariantCulture)));
    }

    public void Dispose() { listener.Stop(); listener.Close(); }
}
