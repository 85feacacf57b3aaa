using UnityEngine;

public class Chest : InactiveGridObject {

    public static Chest Create() {
        return ScriptableObject.CreateInstance<Chest>();
    }
}
