/*
 * Keeps a top-N leaderboard in PlayerPrefs under keys built from the leaderboard name. TotalPlayer
 * plus the name holds the entry count, and PlayerName and PlayerScore plus the name and k hold
 * entry k, counting from 1. saveHighScore merges a new score with the stored entries through a
 * SubmitScore list, sorts them high to low and writes back at most MaxRecrods. displayHighScore
 * rebuilds the same sorted list into two newline-joined columns, and curHighScore reads entry 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public struct PlayerData
{
    public int Score;
    public string Name;

    /// <summary>
    /// Orders by ascending Score; callers then reverse the sorted list to put the highest first.
    /// </summary>
    public class PlayerComparerByScore : IComparer<PlayerData>
    {
        public int Compare(PlayerData x, PlayerData y)
        {
            return x.Score - y.Score;
        }
    }
}


/// <summary>
/// Collects entries in the order added. GetEventsList returns this same list, which
/// HighScoreManager then sorts in place.
/// </summary>
public class SubmitScore
{
    PlayerData playerData;

    List<PlayerData> submitScore = new List<PlayerData>();

    public void SetData(string PlayerName, int PlayerScore)
    {
        playerData = new PlayerData();
        playerData.Name = PlayerName;
        playerData.Score = PlayerScore;
        submitScore.Add(playerData);

    }

    public List<PlayerData> GetEventsList()
    {
        return submitScore;

    }
}

public class HighScoreManager : MonoBehaviour
{
    public static List<PlayerData> playerData = new List<PlayerData>();

    /// <summary>
    /// Cap on stored entries; setMaxNoOfRecords changes it for later saves.
    /// </summary>
    public static int MaxRecrods = 5;

    public static int cnt = 0;
    public static string stringToShow1, stringToShow2;
    public static int i;
    public static List<int> myInts;
    public static List<string> myStrs;

    public static SubmitScore score;

    public static void setMaxNoOfRecords(int maxNoOfRecods)
    {
        MaxRecrods = maxNoOfRecods;

    }

    public static void resetHighScore(string leaderboardName)
    {
        // Returns with nothing to do when the name is empty or no count key exists.
        if (!PlayerPrefs.HasKey("TotalPlayer" + leaderboardName) || leaderboardName == string.Empty)
            return;
        int TotalPlayers = PlayerPrefs.GetInt("TotalPlayer" + leaderboardName);
        if (TotalPlayers != 0)
        {
            for (i = 0; i < TotalPlayers; i++)
            {
                PlayerPrefs.DeleteKey("PlayerName" + leaderboardName + ((i + 1).ToString()));
                PlayerPrefs.DeleteKey("PlayerScore" + leaderboardName + ((i + 1).ToString()));
            }
            PlayerPrefs.DeleteKey("TotalPlayer" + leaderboardName);
        }

        playerData.Clear();
    }

    public static void saveHighScore(int scoreToSubmit, string leaderboardName)
    {
        saveHighScore(scoreToSubmit, string.Empty, leaderboardName);
    }
    public static void saveHighScore(int scoreToSubmit, string playerNameToSubmit, string leaderboardName)
    {
        if (leaderboardName == string.Empty)
            return;
        if (!PlayerPrefs.HasKey("TotalPlayer" + leaderboardName)) { }

        myInts = new List<int>();
        myStrs = new List<string>();


        myInts.Clear();
        myStrs.Clear();

        // The new score goes in ahead of the stored ones. With 80 and 60 stored and a new 70, the
        // list is 70, 80, 60.
        myInts.Add(scoreToSubmit);
        myStrs.Add(playerNameToSubmit);

        score = new SubmitScore();

        int TotalPlayers = PlayerPrefs.GetInt("TotalPlayer" + leaderboardName);

        if (TotalPlayers != 0)
        {

            for (i = 0; i < TotalPlayers; i++)
            {
                myStrs.Add(PlayerPrefs.GetString("PlayerName" + leaderboardName + ((i + 1).ToString())));
                myInts.Add(PlayerPrefs.GetInt("PlayerScore" + leaderboardName + ((i + 1).ToString())));

            }
        }

        //Spin through the two lists, load them into the object, and add it to the  submitScore's List
        for (i = 0; i < myInts.Count; i++)
            score.SetData(myStrs[i], myInts[i]);

        stringToShow1 = string.Empty;
        stringToShow2 = string.Empty;

        //Gets the EventsList back from the class, and uses List.Sort to sort the List
        playerData = score.GetEventsList();
        PlayerData.PlayerComparerByScore compare = new PlayerData.PlayerComparerByScore();

        // Sorting ascending and then reversing gives 80, 70, 60. List.Sort is not stable, so equal
        // scores may land in either order.
        playerData.Sort(compare);

        playerData.Reverse();

        // Writes back min(count, MaxRecrods) entries. With MaxRecrods at 5 and six entries, the
        // lowest is dropped and the stored count stays 5.
        if (playerData.Count < MaxRecrods)
        {
            cnt = playerData.Count;
        }
        else
        {
            cnt = MaxRecrods;
        }

        for (i = 0; i < cnt; i++)
        {
            stringToShow1 += (i + 1) + ".  " + playerData[i].Name + "\n";
            stringToShow2 += playerData[i].Score + "\n";

            PlayerPrefs.SetString("PlayerName" + leaderboardName + ((i + 1).ToString()), playerData[i].Name);
            PlayerPrefs.SetInt("PlayerScore" + leaderboardName + ((i + 1).ToString()), playerData[i].Score);
            PlayerPrefs.SetInt("TotalPlayer" + leaderboardName, cnt);

            PlayerPrefs.Save();
        }
    }

    public static string[] displayHighScore(string leaderboardName)
    {
        // Both columns come back empty for an unnamed or never-saved leaderboard.
        string[] str = { string.Empty, string.Empty };
        if (leaderboardName == string.Empty)
            return str;

        if (!PlayerPrefs.HasKey("TotalPlayer" + leaderboardName))
            return str;

        myInts = new List<int>();
        myStrs = new List<string>();

        myInts.Clear();
        myStrs.Clear();

        stringToShow1 = string.Empty;
        stringToShow2 = string.Empty;

        int TotalPlayers = PlayerPrefs.GetInt("TotalPlayer" + leaderboardName);
        if (TotalPlayers != 0)
        {
            score = new SubmitScore();

            for (i = 0; i < TotalPlayers; i++)
            {
                myStrs.Add(PlayerPrefs.GetString("PlayerName" + leaderboardName + ((i + 1).ToString())));
                myInts.Add(PlayerPrefs.GetInt("PlayerScore" + leaderboardName + ((i + 1).ToString())));
                score.SetData(myStrs[i], myInts[i]);
            }
            playerData = score.GetEventsList();
            PlayerData.PlayerComparerByScore compare = new PlayerData.PlayerComparerByScore();

            playerData.Sort(compare);

            playerData.Reverse();

            // Lists every stored entry, because saveHighScore already capped how many there are.
            for (i = 0; i < myInts.Count; i++)
            {
                stringToShow1 += (i + 1) + ". " + playerData[i].Name + "\n";
                stringToShow2 += playerData[i].Score + "\n";
            }
        }
        str[0] = stringToShow1;
        str[1] = stringToShow2;
        return str;
    }

    public static string curHighScore(string leaderboardName)
    {
        string str = string.Empty;
        if (leaderboardName == string.Empty)
            return str;

        if (!PlayerPrefs.HasKey("TotalPlayer" + leaderboardName))
            return str;

        // Entry 1 holds the highest score, since saveHighScore stores entries sorted high to low.
        str = PlayerPrefs.GetInt("PlayerScore" + leaderboardName + "1", 0).ToString();
        return str;
    }
}
