/*
 * Saves the game as separate JSON text files under persistentDataPath, one per subsystem, using
 * JsonUtility and the Serializable classes below. Each Save method reads current values from the
 * Core_ managers and rewrites its whole file, so the pieces can be saved independently as things
 * change. SaveGame writes them all. Whether the characters file exists decides if a game exists.
 * LoadGame reads the files in a fixed order and pushes values into the managers, then refreshes
 * the shop once everything is restored. TryToUpgradeVersion creates the subscription file when it
 * is missing, setting the subscription history from the slot data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class SaveLoad : MonoBehaviour
{
    /// <summary>
    /// File names are appended straight onto this path.
    /// </summary>
    string dataPath;

    public bool IsANewGame { get; private set; }

    private void Awake()
    {
        dataPath = Application.persistentDataPath;

        // Only the characters file decides this. The other files are not checked.
        if(File.Exists(dataPath + "Characters_v1.txt"))
        {
            IsANewGame = false;
        }
        else
        {
            IsANewGame = true;
        }
    }


    public bool CanLoad()
    {
        // The same file Awake checks: a game has been saved.
        return File.Exists(dataPath + "Characters_v1.txt");
    }

    public void SaveGame()
    {
        SaveCurrency();
        SaveCharacters();
        SaveSlotData();
        SaveTrackData();
        SavePowerUps();
        SaveUnlocks();
        SaveOfflineEarnings();
        SaveTutorial();
        
        // When the subscription is switched off in config, its file is neither written here nor
        // read in LoadGame.
        if (!Core_Merge.GameConfig.NoSubscription)
        {
            SaveSubscription();
        }
    }

    public void SaveCurrency()
    {
        // Money goes into the file as its decimal string, and PlayerCurrency.LoadData turns it
        // back with BigInteger.Parse.
        var data = new CurrencySaveData()
        {
            currency = Core_Merge.PlayerCurrency.CurrencyAsString(),
            gems = Core_Merge.PlayerCurrency.Gems,
            trophies = Core_Race.TrophyManager.Trophies
        };
        string json = JsonUtility.ToJson(data);

        // A StreamWriter opened on a path replaces any existing file, and the using block flushes
        // and closes it before the method returns.
        using (StreamWriter stream = new StreamWriter(dataPath + "Currency_v1.txt"))
        {
            stream.WriteLine(json);
        }
    }

    public void SaveCharacters()
    {
        var data = new Characters()
        {
            count = Core_Merge.ShopValues.CharactersBought,
            currentLevel = Core_Gym.GymManager.SaveRanks(),
            secondsIntoLevel = Core_Gym.GymManager.SaveSecondsIntoLevels(),
            trainingCharacter = Core_Gym.GymManager.TrainingCharacter,
            lastSeenTime = Core_Gym.GymManager.TrainingLastSeenTime.ToString()
        };

        string json = JsonUtility.ToJson(data);

        using (StreamWriter stream = new StreamWriter(dataPath + "Characters_v1.txt"))
        {
            stream.WriteLine(json);
        }
    }

    public void SaveSlotData()
    {
        var data = new SlotSaveData()
        {
            lvl = Core_Merge.SlotManager.CharactersInEachSlot(),
            isBox = Core_Merge.SlotManager.BoxesInEachSlot(),
            xp = Core_Merge.XPManager.XP
        };
        string json = JsonUtility.ToJson(data);

        using (StreamWriter stream = new StreamWriter(dataPath + "SlotData_v1.txt"))
        {
            stream.WriteLine(json);
        }
    }

    public void SaveTrackData()
    {
        var data = new TrackSaveData()
        {
            slot = Core_Track.TrackManager.SlotsOnTrack()
        };
        string json = JsonUtility.ToJson(data);
        
        using (StreamWriter stream = new StreamWriter(dataPath + "TrackData_v1.txt"))
        {
            stream.WriteLine(json);
        }
    }

    public void SavePowerUps()
    {
        var data = new PowerUpsSaveData()
        {
            speedTimeRemaining = Core_Merge.PowerUps.DoubleSpeedTimeRemaining,
            timeNextFreeRunnerOffer = Core_Merge.ShopVideos.TimeToNextFreeRunner.ToString(),
            incomeTimeRemaining = Core_Merge.PowerUps.MoreIncomeTimeRemaining
        };
        string json = JsonUtility.ToJson(data);

        using (StreamWriter stream = new StreamWriter(dataPath + "PowerUpData_v1.txt"))
        {
            stream.WriteLine(json);

        }
    }

    public void SaveUnlocks()
    {
        var data = new UnlockSaveData
        {
            highestLevelUnlocked = Core_Merge.UnlockManager.HighestLevelCreated,
            doubleSpeed = Core_Merge.UnlockManager.HasDoubleSpeed,
            shopBtn = Core_Merge.UnlockManager.HasShopBtn,
            slotCount = Core_Merge.UnlockManager.SlotsUnlocked,
            offlineEarnings = Core_Merge.UnlockManager.HasOfflineEarnings,
            snail = Core_Merge.UnlockManager.HasSnail,
            trackLevel = Core_Track.TrackUpgrades.UpgradeLevel,
            isMusicOn = Core_Audio.AudioManager.IsMusicOn,
            isSFXOn = Core_Audio.AudioManager.IsSFXOn,
            highestTrophyCount = Core_Merge.UnlockManager.HighestTrophyCount,
            trophySlotsUnlocked = Core_Merge.UnlockManager.TrophySlotsUnlocked,
            mapBtn = Core_Merge.UnlockManager.HasMapBtn
        };
        
        string json = JsonUtility.ToJson(data);

        using (StreamWriter stream = new StreamWriter(dataPath + "UnlockData_v1.txt"))
        {
            stream.WriteLine(json);

        }
    }

    public void SaveOfflineEarnings()
    {
        var data = new OfflineEarningsSaveData()
        {
            revPerSecond = Core_Merge.PlayerCurrency.RevPerSecondAsString(),
            timestamp = DateTime.Now.ToString()
        };

        string json = JsonUtility.ToJson(data);

        using (StreamWriter stream = new StreamWriter(dataPath + "OfflineEarnings_v1.txt"))
        {
            stream.WriteLine(json);

        }
    }

    public void SaveTutorial()
    {
        var data = new TutorialSaveDate
        {
            tutorialStage = Core_Merge.TutorialManager.Stage
        };

        string json = JsonUtility.ToJson(data);

        using (StreamWriter stream = new StreamWriter(dataPath + "Tutorial_v1.txt"))
        {
            stream.WriteLine(json);
        }
    }

    public void SaveSubscription()
    {
        var data = new SubscriptionSaveData
        {
            isActive = Core_IAP.Subscription.IsActive,
            hasEverHad = Core_IAP.Subscription.HasEverBeenBought,
            dailyGiftTime = Core_Merge.DailyGift.LastCollected.ToString()
        };
        // Logs the gift time and the finished JSON to the Unity console on every subscription
        // save.
        Debug.Log(data.dailyGiftTime);
        string json = JsonUtility.ToJson(data);

        using (StreamWriter stream = new StreamWriter(dataPath + "Subscription_v3.txt"))
        {
            stream.WriteLine(json);
        }
        Debug.Log(json);
    }


    public void LoadGame()
    {
        // Unlocks
        string jsonFromFile = File.ReadAllText(dataPath + "UnlockData_v1.txt");
        UnlockSaveData data = JsonUtility.FromJson<UnlockSaveData>(jsonFromFile);
        // Unlocks load first, and that also loads track upgrades and audio settings.
        Core_Merge.UnlockManager.LoadData(data.highestLevelUnlocked,
                               data.doubleSpeed,
                               data.shopBtn,
                               data.offlineEarnings,
                               data.snail,
                               data.highestTrophyCount,
                               data.trophySlotsUnlocked,
                               data.mapBtn);
        Core_Track.TrackUpgrades.Load(data.trackLevel);
        Core_Audio.AudioManager.LoadData(data.isMusicOn, data.isSFXOn);

        // Subscription (before the offline earnings, which add its bonus)
        if (!Core_Merge.GameConfig.NoSubscription)
        {
            jsonFromFile = File.ReadAllText(dataPath + "Subscription_v3.txt");
            SubscriptionSaveData subscriptionData = JsonUtility.FromJson<SubscriptionSaveData>(jsonFromFile);
            Core_IAP.Subscription.LoadData(subscriptionData.isActive, subscriptionData.hasEverHad);
            Core_Merge.DailyGift.LoadData(DateTime.Parse(subscriptionData.dailyGiftTime));
        }

        // This must come after the unlocks step, because the award checks HasOfflineEarnings. It
        // must also follow the subscription step for the bonus.
        LoadOfflineEarnings();

        // Characters
        jsonFromFile = File.ReadAllText(dataPath + "Characters_v1.txt");
        Characters charactersData = JsonUtility.FromJson<Characters>(jsonFromFile);
        Core_Merge.ShopValues.LoadCharactersBought(charactersData.count);
        Core_Gym.GymManager.LoadTraining(charactersData.currentLevel, charactersData.secondsIntoLevel, charactersData.trainingCharacter, charactersData.lastSeenTime);

        // Currency
        jsonFromFile = File.ReadAllText(dataPath + "Currency_v1.txt");
        CurrencySaveData currencyData = JsonUtility.FromJson<CurrencySaveData>(jsonFromFile);
        Core_Merge.PlayerCurrency.LoadData(currencyData.currency, currencyData.gems);
        Core_Race.TrophyManager.LoadData(currencyData.trophies);

        // Slot Data
        jsonFromFile = File.ReadAllText(dataPath + "SlotData_v1.txt");
        SlotSaveData slotData = JsonUtility.FromJson<SlotSaveData>(jsonFromFile);
        // XP is restored before the slots are rebuilt from the level and box lists.
        Core_Merge.XPManager.LoadXP(slotData.xp);
        Core_Merge.SlotManager.LoadSlotData(slotData.lvl, slotData.isBox);
            
        // Track
        jsonFromFile = File.ReadAllText(dataPath + "TrackData_v1.txt");
        TrackSaveData trackData = JsonUtility.FromJson<TrackSaveData>(jsonFromFile);
        Core_Merge.SlotManager.LoadTrackData(trackData.slot);

        // PowerUps
        jsonFromFile = File.ReadAllText(dataPath + "PowerUpData_v1.txt");
        PowerUpsSaveData powerUpsData = JsonUtility.FromJson<PowerUpsSaveData>(jsonFromFile);
        // A speed time of -1 in the file means no active boost. PowerUps clears it on its next
        // Update.
        Core_Merge.PowerUps.LoadPowerUps(powerUpsData.speedTimeRemaining, powerUpsData.incomeTimeRemaining);
        Core_Merge.ShopVideos.SetTimeToNextFreeRunner(powerUpsData.timeNextFreeRunnerOffer);

        // Tutorial
        jsonFromFile = File.ReadAllText(dataPath + "Tutorial_v1.txt");
        TutorialSaveDate tutorialData = JsonUtility.FromJson<TutorialSaveDate>(jsonFromFile);
        Core_Merge.TutorialManager.LoadData(tutorialData.tutorialStage);

        // Assure shops are working
        Core_Merge.ShopManager.UpdatePrices();
        // These run last, once currency, unlocks, slots and track data have all been loaded.
        Core_Merge.ShopManager.UpdateLockStates();
        Core_Merge.SlotManager.SetTrophyStates();
        Core_Merge.ShopManager.UpdateTrackUpgradeLockStates();
    }

    public void LoadOfflineEarnings()
    {
        // Public so the offline payout can also be triggered on its own, outside LoadGame.
        string jsonFromFile = File.ReadAllText(dataPath + "OfflineEarnings_v1.txt");
        OfflineEarningsSaveData earningsData = JsonUtility.FromJson<OfflineEarningsSaveData>(jsonFromFile);
        Core_Merge.OfflineEarningsManager.AwardOfflineEarnings(earningsData.revPerSecond, earningsData.timestamp);
    }

    /// <summary>
    /// Checks the 14th slot. If it is filled, marks that the
    /// user has had a subscription (to account for version upgrading).
    ///
    /// Creates a subscription_v3 file no matter what so the game no longer checks for such.
    /// </summary>
    public void TryToUpgradeVersion()
    {
        if(!File.Exists(dataPath + "Subscription_v3.txt"))
        {
            // Slot Data
            string jsonFromFile = File.ReadAllText(dataPath + "SlotData_v1.txt");
            SlotSaveData slotData = JsonUtility.FromJson<SlotSaveData>(jsonFromFile);

            // Index 13 is the 14th slot. It counts as filled when it holds a box or a level of 0
            // or more.
            if(slotData.isBox[13] || slotData.lvl[13] > -1)
            {
                Debug.Log("Subscription conversion: Player has filled slots");
                Core_IAP.Subscription.MarkHasEverHad();
                // Saving after MarkHasEverHad writes hasEverHad as true. The other branch writes
                // the file too, so this check runs only once.
                SaveSubscription();
            }
            else
            {
                Debug.Log("Subscription conversion: Player has NOT filled slots");
                SaveSubscription();
            }
        }
    }
}

/// <summary>
/// The field names below are the JSON keys in the save files, so renaming one stops older files
/// from filling it.
/// </summary>
[Serializable]
public class CurrencySaveData
{
    public string currency;
    public int gems;
    public int trophies;
}

/// <summary>
/// The shape of the characters file, whose existence marks an existing game. lastSeenTime is kept
/// as text and passed back unparsed to LoadTraining.
/// </summary>
[Serializable]
public class Characters
{
    public List<int> count;
    public List<int> currentLevel;
    public List<float> secondsIntoLevel;
    public int trainingCharacter;
    public string lastSeenTime;
}

[Serializable]
public class SlotSaveData
{
    public List<int> lvl;
    public List<bool> isBox;
    public int xp;
}

[Serializable]
public class TrackSaveData
{
    public List<int> slot;
}

[Serializable]
public class PowerUpsSaveData
{
    public float speedTimeRemaining;
    public string timeNextFreeRunnerOffer;
    public float incomeTimeRemaining;
}

[Serializable]
public class UnlockSaveData
{
    public bool doubleSpeed;
    public bool shopBtn;
    public int highestLevelUnlocked;
    public int slotCount;
    public bool offlineEarnings;
    public bool snail;
    public int trackLevel;
    public bool isMusicOn = true;
    public bool isSFXOn = true;
    public int highestTrophyCount;
    public int trophySlotsUnlocked;
    public bool mapBtn;
}

[Serializable]
public class OfflineEarningsSaveData
{
    public string revPerSecond;
    public string timestamp;
}

[Serializable]
public class TutorialSaveDate
{
    public int tutorialStage;
}

[Serializable]
public class SubscriptionSaveData
{
    public bool isActive;
    public bool hasEverHad;
    public string dailyGiftTime;
}

/// <summary>
/// Stores a DateTime as a long holding its UTC file time, with implicit conversions in both
/// directions. Each conversion logs to the console, and converting back yields a UTC-kind DateTime.
/// </summary>
[Serializable]
struct JsonDateTime
{
    public long value;

    public static implicit operator DateTime(JsonDateTime jdt)
    {
        Debug.Log("Converted to time");
        return DateTime.FromFileTimeUtc(jdt.value);
    }
    public static implicit operator JsonDateTime(DateTime dt)
    {
        Debug.Log("Converted to JDT");
        return new JsonDateTime { value = dt.ToFileTimeUtc() };
    }
}
