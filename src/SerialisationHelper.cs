using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

// The save, kept in PlayerPrefs. Lists are kept as delimited strings under one key each and read
// once into caches (ClearCaches forgets them, for after PlayerPrefs.DeleteAll).
public class SerialisationHelper
{
    public const string ObjectivesStatus = "ObjectivesStatus";
    public const string RanksUnlocked = "RanksUnlocked";
    public const string ActivePotions = "ActivePotions";

    private const string PlayerKey = "Player";
    private const string OwnedPerks = "OwnedPerks";
    private const string LastProTipIndex = "LastProTipIndex";
    private const string MusicVolume = "MusicVolume";
    private const string SoundVolume = "SoundVolume";
    private const string FullScreen = "FullScreen";
    private const string CreditsWatched = "CreditsWatched";
    private const string LifetimeStatsKey = "LifetimeStats";
    private const string AchievementProgress = "AchievementProgress";
    private const string VeryFirstRun = "VeryFirstRun";
    private const string SaidWhereAmI = "SaidWhereAmI";
    private const string WhiteDragonKilled = "WhiteDragonKilled";
    private const string RedDragonKilled = "RedDragonKilled";
    private const string BlackDragonKilled = "BlackDragonKilled";
    private const string ParadigmLevel = "ParadigmLevel";
    private const string TopScore = "TopScore";
    private const string TopTopScore = "TopTopScore";
    private const string BestBestTime = "BestBestTime";

    // The exported save, in the working folder, where the player can keep a copy.
    private const string ExportFile = "SaveExport.txt";

    private const char ListSeparator = '|';

    private static SerialisationHelper instance;

    private static List<string> ownedPerks;
    private static List<string> activePotions;
    private static List<int> completedObjectives;
    private static List<int> unlockedRanks;
    private static Dictionary<string, int> achievementProgress;

    public static SerialisationHelper Get()
    {
        if (instance == null)
        {
            instance = new SerialisationHelper();
        }
        return instance;
    }

    #region Lists

    private static List<string> ReadNames(string key)
    {
        return PlayerPrefs.GetString(key, string.Empty)
            .Split(new char[] { ListSeparator }, StringSplitOptions.RemoveEmptyEntries).ToList();
    }

    private static void WriteNames(string key, List<string> names)
    {
        PlayerPrefs.SetString(key, string.Join(ListSeparator.ToString(), names.ToArray()));
    }

    private static List<int> ReadNumbers(string key)
    {
        return ReadNames(key).Select(number => Convert.ToInt32(number)).ToList();
    }

    private static void WriteNumbers(string key, List<int> numbers)
    {
        WriteNames(key, numbers.Select(number => number.ToString()).ToList());
    }

    public static void ClearCaches()
    {
        ownedPerks = null;
        activePotions = null;
        completedObjectives = null;
        unlockedRanks = null;
        achievementProgress = null;
    }

    #endregion

    #region Player

    public static string GetPlayerString()
    {
        return PlayerPrefs.GetString(PlayerKey, string.Empty);
    }

    public static void SavePlayer(string playerString)
    {
        PlayerPrefs.SetString(PlayerKey, playerString);
        PlayerPrefs.Save();
    }

    #endregion

    #region Progress

    public static List<string> GetOwnedPerkNames()
    {
        if (ownedPerks == null)
        {
            ownedPerks = ReadNames(OwnedPerks);
        }
        return new List<string>(ownedPerks);
    }

    public static void SetPerkOwned(Perk perk)
    {
        GetOwnedPerkNames();
        if (!ownedPerks.Contains(perk.PerkName))
        {
            ownedPerks.Add(perk.PerkName);
            WriteNames(OwnedPerks, ownedPerks);
        }
    }

    public static void SetObjectiveComplete(Objective objective)
    {
        Get().GetCompletedObjectives();
        if (!completedObjectives.Contains(objective.ObjectiveIndex))
        {
            completedObjectives.Add(objective.ObjectiveIndex);
            WriteNumbers(ObjectivesStatus, completedObjectives);
        }
    }

    public List<int> GetCompletedObjectives()
    {
        if (completedObjectives == null)
        {
            completedObjectives = ReadNumbers(ObjectivesStatus);
        }
        return new List<int>(completedObjectives);
    }

    // rankIndex: the RankIndex of a rank the player may now run.
    public static void SetRankAvailable(int rankIndex)
    {
        Get().GetCompletedRanks();
        if (!unlockedRanks.Contains(rankIndex))
        {
            unlockedRanks.Add(rankIndex);
            WriteNumbers(RanksUnlocked, unlockedRanks);
        }
    }

    // The RankIndex of every rank made available so far.
    public List<int> GetCompletedRanks()
    {
        if (unlockedRanks == null)
        {
            unlockedRanks = ReadNumbers(RanksUnlocked);
        }
        return new List<int>(unlockedRanks);
    }

    public static int GetBuildingLevel(string key)
    {
        return PlayerPrefs.GetInt(key, 0);
    }

    public static void SetBuildingLevel(string key, int level)
    {
        PlayerPrefs.SetInt(key, level);
        PlayerPrefs.Save();
    }

    // The door out of the dungeon opens once the three dragons are dead (nothing else in the game opens it).
    public static bool GetDoorOpen()
    {
        return AllDragonsKilled();
    }

    public static void SetWhiteDragonKilled()
    {
        PlayerPrefs.SetInt(WhiteDragonKilled, 1);
    }

    public static void SetRedDragonKilled()
    {
        PlayerPrefs.SetInt(RedDragonKilled, 1);
    }

    public static void SetBlackDragonKilled()
    {
        PlayerPrefs.SetInt(BlackDragonKilled, 1);
    }

    public static bool AllDragonsKilled()
    {
        return PlayerPrefs.GetInt(WhiteDragonKilled, 0) == 1
            && PlayerPrefs.GetInt(RedDragonKilled, 0) == 1
            && PlayerPrefs.GetInt(BlackDragonKilled, 0) == 1;
    }

    public int GetParadigmLevel()
    {
        return PlayerPrefs.GetInt(ParadigmLevel, 1);
    }

    public void SetParadigmLevel(int level)
    {
        PlayerPrefs.SetInt(ParadigmLevel, level);
    }

    public int GetTopScore()
    {
        return PlayerPrefs.GetInt(TopScore, 0);
    }

    public void SetTopScore(int score)
    {
        PlayerPrefs.SetInt(TopScore, score);
        PlayerPrefs.Save();
    }

    // The best top score over every playthrough (kept through New Game+).
    public int GetTopTopScore()
    {
        return PlayerPrefs.GetInt(TopTopScore, 0);
    }

    public void SetTopTopScore(int score)
    {
        PlayerPrefs.SetInt(TopTopScore, score);
    }

    public float GetBestBestTime()
    {
        return PlayerPrefs.GetFloat(BestBestTime, 0f);
    }

    public void SetBestBestTime(float time)
    {
        PlayerPrefs.SetFloat(BestBestTime, time);
    }

    #endregion

    #region Potions

    public static List<string> GetActivePotions()
    {
        if (activePotions == null)
        {
            activePotions = ReadNames(ActivePotions);
        }
        return new List<string>(activePotions);
    }

    public static bool IsPotionActive(string potionName)
    {
        GetActivePotions();
        return activePotions.Contains(potionName);
    }

    public static void SetPotionActive(string potionName, bool active)
    {
        GetActivePotions();
        if (active == activePotions.Contains(potionName))
        {
            return;
        }
        if (active)
        {
            activePotions.Add(potionName);
        }
        else
        {
            activePotions.Remove(potionName);
        }
        WriteNames(ActivePotions, activePotions);
    }

    #endregion

    #region Settings and one-offs

    public static int GetLastProTipIndex()
    {
        return PlayerPrefs.GetInt(LastProTipIndex, -1);
    }

    public static void SetLastProTipIndex(int index)
    {
        PlayerPrefs.SetInt(LastProTipIndex, index);
    }

    // Volumes run 0..100.
    public static int GetMusicVolume()
    {
        return PlayerPrefs.GetInt(MusicVolume, 100);
    }

    public static void SetMusicVolume(int volume)
    {
        PlayerPrefs.SetInt(MusicVolume, volume);
        PlayerPrefs.Save();
    }

    public static int GetSoundVolume()
    {
        return PlayerPrefs.GetInt(SoundVolume, 100);
    }

    public static void SetSoundVolume(int volume)
    {
        PlayerPrefs.SetInt(SoundVolume, volume);
        PlayerPrefs.Save();
    }

    public static bool GetFullScreen()
    {
        return PlayerPrefs.GetInt(FullScreen, 0) == 1;
    }

    public static void SetFullScreen(int fullScreen)
    {
        PlayerPrefs.SetInt(FullScreen, fullScreen);
    }

    public static bool GetCreditsWatched()
    {
        return PlayerPrefs.GetInt(CreditsWatched, 0) == 1;
    }

    public static void SetCreditsWatched(int watched)
    {
        PlayerPrefs.SetInt(CreditsWatched, watched);
        PlayerPrefs.Save();
    }

    public static string GetLifetimeStats()
    {
        return PlayerPrefs.GetString(LifetimeStatsKey, string.Empty);
    }

    public static void SetLifetimeStats(string stats)
    {
        PlayerPrefs.SetString(LifetimeStatsKey, stats);
        PlayerPrefs.Save();
    }

    // The first time the game ever shows its title (true once, until the save is wiped).
    public static bool IsVeryFirstRun()
    {
        if (PlayerPrefs.HasKey(VeryFirstRun))
        {
            return false;
        }
        PlayerPrefs.SetInt(VeryFirstRun, 1);
        return true;
    }

    public static bool HasSaidWhereAmI()
    {
        return PlayerPrefs.GetInt(SaidWhereAmI, 0) == 1;
    }

    public static void SetHasSaidWhereAmI()
    {
        PlayerPrefs.SetInt(SaidWhereAmI, 1);
    }

    #endregion

    #region Achievements

    // Kept as "name=percent;name=percent".
    public static Dictionary<string, int> GetAcheivementProgresses()
    {
        if (achievementProgress == null)
        {
            achievementProgress = new Dictionary<string, int>();
            string stored = PlayerPrefs.GetString(AchievementProgress, string.Empty);
            foreach (string pair in stored.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int split = pair.LastIndexOf('=');
                achievementProgress[pair.Substring(0, split)] = Convert.ToInt32(pair.Substring(split + 1));
            }
        }
        return new Dictionary<string, int>(achievementProgress);
    }

    public static int GetAcheivementProgress(string achievementName)
    {
        Dictionary<string, int> progresses = GetAcheivementProgresses();
        return progresses.ContainsKey(achievementName) ? progresses[achievementName] : 0;
    }

    public static void SetAchievementProgress(string achievementName, int progress)
    {
        GetAcheivementProgresses();
        achievementProgress[achievementName] = progress;
        PlayerPrefs.SetString(AchievementProgress,
            string.Join(";", achievementProgress.Select(pair => pair.Key + "=" + pair.Value).ToArray()));
        PlayerPrefs.Save();
    }

    #endregion

    #region Export

    // Writes the whole save as "key=value" lines to a text file in the working folder.
    public static void ExportData()
    {
        string[] textKeys = { PlayerKey, OwnedPerks, ObjectivesStatus, RanksUnlocked, ActivePotions, LifetimeStatsKey, AchievementProgress };
        string[] numberKeys = { TopScore, TopTopScore, CreditsWatched, WhiteDragonKilled, RedDragonKilled, BlackDragonKilled };

        StringBuilder export = new StringBuilder();
        foreach (string key in textKeys)
        {
            export.Append(key).Append('=').Append(PlayerPrefs.GetString(key, string.Empty)).Append('\n');
        }
        foreach (string key in numberKeys.Concat(OverworldActioner.Buildings))
        {
            export.Append(key).Append('=').Append(PlayerPrefs.GetInt(key, 0)).Append('\n');
        }
        export.Append(ParadigmLevel).Append('=').Append(Get().GetParadigmLevel()).Append('\n');
        export.Append(BestBestTime).Append('=').Append(Get().GetBestBestTime().ToString(CultureInfo.InvariantCulture)).Append('\n');

        try
        {
            File.WriteAllText(ExportFile, export.ToString());
        }
        catch (Exception e)
        {
            Debug.LogWarning("Could not export the save: " + e.Message);
        }
    }

    // What the last export holds ("" before the first).
    public static string ReadPasteboard()
    {
        return File.Exists(ExportFile) ? File.ReadAllText(ExportFile) : string.Empty;
    }

    #endregion
}
