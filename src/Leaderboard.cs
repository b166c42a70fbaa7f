/*
 * Shows a top-scores table from Google Play Services for either the players board or the arena
 * board. An Update method clears the rows and shows a loader. It then subscribes a handler to
 * GooglePlayManager.ActionScoreRequestReceived and requests as many top scores as there are Names
 * rows. The handler unsubscribes itself and hides the loader, then either fills the table or
 * reports the error and logs out. The time span and group are shared fields; the Set methods
 * change them and then re-request whichever board the title text says is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class Leaderboard : MonoBehaviour {

    /// <summary>
    /// Names, Scores, Position and Ranks are parallel arrays indexed by row. FillTable expects the
    /// other three to be at least as long as Names, and it reuses the last element of each for the
    /// current player when that player ranks below the shown rows.
    /// </summary>
    public Text[] Names;
    public Text[] Scores;
    public Text[] Position;
    public XPIcon[] Ranks;

    GPLeaderBoard Data;
    GPScore Entry;

    public Text LastNumber;
    public Text Titletext;

    public Color DefaultColor;

    /// <summary>
    /// Has no initializer, so it holds the enum's default value until SetFriends or SetAllUsers
    /// runs.
    /// </summary>
    GPCollectionType Group;
    GPBoardTimeSpan TimeSpan = GPBoardTimeSpan.ALL_TIME;
    public Button Today;
    public Button Week;
    public Button AllTime;

    public Button Friends;
    public Button Global;

    /// <summary>
    /// Colours go back to DefaultColor here because FillTable only ever sets the white highlight
    /// and never clears it.
    /// </summary>
    void ResetTable(){
        foreach (Text text in Names){
            text.text = string.Empty; text.color = DefaultColor;
        }
        foreach (Text text in Scores){
            text.text = string.Empty; text.color = DefaultColor;
        }
        foreach (Text text in Position){
            text.text = string.Empty; text.color = DefaultColor;
        }
        foreach (XPIcon xpicon in Ranks){
            xpicon.Value = 0;
        }
		// The loader stays up until one of the load handlers calls HideLoader.
		PlayServices.Instance.ShowLoader ("Loading...");
    }

    public void UpdatePlayersLeaderboard()
    {
        ResetTable();

        Titletext.text = "Top players";
        // The handler removes itself on the first response, so each request gets one call.
        GooglePlayManager.ActionScoreRequestReceived += OnPlayersLeaderBoardsLoaded;
        // Names.Length sets how many top entries are requested, one per row.
        SA_Singleton<GooglePlayManager>.instance.LoadTopScores(PlayServices.Instance.GetLeaderboardId(PlayServices.LeaderboardId.PlayersTop), TimeSpan, Group, Names.Length);
    }

    public void UpdateArenaLeaderboard(){
        ResetTable();

        Titletext.text = "Top Arena";
        GooglePlayManager.ActionScoreRequestReceived += OnArenaLeaderBoardsLoaded;
        SA_Singleton<GooglePlayManager>.instance.LoadTopScores(PlayServices.Instance.GetLeaderboardId(PlayServices.LeaderboardId.ArenaTop), TimeSpan, Group, Names.Length);
    }

    void ErrorLoading(string errormessage){
        if (Application.internetReachability == NetworkReachability.NotReachable)
		{
            AndroidMessage.Create ("Network problem", "Internet connection required to use Google Play Services");
		}
		else
		{
			AndroidMessage.Create ("Error loading leaderboard", errormessage + "\n\nYou will be disconneted");
		}
        // After the message, the player is logged out and the whole leaderboard object is
        // deactivated.
        PlayServices.Instance.Logout ();
        gameObject.SetActive(false);

    }

    void FillTable(PlayServices.LeaderboardId id){
        
        // Reads the board that GooglePlayManager cached when the load finished.
        Data = SA_Singleton<GooglePlayManager>.instance.GetLeaderBoard(PlayServices.Instance.GetLeaderboardId(id));
        Entry = Data.GetCurrentPlayerScore(TimeSpan, Group);

        // A rank of 0 stands for no score for the current player; ranks are 1-based, so 0 never
        // matches a row.
        int UserRank = 0;
        long UserScore = 0;
        if (Entry != null) {
            UserRank = Entry.rank;
            UserScore = Entry.score;
        }

        for (int i = 0; i < Names.Length; i++)
        {
            // GetScore takes a 1-based rank, so row i shows rank i+1. Rows with no entry keep the
            // blank text left by ResetTable.
            Entry = Data.GetScore(i + 1, TimeSpan, Group);
            if (Entry != null){
                if (i + 1 == UserRank){
                    Names[i].color = Color.white;
                    Scores[i].color = Color.white;
                    Position[i].color = Color.white;
                }
                Position[i].text = (i + 1).ToString() + ".";
                Names[i].text = SA_Singleton<GooglePlayManager>.instance.GetPlayerById(Entry.playerId).name;
                Scores[i].text = Entry.score.ToString();

                // Only the players board turns the score, read as XP, into a level icon; arena
                // rows keep the Value of 0 set in ResetTable.
                if (id == PlayServices.LeaderboardId.PlayersTop){
                    Ranks[i].Value = StatisticsManager.Instance.GetLevelByXP((int)Entry.score);
                }
            }
        }

        // Example: with 10 rows and the player ranked 37, the tenth row is overwritten with "37.",
        // the player's name and score, all in white.
        if (UserRank > Names.Length  && UserRank != 0 ){
            Names[Names.Length -1].color = Color.white;
            Scores[Scores.Length -1].color = Color.white;
            Position[Position.Length -1].color = Color.white;
            Names[Names.Length - 1].text = SA_Singleton<GooglePlayManager>.instance.player.name;
            Scores[Scores.Length - 1].text = UserScore.ToString();
            Position[Position.Length -1].text = (UserRank).ToString() + ".";

            if (id == PlayServices.LeaderboardId.PlayersTop){
                Ranks[Ranks.Length -1].Value = StatisticsManager.Instance.GetLevelByXP((int)UserScore);
            }
            
        }
        
    }

    void OnArenaLeaderBoardsLoaded(GooglePlayResult result)
    {
        GooglePlayManager.ActionScoreRequestReceived -= OnArenaLeaderBoardsLoaded;
		PlayServices.Instance.HideLoader ();
		if (result.isSuccess)
		{
			FillTable(PlayServices.LeaderboardId.ArenaTop);
		}
		else
		{
            ErrorLoading(result.message);
		}
    }

    void OnPlayersLeaderBoardsLoaded(GooglePlayResult result){
        GooglePlayManager.ActionScoreRequestReceived -= OnPlayersLeaderBoardsLoaded;
		PlayServices.Instance.HideLoader ();
		if (result.isSuccess)
		{
			FillTable(PlayServices.LeaderboardId.PlayersTop);
		}
		else
		{
            ErrorLoading(result.message);
		}
    }
    #region LeaderboardChange

    /// <summary>
    /// Each Set method disables its own button and enables its siblings, so the active choice can't
    /// be picked again.
    /// </summary>
    public void SetToday()
    {
        TimeSpan = GPBoardTimeSpan.TODAY;
        Today.interactable = false;
        Week.interactable = true;
        AllTime.interactable = true;
        UpdateCurrentLeaderboard();
    }

    public void SetWeek()
    {
        TimeSpan = GPBoardTimeSpan.WEEK;
        UpdateCurrentLeaderboard();
        Today.interactable = true;
        Week.interactable = false;
        AllTime.interactable = true;
    }

    public void SetAllTime()
    {
        TimeSpan = GPBoardTimeSpan.ALL_TIME;
        Today.interactable = true;
        Week.interactable = true;
        AllTime.interactable = false;
        UpdateCurrentLeaderboard();
    }

    public void SetFriends()
    {
        Group = GPCollectionType.FRIENDS;
        Friends.interactable = false;
        Global.interactable = true;
        UpdateCurrentLeaderboard();
    }

    public void SetAllUsers()
    {
        Group = GPCollectionType.GLOBAL;
        Friends.interactable = true;
        Global.interactable = false;
        UpdateCurrentLeaderboard();
    }
    #endregion

    void UpdateCurrentLeaderboard(){
        // The title text is the record of which board is shown; if it matches neither string,
        // nothing is requested.
        if (Titletext.text == "Top players"){
            UpdatePlayersLeaderboard();
        }
        if (Titletext.text == "Top Arena"){
            UpdateArenaLeaderboard();
        }
    }
	
}
