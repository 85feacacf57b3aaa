using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// A track of greyed tiles of one type; each tapped tile lights one, and a full track starts hulk time.
public class ChargeBar : MonoBehaviour
{
    public int ticksToFill = 6;
    public float tileSpacing = 8f;
    public List<BreakyTile> trackTiles = new List<BreakyTile>();
    public int ticks;

    public void InitialiseTo(InactiveBreakyTile tileType)
    {
        TilePool pool = ObjectBroker.Get().TilePool;
        for (int i = 0; i < ticksToFill; i++)
        {
            BreakyTile tile = pool.GetFromPool();
            tile.InitialiseForTrack(tileType);
            tile.transform.parent = transform;
            tile.transform.localPosition = new Vector3(i * tileSpacing, 0f, -0.1f);
            trackTiles.Add(tile);
        }
    }

    public void DoChargeTick()
    {
        if (ticks >= trackTiles.Count)
        {
            return;
        }
        trackTiles[ticks].spriteComponent.color = Color.white;
        ticks++;
        if (ticks == trackTiles.Count)
        {
            (ObjectBroker.Get().GameDirector as SmashDirector).StartHulk();
            StartCoroutine(Finish());
        }
    }

    IEnumerator Finish()
    {
        yield return new WaitForSeconds(0.3f);
        TilePool pool = ObjectBroker.Get().TilePool;
        foreach (BreakyTile tile in trackTiles)
        {
            pool.ReturnToPool(tile);
        }
        trackTiles.Clear();
        Destroy(gameObject);
    }
}
