/*
 * Marker that, once its x position drops below Locator.SpawnAtX, asks the room generator to spawn
 * content at its position for RoomParent and then removes itself.
 */
using UnityEngine;

public class JustInTimeSpawner : MonoBehaviour {
    public bool spawned = false;
    public RoomGeneratorBase generator;
    public Room RoomParent;

    private void Start() {
        generator = this.GetObjectOfType<RoomGeneratorBase>();
    }
    private void Update() {
        if(!spawned) {
            if(transform.position.x < Locator.SpawnAtX()) {
                generator.JustInTimeSpawn(transform.position, RoomParent);
                Destroy(gameObject);
            }
        }
    }
}
