using UnityEngine;

public class InactiveBreakyTile : InactiveGridObject
{
	public BlockType blockType;
	public string SpriteName;

	public static InactiveBreakyTile Create(BlockType blockType, string tileName, string spriteName)
	{
		InactiveBreakyTile me = CreateInstance<InactiveBreakyTile>();
		me.blockType = blockType;
		me.TileName = tileName;
		me.SpriteName = spriteName;
		me.ActiveItemType = typeof(BreakyTile);
		return me;
	}

	// Live tiles come from the scene's TilePool (BreakyTile returns itself there when it breaks),
	// so the pool's own prefab is used rather than _prefab.
	public override GameObject CreateActive(GameObject _prefab, EventPublisher withPublisher)
	{
		BreakyTile tile = ObjectBroker.Get().TilePool.GetFromPool();
		tile.InitialiseTo(this, withPublisher);
		return tile.gameObject;
	}
}
