/*
 * Shows a short text popup that fades in, drifts up and to the right, fades out and then destroys
 * its own GameObject. Display fetches the tk2dTextMesh and starts three iTween tweens at once: two
 * feed alpha values to DoFade, and the last one calls KillAnimation when it completes.
 */
using UnityEngine;

public class FloatingText : MonoBehaviour
{

    private tk2dTextMesh text;

    void Update()
    {

    }

    private void SetTweens()
    {

        iTween.Init(gameObject);
        // Fade-in: alpha rises from 0 to 1 over the first 0.2 seconds.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.2f, "onupdatetarget", gameObject, "onupdate", "DoFade", "easetype", iTween.EaseType.easeInCubic));
        iTween.MoveTo(gameObject, iTween.Hash("position", transform.position + new Vector3(7.5f, 15, 0), "time", 1f, "easetype", iTween.EaseType.linear));
        // The fade-out waits 0.6 seconds and then runs for 0.4 seconds, so it ends with the
        // 1-second move before KillAnimation removes the object.
        iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 0.4, "delay", 0.6f, "onupdatetarget", gameObject, "onupdate", "DoFade", "easetype", iTween.EaseType.easeOutCubic, "oncomplete", "KillAnimation", "oncompletetarget", gameObject));

    }

    public void DoFade(float currentFade)
    {
        // On low quality the alpha is never touched, so the text keeps its existing alpha until
        // the object is destroyed.
        if (CameraLoader.Get().IsLowQuality()) return;
        text.color = new Color(text.color.r, text.color.g, text.color.b, currentFade);
        text.Commit();
    }

    public void KillAnimation()
    {
        Destroy(gameObject);
    }

    internal void Display(string newText)
    {
        // text must be assigned before SetTweens runs, because DoFade reads it on every tween
        // update.
        text = GetComponent<tk2dTextMesh>();
        SetTweens();
        text.text = newText;
    }

    public void SetText(string newText)
    {
        if (text == null)
        {
            Debug.Log("How");
        }
    }
}
