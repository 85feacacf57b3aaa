/*
 * Drives a tk2d sliced-sprite progress bar. SetBarSize sets the full size and empties the
 * foreground. SetBarProgress maps a value between min and max onto the foreground width.
 * SetBarWidth switches the sprite's end borders off when the width gets too small.
 */
using UnityEngine;

public class BetterGPBar : MonoBehaviour 
{
    public tk2dSlicedSprite backgroundBar;
    public tk2dSlicedSprite foregroundBar;

    public bool collapsed;

    public float barHeight = 12f;
    public float barWidth = 140f;

    public float leftAnchor = 5f;
    public float rightAnchor = 5f;

    public float prog = 50f;


    public void SetBarProgress(float min, float max, float current)
    {
        float barTotal = max - min;
        // Gives the progress fraction. For example, min 0, max 200 and current 50 give 0.25, which
        // is 35 on a bar 140 wide.
        float currentAmount = (current - min) / barTotal;

        // This local hides the barWidth field; the field still holds the full width.
        float barWidth = currentAmount * this.barWidth;

        SetBarWidth(barWidth);
    }

    public void SetBarSize(float newBarWidth, float newBarHeight)
    {
        this.barHeight = newBarHeight;
        this.barWidth = newBarWidth;
        this.leftAnchor = 5f;
        this.rightAnchor = 5f;

        backgroundBar.dimensions = new Vector2(newBarWidth, newBarHeight);
        SetBarWidth(0f);
    }
    
    private void SetBarWidth(float resultWidth)
    {
        
        // Widths at or below the two anchors together (10 by default) count as collapsed, and the
        // 0.2 borders are set to 0. The collapsed flag tracks the current state, so the borders
        // are only rewritten when the state changes.
        if (resultWidth > (leftAnchor + rightAnchor))
        {
            foregroundBar.dimensions = new Vector2(resultWidth, barHeight);
            if(collapsed)
            {
                collapsed = false;
                foregroundBar.borderLeft = 0.2f;
                foregroundBar.borderRight = 0.2f;
            }

        }else{
            foregroundBar.dimensions = new Vector2(resultWidth,barHeight);
            if(!collapsed)
            {
                collapsed = true;
                foregroundBar.borderLeft = 0f;
                foregroundBar.borderRight = 0f;
            }
        }


    }



	public void Start () 
    {
	
	}


}
