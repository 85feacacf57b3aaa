using UnityEngine;

public class Projectile : MonoBehaviour
{
    public InactiveRoomMob MobType;

    public void Hit()
    {
        ObjectBroker.Get().EventPublisher.FireProjectileHit(MobType);
        Destroy(gameObject);
    }
}
