/*
 * Shows a tutorial popup when the character's tight collider enters this trigger. It freezes time,
 * slides the popup from startPosition to targetPosition with a tween that ignores the time scale,
 * and keeps time frozen in every LateUpdate until the popup is dismissed. Tapping the dismiss
 * control slides the popup back out. MovedOut then restores a time scale of 1, marks the trigger
 * complete and, if a completion notifier is assigned, sends it to a fixed spot that depends on the
 * orientation.
 */
using UnityEngine;
using System;

public class TutorialTrigger : MonoBehaviour
{
    public GameObject tutorialObject;
    public FingerTappable tutorialDismiss;
    public FingerNotifier completeNotifier;

    public FingerInputManager input;
    public EventPublisher _theEventPublisher;

    public Vector3 startPosition = new Vector3(0f, 180f, -50f);
    public Vector3 targetPosition = new Vector3(0f, 26f, -50f);

    private bool complete = false;

    private bool doinputoverride = false;

    private bool started = false;

    // Use this for initialization
    void Start()
    {
        // Landscape layouts shift both popup positions 10 units up.
        if(!Locator.Portrait)
        {
            startPosition += Vector3.up*10f;
            targetPosition += Vector3.up*10f;
        }
        tutorialObject.transform.position = startPosition;
        tutorialDismiss.OnTap += tutorialDismiss_OnTap;

        _theEventPublisher = this.GetObjectOfType<EventPublisher>();
        input = this.GetObjectOfType<FingerInputManager>();
    }

    /// <summary>
    /// Between entering and completing, this forces the time scale back to 0 every frame,
    /// overriding any other change made during the tutorial.
    /// </summary>
    void LateUpdate()
    {
        if (complete) return;

        if (!started) return;

        if (Time.timeScale != 0f)
            Time.timeScale = 0f;
    }

    private void tutorialDismiss_OnTap(object sender, EventArgs e)
    {
        doinputoverride = false;
        // The tween must ignore the time scale because time is still frozen while the popup slides
        // out.
        iTween.MoveTo(tutorialObject, iTween.Hash("position", startPosition, "time", 0.3f, "oncomplete", "MovedOut", "ignoretimescale", true, "easetype", iTween.EaseType.linear, "oncompletetarget", gameObject));
        Jukebox.Get().PlayGenericUiClick();
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.name == "TightCharacterCollider")
        {
            started = true;
            Time.timeScale = 0f;
            iTween.MoveTo(tutorialObject, iTween.Hash("position", targetPosition, "time", 0.5f, "ignoretimescale", true, "oncomplete", "MovedIn", "oncompletetarget", gameObject));
            Jukebox.Get().PlaySwipe();

            // Only the popup named PopupMessage3 turns inventory rolling back on.
            if (tutorialObject.name == "PopupMessage3")
            {
                this.GetObjectOfType<InventoryController>().suspendRolling = false;
            }
        }
    }


    public void MovedIn()
    {
        doinputoverride = true;
    }

    public void MovedOut()
    {
        Time.timeScale = 1f;

        complete = true;

        if (completeNotifier != null)
        {

            if (Locator.Portrait)
           {
                completeNotifier.GoWithMovement(new Vector3(51.85814f, 80.9167f, -13.30442f), 1.2f);
            }
            else
            {
                // In landscape the notifier is first shifted by (300, 110) and then moved.
                completeNotifier.transform.Translate(300f, 110f, 0);
                completeNotifier.GoWithMovement(new Vector3(-90.85814f, 41.9167f, -13.30442f), 0.8f);
            }
        }
    }

}
