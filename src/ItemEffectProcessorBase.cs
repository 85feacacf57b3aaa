/*
 * Shared base for components that apply item effects to the board. Start pulls shared services
 * from ObjectBroker and builds blockMappings from the database's breaky tiles; subclasses
 * implement ProcessEffects and can call ChangeTiles to convert tiles one after another.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public abstract class ItemEffectProcessorBase : MonoBehaviour {

	public EventPublisher _theEventPublisher;
	public GameObject transformAnimationPrefab;
	public MatchHelper _theMatchHelper;
	public BattlefieldFilter filter;
	public GameDirectorBase _theDirector;
    public Database _theDatabase;

    /// <summary>
    /// Keyed by block type; if several database tiles share a type, the last one enumerated wins.
    /// </summary>
    public Dictionary<BlockType, InactiveBreakyTile> blockMappings = new Dictionary<BlockType, InactiveBreakyTile>();

    public abstract bool ProcessEffects(List<ItemEffect> effects, GameObject item);

	public void Start() {
        _theDatabase = ObjectBroker.Get().Database;
        _theDirector = ObjectBroker.Get().GameDirector;
		_theEventPublisher = ObjectBroker.Get().EventPublisher;
		filter = ObjectBroker.Get().BattlefieldFilter;

        foreach(InactiveBreakyTile inactiveBreaky in _theDatabase.AllBreakyTiles) {
            blockMappings[inactiveBreaky.blockType] = inactiveBreaky;
        }
	}

	protected IEnumerator ChangeTiles(List<BreakyTile> fromItems, BlockType blockType) {
		foreach(BreakyTile breaky in fromItems) {
			// Each change waits for the previous one to finish, so five tiles are done after about
			// 1.25 seconds.
			yield return StartCoroutine(ActuallyChangeTile(breaky, blockType));
		}
		yield break;
	}

	private IEnumerator ActuallyChangeTile(BreakyTile breaky, BlockType blockType) {
		yield return new WaitForSeconds(0.25f);
        // Throws if Start mapped no database tile for blockType.
        breaky.ChangeToType(blockMappings[blockType]);
    }
}
