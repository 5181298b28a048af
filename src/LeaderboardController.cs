/*
 * Drives a leaderboard screen with four level tables. Start sets the labels, creates the per-table
 * string arrays and starts HSController.GetHighScores for tables 0 to 3. That coroutine fills
 * rankHS, userHS and scoreHS and calls DisplayTopTen for the table equal to stateLvl. The level
 * and rank buttons change the selection and redraw through ChangeState. Any request error calls
 * connectionProblem, after which ChangeState shows only the error message.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class LeaderboardController : MonoBehaviour
{
    /// <summary>
    /// Table index 0 to 3, shown to the player as 1 to 4.
    /// </summary>
    public int stateLvl;
    /// <summary>
    /// -1 shows the top ten with the player's result; 1 shows the surrounding view and hides the
    /// player's result.
    /// </summary>
    public int stateRank;
    /// <summary>
    /// Slots used: 0 level title, 1 rank toggle, 2 next level, 3 header or error, 4 player's
    /// result, 5 to 7 rank, name and score columns, 8 return, 9 play.
    /// </summary>
    public Text[] texts;
    public string[] rankHS;
    public string[] userHS;
    public string[] scoreHS;
    public string[] rankSR;
    public string[] userSR;
    public string[] scoreSR;
    public string[] myResult;
    public Button playButton;
    public bool connectPb;

    // Use this for initialization
    void Start()
    {
        LanguageManager.Instance.ChangeLanguage(DataControl.control.languageCode);
        Cursor.visible = true;
        connectPb = false;
        stateRank = -1;
        setTextsRank(stateRank);
        setTextsLevels(stateLvl);

        // The arrays must exist before the coroutines below start, because those write into them
        // by table index.
        rankHS = new string[4];
        userHS = new string[4];
        scoreHS = new string[4];
        rankSR = new string[4];
        userSR = new string[4];
        scoreSR = new string[4];
        myResult = new string[4];

        texts[6].text = LanguageManager.Instance.GetTextValue("leaderboard_time");
        
        // last is true only for the current table, so only that reply is drawn when it arrives.
        bool last = false;
        for(int i = 0; i < 4; i++)
        {
            if(i == stateLvl)
            {
                last = true;
            }
            else
            {
                last = false;
            }
            StartCoroutine(GetComponent<HSController>().GetHighScores(i, last));
        }
    }

    public void connectionProblem()
    {
        // The flag stays set for the rest of the scene, so later redraws repeat the error.
        connectPb = true;
        texts[3].text = LanguageManager.Instance.GetTextValue("leaderboard_Pb");
        texts[5].text = string.Empty;
        texts[6].text = string.Empty;
        texts[7].text = string.Empty;
    }

    public void DisplayTopTen(int value)
    {
        texts[5].text = rankHS[value];
        texts[6].text = userHS[value];
        texts[7].text = scoreHS[value];
        texts[3].text =LanguageManager.Instance. GetTextValue("leaderboard_header");
    }

    public void DisplayMyRank(int value, bool display)
    {
        if(display)
        {
            texts[4].text = myResult[value];
        }
        else
        {
            texts[4].text = string.Empty;
        }
        
    }

    public void DisplaySurroundingRank(int value)
    {
        
    }

    public void ChangeStateRank()
    {
        // Multiplying by -1 toggles between -1 and 1.
        stateRank *= -1;
        setTextsRank(stateRank);
        ChangeState();
    }

    public void ChangeStateLevel()
    {
        // Cycles 0, 1, 2, 3 and wraps back to 0.
        stateLvl++;
        if(stateLvl > 3)
        {
            stateLvl = 0;
        }
        setTextsLevels(stateLvl);
        ChangeState();
    }

    public void ChangeState()
    {
        if(!connectPb)
        {
            if (stateRank == -1)
            {
                DisplayTopTen(stateLvl);
                DisplayMyRank(stateLvl, true);
            }
            if (stateRank == 1)
            {
                DisplaySurroundingRank(stateLvl);
                DisplayMyRank(stateLvl, false);
            }
        }
        else
        {
            connectionProblem();
        }
    }


    /// <summary>
    /// Highlights one of four labels in yellow and sets the other three to white; values outside 0
    /// to 3 change nothing.
    /// </summary>
    public void OnSelect(int value)
    {
        if(value == 0)
        {
            texts[1].color = Color.yellow;
            texts[2].color = Color.white;
            texts[8].color = Color.white;
            texts[9].color = Color.white;
        }else if(value == 1)
        {
            texts[2].color = Color.yellow;
            texts[1].color = Color.white;
            texts[8].color = Color.white;
            texts[9].color = Color.white;
        }else if(value == 2)
        {
            texts[8].color = Color.yellow;
            texts[1].color = Color.white;
            texts[2].color = Color.white;
            texts[9].color = Color.white;
        }
        else if(value == 3)
        {
            texts[1].color = Color.white;
            texts[2].color = Color.white;
            texts[8].color = Color.white;
            texts[9].color = Color.yellow;
        }

    }

    public void OnClick(int value)
    {
    }

    void setTextsRank(int value)
    {
        if(value == 1)
        {
            texts[1].text = LanguageManager.Instance.GetTextValue("leaderboard_topRank");
        }
        else if(value == -1)
        {
            texts[1].text = LanguageManager.Instance.GetTextValue("leaderboard_myRank");
        }
    }

    void setTextsLevels(int value)
    {
        texts[0].text = string.Format(LanguageManager.Instance.GetTextValue("leaderboard_level"), (value + 1).ToString());
        texts[2].text = LanguageManager.Instance.GetTextValue("leaderboard_nextLevel");
        texts[8].text = LanguageManager.Instance.GetTextValue("mainMenu_return");
        // Reads the stateLvl field rather than the parameter; every shown call passes stateLvl, so
        // both are the same.
        texts[9].text = string.Format(LanguageManager.Instance.GetTextValue("leaderboard_play"), (stateLvl+1).ToString());
    }
}
