/*
 * Turns gameplay events from the shared EventPublisher into achievements reported through
 * Socialite with a value of 100. Start looks up both dependencies and subscribes the handlers, so
 * nothing is reported for events raised before it runs.
 */
using UnityEngine;

public class InGameAcheivementWatcher : MonoBehaviour
{
    public Socialite mySocialite;
    public EventPublisher pub;
    
	// Use this for initialization
	void Start () {

        mySocialite = this.GetObjectOfType<Socialite>();
        pub = ObjectBroker.Get().EventPublisher;
        pub.ScoreTenMil += pub_ScoreTenMil;
        pub.ScoredTenMilAtDungeonMaster += pub_ScoredTenMilAtDungeonMaster;
        pub.ScoredTenMilAtExplorer += pub_ScoredTenMilAtExplorer;
        pub.MobKilled += pub_MobKilled;
        pub.ChainPerformed += pub_ChainPerformed;
        pub.TwoHundredDamageWithOneAttack += pub_TwoHundredDamageWithOneAttack;
        pub.TenMilWithAllPotions += pub_TenMilWithAllPotions;
	}

    void pub_TenMilWithAllPotions(object sender, System.EventArgs e)
    {
        mySocialite.ReportAchievement("Drinking Problem",100);
    }

    void pub_TwoHundredDamageWithOneAttack(object sender, System.EventArgs e)
    {
        mySocialite.ReportAchievement("Big Hitter", 100);
    }

    void pub_ChainPerformed(object sender, EventArgs<int> e)
    {
        // Only chains of ten or more count.
        if (e.TheValue >= 10)
        {
            mySocialite.ReportAchievement("Totally meant that",100);
        }
    }

    void pub_MobKilled(object sender, EventArgs<InactiveRoomMob> e)
    {
        // Mob names are matched as exact strings, so renaming a mob in its data breaks these
        // checks.
        if (e.TheValue.MobName == "Treant")
        { 
            //Bloody packaging to steam third party doesn't update this alias
            if (mySocialite.impl is NewSocialiteSteam)
            {
                mySocialite.ReportAchievement("Who's OP Now?", 100);
            }
            else
            {
                mySocialite.ReportAchievement("Who's OP now?", 100);
            }
            
        }
        if (e.TheValue.MobName == "White Dragon")
        {
            // Dragon kills are recorded through SerialisationHelper, whose AllDragonsKilled check
            // below decides the achievement.
            SerialisationHelper.SetWhiteDragonKilled();
        }
        if (e.TheValue.MobName == "Red Dragon")
        {
            SerialisationHelper.SetRedDragonKilled();
        }
        if (e.TheValue.MobName == "Black Dragon")
        {
            SerialisationHelper.SetBlackDragonKilled();
        }

        // Checked after every mob kill, not only dragon kills, so once all three are recorded any
        // later kill reports the achievement again.
        if (SerialisationHelper.AllDragonsKilled())
        {
            mySocialite.ReportAchievement("Fus Do Rah", 100);
        }
    }

    void pub_ScoredTenMilAtExplorer(object sender, System.EventArgs e)
    {
        mySocialite.ReportAchievement("The Jose", 100);
    }

    void pub_ScoredTenMilAtDungeonMaster(object sender, System.EventArgs e)
    {
        mySocialite.ReportAchievement("Advanced Runner", 100);
    }

    void pub_ScoreTenMil(object sender, System.EventArgs e)
    {
    }
}
