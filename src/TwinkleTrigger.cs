using UnityEngine;

public class TwinkleTrigger : MonoBehaviour {

    public ParticleSystem twinklePrefab;

    /// <summary>
    /// OnTriggerEnter is called when the Collider other enters the trigger.
    /// </summary>
    /// <param name="other">The other Collider involved in this collision.</param>
    void OnTriggerEnter(Collider other)
    {
        GameObject badge = GameObject.Find("RankUpToken");
        Database db = ObjectBroker.Get().Database;
        // The twinkle appears only if the token object exists, the highest available rank index is
        // 2, the trainer building level is 0, and the entrant is named Character.
        bool availableForRemoval = badge != null && db.GetHighestAvailableRank().RankIndex == 2;

        bool trainingNotYetDone = SerialisationHelper.GetBuildingLevel(OverworldActioner.Trainer) == 0;
        if(availableForRemoval && trainingNotYetDone && other.name == "Character")
        {
            Vector3 pos = Locator.TwinkleParticles();
            ParticleSystem ps = (ParticleSystem)GameObject.Instantiate(twinklePrefab, pos, Quaternion.identity);
            Destroy(ps.gameObject, 6f);
            // The trigger destroys itself, so each instance fires at most once. The particles are
            // removed after 6 seconds.
            Destroy(gameObject);
        }
    }
}
