using System;
using UnityEngine;

public class ConfirmQuitGui : MonoBehaviour
{
    public FingerTappable yesButton;
    public FingerTappable noButton;

    void Start()
    {
        yesButton.OnTap += yesButton_OnTap;
        noButton.OnTap += noButton_OnTap;
    }

    void yesButton_OnTap(object sender, EventArgs e)
    {
        Application.Quit();
    }

    void noButton_OnTap(object sender, EventArgs e)
    {
        Destroy(gameObject);
    }

    void OnDestroy()
    {
        yesButton.OnTap -= yesButton_OnTap;
        noButton.OnTap -= noButton_OnTap;
    }
}
