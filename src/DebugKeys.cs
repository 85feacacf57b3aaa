/*
 * Looks up the shared event publisher and game director from ObjectBroker when the component
 * wakes; its per-frame update does nothing.
 */
using UnityEngine;

public class DebugKeys : MonoBehaviour
{
    public EventPublisher _theEventPublisher;
    public GameDirectorBase _theDirector;

    void Awake()
    {
        _theEventPublisher = ObjectBroker.Get().EventPublisher;
        _theDirector = ObjectBroker.Get().GameDirector;
    }

    void Update()
    {
     
    }


}
