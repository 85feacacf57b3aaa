using System.Collections.Generic;
using UnityEngine;

// A block in the smash run's corridor: a stack of tiles of one type, taken from the TilePool.
// A match of its type breaks it from the board, hulk time breaks it on contact, and otherwise the player runs into it.
public class SmashComponent : RoomComponent
{
    public BlockType smashType;
    public float tileSpacing = 8f;
    public float explosionForce = 40f;
    public List<BreakyTile> tiles = new List<BreakyTile>();

    public void InitialiseTo(TilePool pool, BlockType type, int height)
    {
        smashType = type;
        InactiveBreakyTile tileType = this.GetObjectOfType<TileGenerator>().GetByBreakyType(type);
        EventPublisher publisher = ObjectBroker.Get().EventPublisher;
        for (int i = 0; i < height; i++)
        {
            BreakyTile tile = pool.GetFromPool();
            tile.InitialiseForSmash(tileType, publisher);
            tile.transform.parent = transform;
            tile.transform.localPosition = new Vector3(0f, i * tileSpacing, -0.1f);
            tiles.Add(tile);
        }
    }

    public void DoBoardBreak(float force)
    {
        if (Handled)
        {
            return;
        }
        (ObjectBroker.Get().GameDirector as SmashDirector).NotifyBoardBreak(this);
        Break(transform.position + Vector3.down * 10f, explosionForce * force);
    }

    public void DoHulkBreak()
    {
        if (Handled)
        {
            return;
        }
        Break(transform.position + Vector3.left * 10f, explosionForce * 3f);
    }

    // The player ran into it outside hulk time: it still goes, but the run pays (SmashDirector.NotifyCollisionSmash).
    public override void Activate()
    {
        Break(transform.position + Vector3.left * 10f, explosionForce);
    }

    public override void NotifyMatch(BlockType blockType, int count, MatchSource source)
    {
    }

    public override void Skip()
    {
        Handled = true;
    }

    void Break(Vector3 explosionPoint, float force)
    {
        Handled = true;
        foreach (BreakyTile tile in tiles)
        {
            tile.FastBreak(null, explosionPoint, force);
        }
        tiles.Clear();
        FireComponentFinished();
        ObjectBroker.Get().EventPublisher.FireRoomComponentComplete(this, 0f);
        Destroy(gameObject);
    }
}
