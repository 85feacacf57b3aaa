using System;
using UnityEngine;

public class SliderBar : MonoBehaviour
{
    // The handle slides along the bar between two local points; its place is a 0..100 progress.
    public Transform handle;
    public Vector3 startPoint;
    public Vector3 endPoint;
    public int currentProgress;

    public event EventHandler<EventArgs<int>> ProgressUpdated;

    bool dragging;

    void OnEnable()
    {
        FingerGestures.OnFingerDragBegin += FingerGestures_OnFingerDragBegin;
        FingerGestures.OnFingerDragMove += FingerGestures_OnFingerDragMove;
        FingerGestures.OnFingerDragEnd += FingerGestures_OnFingerDragEnd;
    }

    void OnDisable()
    {
        FingerGestures.OnFingerDragBegin -= FingerGestures_OnFingerDragBegin;
        FingerGestures.OnFingerDragMove -= FingerGestures_OnFingerDragMove;
        FingerGestures.OnFingerDragEnd -= FingerGestures_OnFingerDragEnd;
    }

    public void InitialiseToPosition(int progress)
    {
        currentProgress = Mathf.Max(0, Mathf.Min(100, progress));
        handle.localPosition = startPoint + (endPoint - startPoint) * (currentProgress / 100f);
    }

    void FingerGestures_OnFingerDragBegin(int fingerIndex, Vector2 fingerPos, Vector2 startPos)
    {
        GameObject picked = WorldMapInputManager.PickObject(startPos);
        dragging = picked != null && (picked == gameObject || picked == handle.gameObject);
    }

    void FingerGestures_OnFingerDragMove(int fingerIndex, Vector2 fingerPos, Vector2 delta)
    {
        if (!dragging)
        {
            return;
        }

        // Project the finger onto the bar, both in world space.
        Vector3 finger = Camera.main.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 0f));
        Vector3 start = transform.position + startPoint;
        Vector3 end = transform.position + endPoint;
        float dx = end.x - start.x;
        float dy = end.y - start.y;
        float along = ((finger.x - start.x) * dx + (finger.y - start.y) * dy) / (dx * dx + dy * dy);

        int progress = Convert.ToInt32(Mathf.Max(0f, Mathf.Min(1f, along)) * 100f);
        if (progress == currentProgress)
        {
            return;
        }
        InitialiseToPosition(progress);
        if (ProgressUpdated != null)
        {
            ProgressUpdated(this, new EventArgs<int>(progress));
        }
    }

    void FingerGestures_OnFingerDragEnd(int fingerIndex, Vector2 fingerPos)
    {
        dragging = false;
    }
}
