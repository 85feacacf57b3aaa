/*
 * Shows how full the backpack is as a text label and as a material cutoff.
 */
using UnityEngine;

public class BackpackBar : MonoBehaviour {

    public TextMesh numberMesh;

    public Material countdownMaterial;

    int currentMax;
    int currentAmount = -1;

	void Update () 
    {
	}


    void UpdateDisplay()
    {
        // The cutoff is the empty fraction, so 3 of 4 gives 0.25.
        float percentage = 1-((float)currentAmount/(float)currentMax);
        countdownMaterial.SetFloat("_Cutoff", percentage);
        numberMesh.text = "Backpack (" + currentAmount + "/" + currentMax + ")"; 
    }

}
