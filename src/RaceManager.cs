using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RaceManager : MonoBehaviour
{
    [SerializeField]
    private GameObject raceItemPrefab;
    [SerializeField]
    private GameObject raceItemsRoot;
    [SerializeField]
    private Vector3 startPos = new Vector3(0f, -46.5f, -90.5f);
    [SerializeField]
    private Vector3 startRot = new Vector3(0f, 180f, 0f);
    [SerializeField]
    private Vector3 startScale = new Vector3(.85f, .85f, .85f);
    /// <summary>
    /// This is negative because runners move toward -z. Legs are spaced three gaps apart and
    /// hurdles one gap apart.
    /// </summary>
    [SerializeField]
    private float targetGap = -15f;
    [SerializeField]
    private float jumpZoneDistancePerfect = 0.5f;
    [SerializeField]
    private float jumpZoneDistanceBad = 1f;
    [SerializeField]
    private float jumpZoneDistanceEarly;
    [SerializeField]
    private float distanceToTagNext = 1.5f;
    [SerializeField]
    private float speedModifier = 40f;
    [SerializeField]
    private float distanceToTravelInAir = 20f;
    [SerializeField]
    private float jumpSpeedModifier = 0.8f;
    [SerializeField]
    private float superJumpSpeedModifier = 1.15f;
    [SerializeField]
    private List<float> yPositions;

    public float TargetGap { get { return targetGap; } }
    public float JumpZoneDistancePerfect { get { return jumpZoneDistancePerfect; } }
    public float JumpZoneDistanceBad { get { return jumpZoneDistanceBad; } }
    public float JumpZoneDistanceEarly { get { return jumpZoneDistanceEarly; } }
    public float DistanceToTagNext { get { return distanceToTagNext; } }
    public float SpeedModifier { get { return speedModifier; } }
    public float DistanceToTravelInAir { get { return distanceToTravelInAir; } }
    public float JumpSpeedModifier { get { return jumpSpeedModifier; } }
    public float SuperJumpSpeedModifier { get { return superJumpSpeedModifier; } }

    public List<RaceTeam> RaceTeams { get; private set; }

    [SerializeField]
    // button that appears before countdown
    private GameObject startRaceButton;
    [SerializeField]
    private Text countdownText;
    // tap to jump text object
    [SerializeField]
    private GameObject tapToJumpTextObj;
    //arrow obj
    [SerializeField]
    private GameObject arrowObj;
    // finish line fanfare
    [SerializeField]
    private GameObject raceEndFX;
    [SerializeField]
    private List<HurdleGroup> hurdleGroups;

    // announcer text/obj
    public GameObject announcerTextObj;
    public Text announcerText;

    // text under characters at the end to show place
    [SerializeField]
    private List<TextMesh> laneResults;
    // text that appears on screen to show trophy count at the beginning
    [SerializeField]
    private Text trophyCountAtBeginning;
    // object that has a lot of info about ending for results page.
    [SerializeField]
    private GameObject resultObj;
    // result position
    [SerializeField]
    private Text positionResultText;
    // trophy change for results page
    [SerializeField]
    private GameObject trophyChangeObject;
    // sets result *trophy change* through trop obj node
    [SerializeField]
    private Text trophyChangeText;
    // trophy count at end (final trophy count)
    [SerializeField]
    private Text trophyCountAtEnd;
    // buttons on bottom for results page
    [SerializeField]
    private GameObject endButtonsGroup;
    // INCREMENT / particles
    [SerializeField]
    private GameObject trophyIncrementObj;
    // delay before results screen
    [SerializeField]
    private float delayBeforeResultsScreen;
    // object that appears after begining of race routine
    [SerializeField]
    private GameObject lookingForPlayersScreen;

    private int finished;
    private string playerResultString;
    private int playerTrophyChangeAmount;
    private int startTrophies;

    /// <summary>
    /// Entry point for a race. It clears leftover effects and then shows the matchmaking wait.
    /// </summary>
    public void Setup()
    {
        trophyIncrementObj.SetActive(false);
        raceEndFX.SetActive(false);

        StartCoroutine(LookingForPlayersRoutine());
    }

    // object with circle and "looking for players" waits here, is shown when finding race
    private IEnumerator LookingForPlayersRoutine()
    {
        Core_Race.RaceCardManager.Hide();
        countdownText.gameObject.SetActive(false);
        tapToJumpTextObj.SetActive(false);
        arrowObj.SetActive(false);
        resultObj.SetActive(false);
        endButtonsGroup.SetActive(false);

        lookingForPlayersScreen.SetActive(true);
        // waits between 1.5-3 seconds
        yield return new WaitForSeconds(Random.Range(1.5f, 3f));
        // shuts off obj
        lookingForPlayersScreen.SetActive(false);
        // actually creates race
        CreateRace();
    }

    // actually creating the race
    private void CreateRace()
    {
        finished = 0;
        trophyCountAtBeginning.text = Core_Race.TrophyManager.Trophies.ToString();
        trophyCountAtEnd.text = Core_Race.TrophyManager.Trophies.ToString();

        foreach (var hGroup in hurdleGroups)
        {
            hGroup.ResetAll();
        }

        foreach(var res in laneResults)
        {
            res.gameObject.SetActive(false);
        }

        RaceTeams = new List<RaceTeam>();
        // adding 3 more racers to your race
        var raceOpponents = Core_Race.OpposingTeams.RaceOpponents();

        // Lane 0 is always the player. The other lanes take opponents 0 to 2.
        for (int i = 0; i < 4; i++)
        {
            var team = new RaceTeam();
            team.Racers = new List<Character>();
            //One of the four are the player
            //Adds race opponents
            if (i == 0)
            {
                team.isPlayerTeam = true;
                team.Racers = Core_Data.CharacterList.BestPlayerTeam(true);
            }
            else
            {
                team.isPlayerTeam = false;
                team.Racers = raceOpponents[i - 1].runners;
            }
            RaceTeams.Add(team);
        }

        Core_Race.RaceCardManager.Show(RaceTeams);

        for (int i = 0; i < 4; i++)
        {
            RaceTeams[i].RaceItems = new List<RaceItem>();
            for (int j = 0; j < 4; j++)
            {
                var raceItem = Instantiate(raceItemPrefab).GetComponent<RaceItem>();
                raceItem.transform.SetParent(raceItemsRoot.transform);
                // Lanes sit 2 units apart on x. Each leg's runner waits 3 * TargetGap further down
                // the track.
                raceItem.transform.localPosition = new Vector3(2 * i, 0, TargetGap * 3 * j);
                raceItem.transform.localEulerAngles = startRot;
                raceItem.transform.localScale = startScale;
                // Leg j uses hurdle groups 2j and 2j+1, so eight groups are needed for four legs.
                raceItem.Setup(RaceTeams[i].Racers[j], RaceTeams[i], hurdleGroups[j * 2].HurdleForTeam(i), hurdleGroups[j*2+1].HurdleForTeam(i), i == 0);
                RaceTeams[i].RaceItems.Add(raceItem);
            }
        }

        Core_Race.RaceCamera.StartPos(RaceTeams[0].RaceItems[0].transform);
        startRaceButton.SetActive(true);
    }

    /// <summary>
    /// Stops the race first so that coroutines reading IsRaceGoing exit before the runners are
    /// destroyed.
    /// </summary>
    public void Clear()
    {
        Core_Race.RaceFlow.StopRace();

        if (RaceTeams != null)
        {
            foreach (var team in RaceTeams)
            {
                if (team.RaceItems != null)
                {
                    for (int i = team.RaceItems.Count - 1; i >= 0; i--)
                    {
                        Destroy(team.RaceItems[i].gameObject);
                    }
                }
            }

            RaceTeams.Clear();
        }
    }

    // starts race when you press start race
    public void StartRace()
    {
        Core_Race.RaceCardManager.Hide();
        startRaceButton.SetActive(false);
        StartCoroutine(StartRaceRoutine());
    }

    // slight delay giving announcer time to annunce
    private IEnumerator StartRaceRoutine()
    {
        arrowObj.SetActive(true);
        tapToJumpTextObj.SetActive(true);
        ShowText("3", .75f);
        yield return new WaitForSeconds(1f);
        ShowText("2", .75f);
        yield return new WaitForSeconds(1f);
        ShowText("1", .75f);
        yield return new WaitForSeconds(1f);
        tapToJumpTextObj.SetActive(false);
        ShowText("GO!", 1f);
        arrowObj.SetActive(false);
        // The race starts before camera following because RaceFollowRoutine runs only while
        // IsRaceGoing is true.
        Core_Race.RaceFlow.StartRace();
        Core_Race.RaceCamera.RaceFollow();
    }

    // shows text for countdown
    public void ShowText(string txt, float time)
    {
        StartCoroutine(AnnouncementRoutine(txt, time));
    }

    private IEnumerator AnnouncementRoutine(string txt, float time)
    {
        countdownText.gameObject.SetActive(true);
        countdownText.text = txt;

        yield return new WaitForSeconds(time);
        countdownText.gameObject.SetActive(false);
    }

    //announcer text appears when you jump perfectly
    public void ShowAnnouncerText(string txt)
    {
        announcerTextObj.SetActive(true);
        announcerText.text = txt;
    }

    // triggered at finish line
    public void TeamFinished(int lane)
    {
        // finished is the place order. A team's place is set by the order in which teams call this
        // method.
        finished++;
        string result = string.Empty;
        // NOTE THAT TROPHY CHANGE COMES AT THE END FROM BLOW
        int trophyChange = 0;

        // changes text for incrementing/decrementin and the change in the total
        switch(finished)
        {
            case 1:
                result = "1ST";
                trophyChange = 3;
                break;
            case 2:
                result = "2ND";
                trophyChange = 1;
                break;
            case 3:
                result = "3RD";
                trophyChange = -1;
                break;
            case 4:
                result = "4TH";
                trophyChange = -3;
                break;
        }

        // shows result on textmesh
        laneResults[lane].text = result;
        laneResults[lane].gameObject.SetActive(true);

        if (lane == 0)
        {
            // change for results screen
            raceEndFX.SetActive(true);
            // set result and change in trophies
            playerResultString = result;

            // Reads the trophy count before the change so the results screen can count up from it.
            startTrophies = Core_Race.TrophyManager.Trophies;
            playerTrophyChangeAmount = trophyChange;
            Core_Race.TrophyManager.ChangeTrophies(playerTrophyChangeAmount);
            // The results count to the new total, which ChangeTrophies keeps at zero or more.
            playerTrophyChangeAmount = Core_Race.TrophyManager.Trophies - startTrophies;
            Core_Analytics.AnalyticsManager.RaceFinish();
        }

        if (finished == 4)
        {
            StartCoroutine(DoEndRoutine());
        }   
    }

    // ROUTINE FOR END OF EVERYTHING. NOT RACE!!!
    private IEnumerator DoEndRoutine()
    {
        // delay until shows when race finished in win OUR place out of 4
        yield return new WaitForSeconds(delayBeforeResultsScreen);
        // actually sets result 1 - 4
        positionResultText.text = playerResultString;
        // turns off trophy change
        trophyChangeObject.SetActive(false);
        // turns on the result!
        resultObj.SetActive(true);
        yield return new WaitForSeconds(1f);

        // animation where text changes format as you increase/decrease
        if (playerTrophyChangeAmount > 0){ trophyChangeText.text = "+" + playerTrophyChangeAmount.ToString(); }
        else { trophyChangeText.text = playerTrophyChangeAmount.ToString(); }

        trophyChangeObject.SetActive(true);
        yield return new WaitForSeconds(1f);
        // if you won, show trophy INCREMENT. don't if you lost
        if (playerTrophyChangeAmount > 0)
        {
            trophyIncrementObj.SetActive(true);
        }

        var currentIncrease = 0;
        // Counts the shown total one trophy per 0.25 s toward the new value, e.g. +3 shows
        // start+1, +2 and +3.
        while (playerTrophyChangeAmount != 0)
        {
            if (playerTrophyChangeAmount > 0)
            {
                currentIncrease++;
                playerTrophyChangeAmount--;
                trophyCountAtEnd.text = (startTrophies + (currentIncrease)).ToString();
            }
            else
            {
                currentIncrease--;
                playerTrophyChangeAmount++;
                trophyCountAtEnd.text = (startTrophies + (currentIncrease)).ToString();
            }

            yield return new WaitForSeconds(.25f);
        }

        yield return new WaitForSeconds(.5f);
        endButtonsGroup.SetActive(true);
    }
}

[System.Serializable]
public class RaceTeam
{
    public List<Character> Racers;
    public List<RaceItem> RaceItems;
    public int activeIndex;
    public bool isPlayerTeam;
    public RaceTrack raceTrack;
}
