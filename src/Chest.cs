/*
 * Chest grid object whose active form is just a fresh copy of the given prefab; the publisher
 * argument is ignored.
 */
using UnityEngine;

public class Chest : InactiveGridObject {

    public static Chest Create() {
        return ScriptableObject.CreateInstance<Chest>();
    }

    public override GameObject CreateActive(GameObject _prefab, EventPublisher withPublisher) {
        return (GameObject)Instantiate(_prefab);
    }
}
