using UnityEngine;

public class ReturnTap : MonoBehaviour
{
    void Start()
    {
        FingerGestures.OnTap += FingerGestures_OnTap;
    }

    void OnDestroy()
    {
        FingerGestures.OnTap -= FingerGestures_OnTap;
    }

    void FingerGestures_OnTap(Vector2 fingerPos)
    {
        RaycastHit hit;
        if (!Physics.Raycast(Camera.main.ScreenPointToRay(fingerPos), out hit) || hit.collider.gameObject != gameObject)
        {
            return;
        }

        if (Locator.Portrait)
        {
            Application.LoadLevel("NewOverworld");
        }
        else
        {
            Application.LoadLevel("NewOverworldLandscape");
        }
    }
}
