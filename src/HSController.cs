using UnityEngine;
using System.Collections;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Builds GET requests to the leaderboard scripts, each carrying an MD5 hash of its parameters
/// followed by secretKey.
/// </summary>
public class HSController : MonoBehaviour {


    public bool endEnvoi;
    public bool connectionPb;
    private string secretKey = "YOUR_SECRET_KEY"; //edit this to whatever you want

    //these are the urls of each of the page we'll be using
    //sends the new score to the server
    public string addScoreURL = "http://leaderboard.example/php/addscore.php?";
    //gets the top list of scores
    public string highscoreURL = "http://leaderboard.example/php/display.php?";
    //gets scores before and after the player
    public string surroundingRankURL = "http://leaderboard.example/php/surroundingRank.php?";
    //gets the player's rank
    public string grabRankURL = "http://leaderboard.example/php/grabRank.php?";

	// Use this for initialization
	void Start () {
        endEnvoi = false;
        connectionPb = false;
	}


    //posting the new score
    public IEnumerator PostScores(int table, string id_player, string name, float score, string time)
    {
        //This connects to a server side php script that will add the name and score to a MySQL DB.
        // Supply it with a string representing the players name and the players score.
        string hash = Md5Sum("scores_lvl" + table + id_player + name + score + time + secretKey);

        string post_url = addScoreURL + "table=" + "scores_lvl" + table +
            "&id_player=" + WWW.EscapeURL(id_player) +
            "&name=" + WWW.EscapeURL(name) + "&score=" + score +
            "&time=" + time + "&hash=" + hash;
        // Post the URL to the site and create a download object to get the result.
        WWW hs_post = new WWW(post_url); // NOTE: the fields are on the actual URL because this is a get request. if we used post, they'd be in an object instead of the URL
        yield return hs_post; // Wait until the download is done

        // endEnvoi is set on success and on failure; connectionPb marks the failure.
        if (hs_post.error != null)
        {
            print("There was an error posting the high score: " + hs_post.error);
            endEnvoi = true;
            connectionPb = true;
        }
        else
        {
            endEnvoi = true;
        }
    }

	/// <summary>
	/// table indexes the 4-slot arrays in LeaderboardController, so it must be 0 to 3.
	/// </summary>
	public IEnumerator GetHighScores(int table, bool last)
    {
        //This connects to a server side php script that will retrieve the information from the DB.

        //create the hash
        string hash = Md5Sum("scores_lvl" + table + secretKey);

        string get_url = highscoreURL +"table=" + "scores_lvl"+ table + "&hash=" + hash;

        // Post the URL to the site and create a download object to get the result.
        WWW hs_get = new WWW(get_url); // NOTE: the fields are on the actual URL because this is a GET request. if we used post, they'd be in an object instead of the URL.
        yield return hs_get; // Wait until the download is done

        if (hs_get.error != null)
        {
            print("There was an error getting the high score: " + hs_get.error);
            GetComponent<LeaderboardController>().connectionProblem();
        }
        else
        {
            // The reply holds a row a line, "rank<TAB>name<TAB>score"; each column fills its entry.
            LeaderboardController board = GetComponent<LeaderboardController>();
            // RemoveEmptyEntries drops the trailing newline. Each row needs at least three tab
            // fields or the index throws. "1\tx\t9.5\n2\ty\t10.1\n" gives rank "1\n2", name
            // "x\ny", score "9.5\n10.1".
            string[] rows = hs_get.text.Split(new[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
            board.rankHS[table] = string.Join("\n", System.Array.ConvertAll(rows, r => r.Split('\t')[0]));
            board.userHS[table] = string.Join("\n", System.Array.ConvertAll(rows, r => r.Split('\t')[1]));
            board.scoreHS[table] = string.Join("\n", System.Array.ConvertAll(rows, r => r.Split('\t')[2]));
            // Only the table for the selected level is drawn; the others stay cached for
            // ChangeState.
            if (last) board.DisplayTopTen(table);
        }

    }

    public IEnumerator GetSurroundingScores(int table, string id_Player)
    {
        //This connects to a server side php script that will retrieve the information from the DB.

        //create the hash
        string hash = Md5Sum("scores_lvl" + table + id_Player + secretKey);
        string get_url = surroundingRankURL + "table=" + "scores_lvl" + table +
            "&id_player=" + WWW.EscapeURL(id_Player) + "&hash=" + hash;

        // Post the URL to the site and create a download object to get the result.
        WWW hs_get = new WWW(get_url); // NOTE: the fields are on the actual URL because this is a GET request. if we used post, they'd be in an object instead of the URL.
        yield return hs_get; // Wait until the download is done

        if (hs_get.error != null)
        {
            print("There was an error getting the surroundings scores: " + hs_get.error);
            GetComponent<LeaderboardController>().connectionProblem();
        }

    }

    public IEnumerator GetMyScore(int table, string id_Player, bool first)
    {
        //This connects to a server side php script that will retrieve the information from the DB.

        //create the hash
        string hash = Md5Sum("scores_lvl" + table + id_Player + secretKey);
        string get_url = grabRankURL + "table=" + "scores_lvl" + table +
            "&id_player=" + WWW.EscapeURL(id_Player) + "&hash=" + hash;

        // Post the URL to the site and create a download object to get the result.
        WWW hs_get = new WWW(get_url); // NOTE: the fields are on the actual URL because this is a GET request. if we used post, they'd be in an object instead of the URL.
        yield return hs_get; // Wait until the download is done

        if (hs_get.error != null)
        {
            print("There was an error getting your score: " + hs_get.error);
            GetComponent<LeaderboardController>().connectionProblem();
        }
        else
        {
            // The reply text is stored unparsed and shown as is by DisplayMyRank.
            GetComponent<LeaderboardController>().myResult[table] = hs_get.text;
        }

    }

    //md5 for high score security
    public string Md5Sum(string strToEncrypt)
    {
        System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
        byte[] bytes = ue.GetBytes(strToEncrypt);

        // hash bytes
        System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);

        // Convert the hashed bytes to a string (base 16)
        string hashString = "";

        // Each byte becomes two lowercase hex digits, e.g. 10 gives "a", padded to "0a"; 16 bytes
        // make 32 characters, so the final PadLeft changes nothing.
        for (int i = 0; i < hashBytes.Length; i++)
        {
            hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }

        return hashString.PadLeft(32, '0');
    }
}
