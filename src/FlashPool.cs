using UnityEngine;

// A pool of tile flashes: broken tiles take a flash from here instead of instantiating one.
public class FlashPool : MonoBehaviour
{
    public TileFlash poolPrefab;

    public eeQueue<TileFlash> poolObjects = new eeQueue<TileFlash>();

    public void ReturnToPool(TileFlash flash)
    {
        poolObjects.Enqueue(flash);
        flash.transform.parent = transform;
        flash.transform.position = transform.position;
    }

    public TileFlash GetFromPool()
    {
        while (poolObjects.Count > 0)
        {
            TileFlash pooled = poolObjects.Dequeue();
            if (pooled)
            {
                pooled.transform.parent = null;
                return pooled;
            }
        }

        return (TileFlash)Instantiate(poolPrefab);
    }
}
