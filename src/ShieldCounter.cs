using UnityEngine;

public class ShieldCounter : MonoBehaviour
{
    public tk2dTextMesh _valueText;

    private int shownValue = -1;

    public void UpdateValue(int current, int max)
    {
        _valueText.SetText(current + "/" + max);
        if (shownValue != -1 && current != shownValue)
        {
            iTween.PunchScale(_valueText.gameObject, iTween.Hash("amount", Vector3.one * 0.3f, "time", 0.4f));
        }
        shownValue = current;
    }
}
