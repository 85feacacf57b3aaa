/*
 * Runs the end-of-level screen. Start marks finished objectives and ranks in the database, shows
 * the score and a tip, stores any new top score, fires the ten-million-score events, builds and
 * checks one panel per objective, then saves the player. gameObjectives and StartLevelRank are set
 * only by CreateNew. Both buttons copy the inventory into the player, and doingTransition lets
 * only the first tap of either button start a scene change.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelCompleteNotification : MonoBehaviour {

	public FingerTappable _OKButton;
	public EventPublisher _myPublisher;

	public LevelStatTracker _statTracker;
	public GameDirector _theDirector;
	public Database _theDatabase;
	
	public tk2dTextMesh _mobsKilledText;
	public tk2dTextMesh _swipesDoneText;
	public tk2dTextMesh _goldGainedText;
	public tk2dTextMesh _itemsGainedText;
	
	public tk2dTextMesh _scoreMesh;
	
	public ObjectivePanel objectivePanelPrefab;
	public List<ObjectivePanel> thisPanels;
	public Vector3[] objectivePanelPositions;
	
	public RankUpNotification rankUpNotificationPrefab;
	
	List<Objective> gameObjectives;
	Rank StartLevelRank;
	bool doingTransition;
	
	public Player _thePlayer;
	
	public  LevelTransition levelTransitionPrefab;
	
	public FingerTappable runAgainButton;
	public tk2dTextMesh proTipText;

	// Use this for initialization
	void Start () {
		_myPublisher = (EventPublisher)FindObjectOfType(typeof(EventPublisher));
		_statTracker = (LevelStatTracker)FindObjectOfType(typeof(LevelStatTracker));
		_theDirector = ObjectBroker.Get().StandardGameDirectorOnlyCallIfYouAreSure;
		_theDatabase = ObjectBroker.Get().Database;
		_thePlayer = ObjectBroker.Get().ThePlayer;
		
		runAgainButton.gameObject.SetActiveRecursively(false);
		
		// Needs gameObjectives from CreateNew and the stat tracker found above.
		SetObjectiveStatus();
		
		
		
		_OKButton.OnTap += new System.EventHandler(OKButton_OnTap);
		runAgainButton.OnTap += new System.EventHandler(runAgainButton_OnTap);
		
		proTipText.SetText(Helpers.SplitText(_theDatabase.GetProTip().Tip,33));
		
		// Read once and reused for the counter, FinalPoints and the event thresholds below.
		int soFar = _theDirector._scoreTracker.CurrentScore;
		
		SetCounterTo(soFar);
		_statTracker.FinalPoints = soFar;
		DoScorePersist();
		
		
		
		
		 
		LifetimeStats.Get().LogLevelEnd(_statTracker);
		
		LevelStatTracker sTracker = this.GetObjectOfType<LevelStatTracker>();
		// The rank checks nest: scoring 10,000,000 at rank index 8 fires all three rank events,
		// while at index 10 only the last one fires.
		if(StartLevelRank.RankIndex <= 8 &&  soFar >= 10000000) {_myPublisher.FireScoredTenMilAtExplorer();}
		if(StartLevelRank.RankIndex <= 9 &&  soFar >= 10000000) {_myPublisher.FireScoredTenMilAtDungeonMaster();}
		if(StartLevelRank.RankIndex <= 10 &&  soFar >= 10000000) {_myPublisher.FireScoreTenMil();}
		if(AllPotionsActive() && soFar >= 10000000) { _myPublisher.FireTenMilWithAllPotions();}
		
		CreateObjectivePanels();
		// Waits one frame before each panel's check.
		StartCoroutine(EvaulateObjectivePanels());
		
		LogLevelAnalytics();
		
		_thePlayer.Save();
	}
	
	void LogLevelAnalytics()
	{ 
		SerialisationHelper.ExportData();
	}
	
	/// <summary>
	/// Acts only when the current score strictly beats the stored top score: with 500 stored and
	/// 700 scored, a token holding 500 and 700 survives the scene load and 700 becomes the top
	/// score.
	/// </summary>
	void DoScorePersist()
	{
		SerialisationHelper sHelper = SerialisationHelper.Get(); 
		int oldScore = SerialisationHelper.Get().GetTopScore();
		if(_theDirector._scoreTracker.CurrentScore > oldScore)
		{
			GameObject gameObj = new GameObject();
			
			LevelScoreToken scoreToken = (LevelScoreToken)gameObj.AddComponent(typeof(LevelScoreToken));
			scoreToken.PreviousScore = oldScore;
			scoreToken.Score = _theDirector._scoreTracker.CurrentScore;
			
			
			sHelper.SetTopScore(_theDirector._scoreTracker.CurrentScore);
			
			DontDestroyOnLoad(scoreToken.gameObject);
		}
	}
	
	/// <summary>
	/// Each objective that is done under this level's stats is marked complete; a rank-unlocking
	/// one also completes its AtRank and leaves a RankUpToken object that outlives the scene load.
	/// </summary>
	void SetObjectiveStatus()
	{
		
		foreach(Objective objective in gameObjectives)
		{
			if(objective.IsObjectiveComplete(_statTracker))
			{
				Debug.Log(objective.ObjectiveName + " is complete!" );
				_theDatabase.SetObjectiveComplete(objective);
				
				if(objective._isRankUnlock){ 
					 
					_theDatabase.SetRankComplete(objective.AtRank);
				    
					GameObject tk = new GameObject("RankUpToken");
					
					DontDestroyOnLoad(tk); 
				}
				
			}
		}
	}
	
	IEnumerator EvaulateObjectivePanels()
	{
		foreach(ObjectivePanel panel in thisPanels)
		{ 
			yield return null;
			panel.CheckStatus(_statTracker);
		}
	} 
	
	/// <summary>
	/// Pads to eight digits, so 12345 shows as 00012345.
	/// </summary>
	void SetCounterTo(int score)
	{
		_scoreMesh.SetText(string.Format("{0:00000000}",score));
	}
	
	/// <summary>
	/// objectivePanelPositions needs an entry for each objective; each panel sits 200 units above
	/// its entry.
	/// </summary>
	void CreateObjectivePanels()
	{
		int iterator = 0;
		foreach (Objective objective in gameObjectives)
		{
			ObjectivePanel tPanel = (ObjectivePanel)Instantiate(objectivePanelPrefab);
			tPanel.transform.parent = this.transform;
			tPanel.transform.position = objectivePanelPositions[iterator] + Vector3.up*200f;
			
			tPanel.InitialiseToObjective(objective);
			
			tPanel.transform.parent = this.transform;
			
			
			thisPanels.Add(tPanel);
			iterator++;
		}
	}
	
	void OnDestroy()
	{
		_OKButton.OnTap -= OKButton_OnTap;
	}
	
	/// <summary>
	/// Destroying the LevelDescriptorToken makes LevelLoader use its default rank and objectives
	/// next time.
	/// </summary>
	void OKButton_OnTap (object sender, System.EventArgs e)
	{
		_thePlayer.CurrentInventory = ObjectBroker.Get().InventoryController.GetItemsForSave();
		
		LevelDescriptorToken levelToken = (LevelDescriptorToken)FindObjectOfType(typeof(LevelDescriptorToken));
		if(levelToken!=null)
			Destroy(levelToken.gameObject);
		
		if(!doingTransition)
		{
			doingTransition = true;
			LevelTransition transition = (LevelTransition)Instantiate(levelTransitionPrefab);
			
			if(Locator.Portrait)
				transition.TransitionToLevelUp("NewOverworld");
			else 
				transition.TransitionToLevelUp("NewOverworldLandscape");
		}
	}
	
	/// <summary>
	/// Keeps any LevelDescriptorToken, so the reloaded level reuses its objectives and rank.
	/// </summary>
	void runAgainButton_OnTap (object sender, System.EventArgs e)
	{
		_thePlayer.CurrentInventory = ObjectBroker.Get().InventoryController.GetItemsForSave();
		if(!doingTransition)
		{
			doingTransition = true;
			LevelTransition transition = (LevelTransition)Instantiate(levelTransitionPrefab);
			
			if(Locator.Portrait)
				transition.TransitionToLevelUp("testbed");
			else 
				transition.TransitionToLevelUp("WideTestbed");
		}
	} 
	
	/// <summary>
	/// True only when exactly nine potions are active.
	/// </summary>
	bool AllPotionsActive()
	{
		
		
		return SerialisationHelper.GetActivePotions().Count == 9;
	} 
 

	/// <summary>
	/// The fields are set right after Instantiate, before Unity calls Start, which reads them.
	/// </summary>
	internal static LevelCompleteNotification CreateNew(LevelCompleteNotification prefab, List<Objective> list, Rank rank)
	{
		LevelCompleteNotification notification = (LevelCompleteNotification)Instantiate(prefab);
		notification.gameObjectives = list;
		notification.StartLevelRank = rank;
		return notification;
	}
}
