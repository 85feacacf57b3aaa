using UnityEngine;

public class CurrencyDisplay : MonoBehaviour
{
    // One text mesh and icon per currency, in SetValues' order: gold, wood, stone, experience, fifth.
    public tk2dTextMesh[] amountMeshes;
    public tk2dSprite[] amountIcons;

    public void SetValues(int gold, int wood, int stone, int experience, int fifth)
    {
        int[] values = { gold, wood, stone, experience, fifth };
        for (int i = 0; i < amountMeshes.Length && i < values.Length; i++)
        {
            bool shown = values[i] != 0;
            amountMeshes[i].SetText(values[i]);
            amountMeshes[i].renderer.enabled = shown;
            if (i < amountIcons.Length)
            {
                amountIcons[i].renderer.enabled = shown;
            }
        }
    }
}
