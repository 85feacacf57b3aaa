/*
 * Makes its renderer blend into the scene by copying the screen pixels behind it into its own
 * texture. The coroutine hides this renderer and any PlayerBar, waits for the frame to finish
 * rendering without them, and reads the screen area under the renderer's bounds into a new
 * texture. It then assigns that texture and shows both again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BehindShot : MonoBehaviour
{
    public void DoChameleonNextFrame()
    {
        StartCoroutine(DoChameleon());
    }

    IEnumerator DoChameleon()
    {
        PlayerBar theBar = this.GetObjectOfType<PlayerBar>();
        if (theBar)
        {
            theBar.Hide();
        }

        renderer.enabled = false;

        // ReadPixels copies from the rendered frame. Waiting for end of frame means the capture
        // holds the finished image with this object and the bar hidden.
        yield return new WaitForEndOfFrame();
        renderer.enabled = false;

        float right = Camera.main.WorldToScreenPoint(renderer.bounds.max).x;
        float left = Camera.main.WorldToScreenPoint(renderer.bounds.min).x;

        float top = Camera.main.WorldToScreenPoint(renderer.bounds.max).y;
        float bottom = Camera.main.WorldToScreenPoint(renderer.bounds.min).y;

        // Projects the world-space bounds corners to screen space to get the pixel rectangle to
        // copy.
        int width = Convert.ToInt32(right - left);
        int height = Convert.ToInt32(top - bottom);
        

        // Clamps the size to the screen so the rectangle read never exceeds the screen's
        // dimensions.
        int cappedWidth = Mathf.Min(Helpers.GetScreenWidth(), width);
        int cappedHeight = Mathf.Min(Helpers.GetScreenHeight(), height);

        Debug.Log("Capturing left " + left + " and right " + right );
        Debug.Log("Screen width is " + width + " height is " + height);
        Rect captureRect = new Rect(left, bottom, cappedWidth, cappedHeight);
        Texture2D tex = new Texture2D(cappedWidth, cappedHeight, TextureFormat.RGB24, false, false);
        Debug.Log(captureRect.ToString());

        tex.ReadPixels(captureRect, 0, 0);
        tex.Apply();
        // Point filtering keeps the copied pixels sharp when the texture is drawn.
        tex.filterMode = FilterMode.Point;

        renderer.material.mainTexture = tex;

        renderer.enabled = true;

        if (theBar)
        {
            theBar.Show();
        }

    }

	void Update () 
    {
	
	}
}
