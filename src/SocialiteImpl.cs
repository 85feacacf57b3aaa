using System.Collections.Generic;
using UnityEngine;

public interface SocialiteImpl
{
    #region Interface Implementation

    void Initialise();
    bool IsReady();
    Dictionary<string, SoleAchievement> DownloadAchievements();
    void DoReportAchievement(string acheivementName, int progress);
    void DoTick();

    #endregion
}
