/*
 * Keeps a queue of ready-made tiles. Awake fills it with 80 instances. GetFromPool hands one out
 * unparented, with its collider on and its sprite reset to white. ReturnToPool parks a tile under
 * the pool's transform at the pool's position.
 */
using UnityEngine;

public class TilePool : MonoBehaviour {

    public BreakyTile poolPrefab;

    public eeQueue<BreakyTile> poolObjects;

    private void Awake() {
        CreatePool();
    }

    private void CreatePool() {
        poolObjects = new eeQueue<BreakyTile>();
        for (int i = 0; i < 80; i++) {
            CreateNewObject();
        }
    }

    public BreakyTile CreateNewObject() {
        var go = (BreakyTile)Instantiate(poolPrefab);
        // A new tile goes straight into the queue, so it is parked under the pool like a returned
        // one.
        ReturnToPool(go);
        return go;
    }

    public void ReturnToPool(BreakyTile newObject) {
        poolObjects.Enqueue(newObject);
        newObject.transform.parent = transform;
        newObject.transform.position = transform.position;
    }

    public BreakyTile GetFromPool() {

        // When the queue is empty it grows by one instance, which CreateNewObject has already
        // enqueued, so the dequeue below still finds a tile.
        if (poolObjects.Count == 0) {
            Debug.LogWarning("Pool Dry, creating new");
            CreateNewObject();
        }

        var go = poolObjects.Dequeue();
        go.transform.parent = null;
        go.collider.enabled = true;
        go.spriteComponent.color = Color.white;

        return go;
    }
}
