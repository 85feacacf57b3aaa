// Stand-in for the Steam achievement bridge (Steamworks): answers as Steam would for a signed-in desktop user.
// Steam keeps the achievements on its server, across runs; this stand-in keeps them in the file named by the
// environment variable STEAM_ACHIEVEMENTS, else SteamAchievements.txt in the working folder: name, tab, progress.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class NewSocialiteSteam : SocialiteImpl
{
    private bool ready = false;
    private Dictionary<string, SoleAchievement> dict = new Dictionary<string, SoleAchievement>();

    // The achievements SocialiteGC lists, under the names the Steam build registered
    // (Steam's alias for "Who's OP now?" is "Who's OP Now?").
    private static readonly string[] AchievementNames =
    {
        "The Jose", "Advanced Runner", "Fus Do Rah", "Who's OP Now?", "Excalibur", "Shining Armor",
        "Shall Not Pass", "Vibranium", "Spot of DIY", "Home Improved", "Totally meant that",
        "Drinking Problem", "Big Hitter", "Freedom"
    };

    private static string FilePath
    {
        get
        {
            string path = Environment.GetEnvironmentVariable("STEAM_ACHIEVEMENTS");
            return string.IsNullOrEmpty(path) ? "SteamAchievements.txt" : path;
        }
    }

    private void Save()
    {
        File.WriteAllLines(FilePath, dict.Values.Select(a => a.AcheivementName + "\t" + a.PercentProgress));
    }

    public void Initialise()
    {
        dict = new Dictionary<string, SoleAchievement>();
        for (int i = 0; i < AchievementNames.Length; i++)
        {
            dict[AchievementNames[i]] = new SoleAchievement()
            {
                AchievementID = i + 1,
                AcheivementName = AchievementNames[i],
                AchievementDescription = string.Empty
            };
        }
        if (File.Exists(FilePath))
        {
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] parts = line.Split('\t');
                SoleAchievement achievement;
                if (parts.Length == 2 && dict.TryGetValue(parts[0], out achievement))
                {
                    achievement.PercentProgress = int.Parse(parts[1]);
                }
            }
        }
        ready = true;
        Debug.Log("Steam: signed in, " + dict.Count + " achievements");
    }

    public bool IsReady()
    {
        return ready;
    }

    public Dictionary<string, SoleAchievement> DownloadAchievements()
    {
        return dict;
    }

    public void DoReportAchievement(string acheivementName, int progress)
    {
        SoleAchievement achievement;
        if (!dict.TryGetValue(acheivementName, out achievement))
        {
            Debug.LogWarning("Steam: no achievement called " + acheivementName);
            return;
        }
        if (progress > achievement.PercentProgress)
        {
            achievement.PercentProgress = progress;
            Save();
        }
        if (achievement.PercentProgress >= 100)
        {
            Debug.Log("Steam: achievement unlocked " + acheivementName);
        }
        else
        {
            Debug.Log("Steam: progress " + acheivementName + " " + achievement.PercentProgress);
        }
    }

    public void DoTick()
    {
    }

    public void ResetCheevos()
    {
        foreach (SoleAchievement achievement in dict.Values)
        {
            achievement.PercentProgress = 0;
        }
        Save();
        Debug.Log("Steam: achievements reset");
    }
}
