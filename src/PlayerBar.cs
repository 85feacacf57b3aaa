using UnityEngine;

public class PlayerBar : MonoBehaviour
{
    public void Hide()
    {
        gameObject.SetActiveRecursively(false);
    }

    public void Show()
    {
        gameObject.SetActiveRecursively(true);
    }
}
