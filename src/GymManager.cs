/*
 * Runs the gym screen, where one character is viewed at a time and at most one trains to raise its
 * rank. TrainingRoutine adds frame time to a per-level seconds list, ranks the character up when
 * the level's duration is reached, and saves each second. A TrainingCharacter of -1 means nothing
 * trains. TrainingLastSeenTime is stamped on every training frame, so CalculateAwayTraining can
 * credit the elapsed time when Setup or NextAnimal resumes training. LoadTraining replaces the
 * list that Start builds, so it must come after Start and before the first Setup for loaded
 * progress to count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GymManager : MonoBehaviour
{
    [SerializeField] private GameObject btnStartTraining = null;
    [SerializeField] private GameObject btnStopTraining = null;

    [SerializeField] private Text nameText = null;
    [SerializeField] private Text levelText = null;
    [SerializeField] private Text timeText = null;
    [SerializeField] private Text costText = null;

    [SerializeField] private Text speedText = null;

    [SerializeField] private Image fillImage = null;

    [SerializeField] private Transform gymItem = null;

    [SerializeField] private GameObject prevAnimalBtn = null;
    [SerializeField] private GameObject nextAnimalBtn = null;

    [SerializeField] private GameObject maxLevelTextObj = null;

    [SerializeField] private RaceCardItem raceCardItem = null;

    private float timeRemaining;

    public DateTime TrainingLastSeenTime { get; private set; } // The last time the user set off training (to calculate)
    public int TrainingCharacter { get; private set; } // level of character currently training
    public bool IsTraining { get; private set; } // is currently training

    /// <summary>
    /// Indexed by character level; Start fills one zero per character, and LoadTraining swaps in
    /// the saved list.
    /// </summary>
    private List<float> secondsIntoLevel = null; // how far the player is into the levels (matches index of level)

    // Objects
    private Character activeCharacter;
    private Animal3D animal3d = null;

    private Vector2 barWidthMax;

	void Awake()
	{
        TrainingCharacter = -1;
    }

	void Start()
    {
        secondsIntoLevel = new List<float>();
        for (int i = 0; i < Core_Data.CharacterList.NumberOfCharacters(); i++)
        {
            secondsIntoLevel.Add(0);
        }
    }

    public void Setup()
	{
        // The character choice and model creation happen only on the first call; later calls just
        // refresh the team and the details.
        if (activeCharacter == null)
        {
            // Load current info
            if (TrainingCharacter < 0)
            {
                activeCharacter = Core_Data.CharacterList.CharacterOfLevel(0);
            }
            else
            {
                activeCharacter = Core_Data.CharacterList.CharacterOfLevel(TrainingCharacter);
            }

            CreateAnimal();
            // A saved training character is resumed: the time since TrainingLastSeenTime is
            // credited first, and the routine starts only below the rank cap of 100.
            if (TrainingCharacter >= 0)
            {
                CalculateAwayTraining();
                IsTraining = true;
                if(activeCharacter.Rank < 100)
				{
                    StartCoroutine(TrainingRoutine());
                }
            }

        }
        UpdateBestTeam();
        UpdateDetails();
    }

    private void CreateAnimal()
    {
        GameObject go = Instantiate(activeCharacter.TrackPrefab);

        go.transform.SetParent(gymItem);
        go.transform.localPosition = Vector3.zero;
        go.transform.localEulerAngles = Vector3.zero;
        go.transform.localScale = Vector3.one;

        animal3d = go.GetComponent<Animal3D>();
        animal3d.StopAnimation();
    }

    public void StartTraining()
    {
        // Only one character trains at a time, so starting another announces that the previous
        // one, still named by TrainingCharacter here, has stopped.
        if (IsTraining)
        {
            Core_Merge.InfoBarManager.ShowText(Core_Data.CharacterList.CharacterOfLevel(TrainingCharacter).Name + " TRAINING STOPPED");
        }

        TrainingCharacter = activeCharacter.Level;
        IsTraining = true;
        btnStartTraining.SetActive(false);
        btnStopTraining.SetActive(true);
        Core_Analytics.AnalyticsManager.StartedTraining(activeCharacter.Level, activeCharacter.Rank);

        StartCoroutine(TrainingRoutine());
    }

    public void StopTraining()
    {
        // Setting -1 and clearing IsTraining ends TrainingRoutine on its next frame; progress is
        // then saved.
        TrainingCharacter = -1;
        IsTraining = false;
        btnStartTraining.SetActive(true);
        btnStopTraining.SetActive(false);
        animal3d.StopAnimation();
        Core_Analytics.AnalyticsManager.StopTraining(activeCharacter.Level, activeCharacter.Rank);

        Core_Merge.SaveLoad.SaveCharacters();
    }

    public void NextAnimal(bool isNext)
    {
        // The old model is destroyed before switching; the level stays within 0 to
        // HighestLevelCreated because UpdateDetails hides the buttons at those ends.
        Destroy(animal3d.gameObject);
        if (isNext)
        {
            activeCharacter = Core_Data.CharacterList.CharacterOfLevel(activeCharacter.Level + 1);
        }
        else
        {
            activeCharacter = Core_Data.CharacterList.CharacterOfLevel(activeCharacter.Level - 1);
        }
        CreateAnimal();

        // TrainingLastSeenTime stopped updating when the routine exited on leaving this character,
        // so the time spent viewing others is credited now.
        if (activeCharacter.Level == TrainingCharacter)
        {
            IsTraining = true;
            CalculateAwayTraining();
            StartCoroutine(TrainingRoutine());
        }
        UpdateDetails();
    }

    private void UpdateDetails()
    {
        nameText.text = activeCharacter.Name;
        levelText.text = activeCharacter.Rank.ToString();

        // Example: a RaceSpeed of 0.3 shows as "15.00 mph".
        speedText.text = (activeCharacter.RaceSpeed * 50).ToString("0.00") + " mph";

        prevAnimalBtn.SetActive(activeCharacter.Level != 0);
        nextAnimalBtn.SetActive(activeCharacter.Level != Core_Merge.UnlockManager.HighestLevelCreated);

        // The buttons show whether the viewed character is the one training; at rank 100 both hide
        // and the max-level text shows.
        bool isTrainingThis = IsTraining && activeCharacter.Level == TrainingCharacter;
        if (activeCharacter.Rank < 100)
		{
            btnStartTraining.SetActive(!isTrainingThis);
            btnStopTraining.SetActive(isTrainingThis);
            maxLevelTextObj.SetActive(false);
        }
		else
		{
            maxLevelTextObj.SetActive(true);
            btnStartTraining.SetActive(false);
            btnStopTraining.SetActive(false);
		}

        UpdateTime();
    }

    /// <summary>
    /// Training time grows linearly with rank; for example, a 60 s base becomes 180 s at rank 3.
    /// </summary>
    private float SecondsToNextLevel(Character character)
    {
        return character.SecondsToTrainLvlOne * character.Rank;
    }

    /// <summary>
    /// Cost scales the same way using BigInteger; for example, a base of 500 at rank 4 gives 2000.
    /// </summary>
    private System.Numerics.BigInteger CostForLevel(Character character)
    {
        return System.Numerics.BigInteger.Multiply(character.CostToTrainLvlOne, character.Rank);
    }

    private string TimeText(float time)
    {
        // Shows the hours (0 to 23), minutes and seconds of the span without a days part, so 90061
        // s reads 01:01:01.
        return TimeSpan.FromSeconds(time).ToString(@"hh\:mm\:ss");
    }

    private IEnumerator TrainingRoutine()
    {
        animal3d.StartRunning();
        float timeToSecond = 0;
        // Training continues only while this character is both training and viewed, below rank
        // 100, and while the player has money above zero.
        while (IsTraining && activeCharacter.Level == TrainingCharacter && activeCharacter.Rank < 100 && Core_Merge.PlayerCurrency.Money > 0)
        {
            timeToSecond += Time.deltaTime;
            secondsIntoLevel[activeCharacter.Level] += Time.deltaTime;
            // Stamped every frame so that a reload, or a return to this character, can measure the
            // time spent away.
            TrainingLastSeenTime = System.DateTime.Now;

            if (timeToSecond >= 1)
            {
                // Subtracting 1 instead of resetting keeps the fraction, so saves stay at about
                // one per second.
                timeToSecond -= 1;
                Core_Merge.SaveLoad.SaveCharacters();
            }

            if (secondsIntoLevel[activeCharacter.Level] >= SecondsToNextLevel(activeCharacter))
            {
                // Level up
                RankUp();
            }

            UpdateTime();
            yield return null;
        }
    }

    private void RankUp()
	{
        // Any overshoot past the level's duration is dropped when the counter resets.
        secondsIntoLevel[activeCharacter.Level] = 0;
        activeCharacter.SetRank(activeCharacter.Rank + 1);
        Core_Track.TrackManager.ChangeRunnerSpeeds();
        UpdateBestTeam();
        UpdateDetails();
    }

    private void UpdateTime()
    {
        if (activeCharacter.Rank < 100)
        {
            timeRemaining = SecondsToNextLevel(activeCharacter) - secondsIntoLevel[activeCharacter.Level];
            timeText.text = TimeText(timeRemaining);
            // Example: 45 s into a 180 s level leaves 135 s and gives a fill of 0.25.
            fillImage.fillAmount = secondsIntoLevel[activeCharacter.Level] / SecondsToNextLevel(activeCharacter);
        }
		else
		{
            timeText.text = "---";
            fillImage.fillAmount = 1;
        }

    }

	#region Save/Load

	public List<int> SaveRanks()
    {
        return Core_Data.CharacterList.SaveRanks();
    }

    public List<float> SaveSecondsIntoLevels()
    {
        // Returns the live list, not a copy.
        return secondsIntoLevel;
    }

    public void LoadTraining(List<int> levels, List<float> secondsInto, int trainingCharacter, string startTrainingTime)
    {
        Core_Data.CharacterList.SetRanks(levels);
        secondsIntoLevel = secondsInto;
        TrainingCharacter = trainingCharacter;
        // DateTime.Parse uses the current culture and throws FormatException on text that isn't a
        // date.
        TrainingLastSeenTime = DateTime.Parse(startTrainingTime);
    }

    private void CalculateAwayTraining()
    {
        TimeSpan span = DateTime.Now - TrainingLastSeenTime;
        float totalSecondsAway = (float)span.TotalSeconds;

        // Away time is spent one level at a time. Example: 500 s away at rank 3 with a 60 s base
        // and 100 s done: 80 s finishes rank 3, 240 s finishes rank 4, and 180 s goes into rank 5.
        while (totalSecondsAway > 0.1f && activeCharacter.Rank < 100)
        {
            // Thresholds come from activeCharacter while the index is TrainingCharacter, so both
            // callers invoke this only when they are the same character.
            float timeToAdd = Mathf.Min(totalSecondsAway, SecondsToNextLevel(activeCharacter) - secondsIntoLevel[TrainingCharacter]);
            totalSecondsAway -= timeToAdd;
            secondsIntoLevel[TrainingCharacter] += timeToAdd;

            if (secondsIntoLevel[TrainingCharacter] >= SecondsToNextLevel(activeCharacter))
            {
                RankUp();
            }
        }
    }

	#endregion

	private void UpdateBestTeam()
    {
        // Sends the strongest team that the character list reports to the race card, so rank
        // changes show there.
        List<Character> bestTeam = Core_Data.CharacterList.BestPlayerTeam(false);
        for (int i = 0; i < 4; i++)
        {
            raceCardItem.Setup(bestTeam);
        }
    }
}
