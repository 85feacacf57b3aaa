/*
 * Lays a row of filler sprites across the gap between two sprites and keeps it there every frame
 * while not pooled. Update first recomputes start and end points from the two sprites' current
 * bounds, then places each filler, stepping along the main axis and easing along the other. Init
 * takes the object out of the pool and centres it between the two sprites.
 */
using System.Collections.Generic;
using UnityEngine;

public class InBetweenVis : MonoBehaviour
{
    public tk2dSprite firstSprite;
    public tk2dSprite secondSprite;
    public List<tk2dSprite> InBetweenItems;
    public bool _isHorizontal;
    public bool inPool;
    public Vector3 startTarget, endTarget;

    public bool IsHorizontal
    {
        get
        {
            return _isHorizontal;
        }
        set
        {
            _isHorizontal = value;
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    public void Init()
    {
        inPool = false;
        transform.position = new Vector3(((firstSprite.transform.position + secondSprite.transform.position) / 2f).x, ((firstSprite.transform.position + secondSprite.transform.position) / 2f).y,
            transform.position.z);
    }

    // Update is called once per frame
    void Update()
    {
        // Pooled instances skip all layout work until Init clears the flag.
        if (inPool)
        {
            return;
        }
        CalculateTargets();

        UpdateChildPositions();
    }

    private void UpdateChildPositions()
    {
        if (IsHorizontal)
        {
            var actualStart = startTarget.x;
            for (var i = 0; i < InBetweenItems.Count; i++)
            {
                // Fillers sit a fixed .83 apart from the start point, and the step comes before
                // placing, so the first sits at start + .83 and endTarget is never used on this
                // axis.
                actualStart += .83f;
                // The interpolation factor runs from 0 to (n-1)/n and never reaches 1; with 4
                // items it is 0, .25, .5 and .75.
                float ypos = Mathfx.Hermite(startTarget.y, endTarget.y, (i * 1f) / (InBetweenItems.Count * 1f));
                InBetweenItems[i].transform.position = new Vector3(actualStart, ypos, transform.position.z);
            }
        }
        else
        {
            var actualStart = startTarget.y;
            for (var i = 0; i < InBetweenItems.Count; i++)
            {
                actualStart += .83f;
                float xpos = Mathfx.Hermite(startTarget.x, endTarget.x, (i * 1f) / (InBetweenItems.Count * 1f));
                InBetweenItems[i].transform.position = new Vector3(xpos, actualStart, transform.position.z);
            }
        }
    }

    private void CalculateTargets()
    {
        if (IsHorizontal)
        {
            // Inset by half a filler's size so the fillers begin at the inner edges; it reads
            // InBetweenItems[0], so the list must not be empty.
            startTarget =
                new Vector3(firstSprite.renderer.bounds.max.x - (InBetweenItems[0].renderer.bounds.size.x / 2),
                            firstSprite.transform.position.y, -.5f);
            endTarget = new Vector3(secondSprite.renderer.bounds.min.x + (InBetweenItems[0].renderer.bounds.size.x / 2),
                                    secondSprite.transform.position.y, -.5f);
        }
        else
        {
            startTarget = new Vector3(firstSprite.transform.position.x,
                                      firstSprite.renderer.bounds.max.y -
                                      (InBetweenItems[0].renderer.bounds.size.y / 2), -.5f);
            endTarget = new Vector3(secondSprite.transform.position.x,
                                    secondSprite.renderer.bounds.min.y + (InBetweenItems[0].renderer.bounds.size.y / 2),
                                    -.5f);
        }
    }

    internal void SetAlpha(float newAlpha)
    {
        foreach (var sprite in InBetweenItems)
        {
            // Resets the colour to white, discarding any tint, while setting the alpha.
            sprite.color = new Color(1, 1, 1, newAlpha);
        }
    }
}
