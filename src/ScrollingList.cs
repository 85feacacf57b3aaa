/*
 * A vertically scrolling list that stacks ScrollingListItem children and moves by drag deltas or a
 * slider within bounds set by LoadItems. LoadItems must run first, since it computes those bounds.
 * MoveBy and the coasting coroutine both go through DoMove, which clamps the position, plays a
 * ratchet sound per ratchetEvery units of travel and keeps the slider in sync. ItemPicked checks
 * that the hit item belongs to the list; SelectItem then deselects the old item, selects the new
 * one and raises SelectedItemChanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ScrollingList : MonoBehaviour
{
    public List<ScrollingListItem> _listItems;

    public float _itemPadding = 1f;
    public float _nextFreeYSpace;
    public float _topBound;
    public float _bandedTopBound;
    public float _bottomBound;
    public float _bandedBottomBound;
    public Vector2 _currentVelocity;

    public Vector3 _startPosition;

    public float movementSinceLastRatchet;
    public float ratchetEvery = 25;
    public Vector3 _wholeListStartPosition;
    public bool iPhoneStyle = true;

    public ScrollingListItem _selectedItem;
    public ScrollingListItem SelectedItem
    {
        get
        {
            return _selectedItem;
        }
    }

    public event System.EventHandler<EventArgs<ScrollingListItem>> SelectedItemChanged;

    public SliderBar scrollSlider;

    void Start()
    {
        _wholeListStartPosition = transform.position;
        if (scrollSlider != null)
        {
            scrollSlider.ProgressUpdated += new System.EventHandler<EventArgs<int>>(scrollSlider_ProgressUpdated);
        }
    }

    void scrollSlider_ProgressUpdated(object sender, EventArgs<int> e)
    {
        // A slider value of 100 puts the list at _topBound and 0 puts it at _bottomBound, the
        // inverse of the percentage DoMove sends back.
        float positionToGiveList = Mathf.Lerp(_bottomBound, _topBound, e.TheValue / 100f);
        transform.position = new Vector3(transform.position.x, positionToGiveList, transform.position.z);

        // Each slider update counts a fixed 6 units toward the ratchet, whatever distance it
        // actually moved.
        movementSinceLastRatchet += 6f;
        if (movementSinceLastRatchet > ratchetEvery)
        {
            movementSinceLastRatchet = 0;
            OverworldJukebox.Get().PlayListRatchet();
        }
    }

    public void LoadItems(List<ScrollingListItem> items, bool reseek = false)
    {

        if (reseek)
        {
            transform.position = _wholeListStartPosition;
        }
        _nextFreeYSpace = transform.position.y + _startPosition.y;

        _listItems = items;
        foreach (ScrollingListItem item in items)
        {
            item.transform.parent = gameObject.transform;

            // Items are placed 0.1 in front of the list on z.
            item.transform.position = new Vector3(transform.position.x, _nextFreeYSpace, transform.position.z + -0.1f);
            float itemHeight = item.GetYSize();
            _nextFreeYSpace = _nextFreeYSpace - itemHeight - _itemPadding;
        }

        // Example: list at y 0 with _startPosition.y 0 and three items of height 10 with padding
        // 1. The free space goes 0, -11, -22, -33, giving _bottomBound 32 and _topBound 0, so the
        // list scrolls upward from 0 to 32.
        _bottomBound = -_nextFreeYSpace - _itemPadding;
        _topBound = transform.position.y;

        // The banded bounds let the list overshoot by 15 at either end; DragEnd later springs it
        // back.
        _bandedTopBound = _topBound-15f;
        _bandedBottomBound = _bottomBound+15f;
    }

    internal void MoveBy(Vector2 delta, bool dragSource = false)
    {
        // When iPhoneStyle is off, drags are ignored and other moves stay within the hard bounds;
        // when it is on, every move may use the banded bounds.
        if (!iPhoneStyle && dragSource)
        {
                return;
        }

        if (!iPhoneStyle && !dragSource)
        {
            DoMove(delta,_bottomBound, _topBound);
            return;
        }

        DoMove(delta,_bandedBottomBound,_bandedTopBound);
    }

    private void DoMove(Vector2 delta, float lowerBound, float upperBound)
    {
        // Scales drag pixels by screen height. On a 740-pixel screen a 40-pixel delta moves the
        // list 13.6 units.
        float pixelToScreen = 740f / Helpers.GetScreenHeight();

        float newYPosition = transform.position.y + (delta.y*0.34f*pixelToScreen);

        // _topBound is the smaller y, so upperBound acts as the minimum and lowerBound as the
        // maximum.
        newYPosition = Mathf.Max(newYPosition, upperBound);
        newYPosition = Mathf.Min(newYPosition, lowerBound);

        movementSinceLastRatchet += Math.Abs(newYPosition - transform.position.y);

        if (iPhoneStyle && movementSinceLastRatchet > ratchetEvery)
        {
            movementSinceLastRatchet = 0;
            OverworldJukebox.Get().PlayListRatchet();
        }

        transform.position = new Vector3(transform.position.x, newYPosition, transform.position.z);
        _currentVelocity = delta;

        if (scrollSlider != null)
        {
            // At _topBound this gives 100 and at _bottomBound it gives 0.
            int percentageDown = Convert.ToInt32(((_topBound - transform.position.y) / (_bottomBound - _topBound) * 100) + 100);
            scrollSlider.InitialiseToPosition(percentageDown);
        }
    }

    public void DoSingleTick(bool up)
    {
        Vector3 originalPosition = transform.position;
        if (up)
        {
            // Up lowers y toward _topBound. The extra ratchet below plays only if the list
            // actually moved, so ticks against a bound stay silent.
            MoveBy(new Vector2(0f, -40f));
        }
        else
        {
            MoveBy(new Vector2(0f, 40f));
        }

        if (transform.position != originalPosition)
        {
            OverworldJukebox.Get().PlayListRatchet();
        }
    }

    internal void DragEnd()
    {
        // A drag that ended past a hard bound snaps back to that bound over 0.25 seconds instead
        // of coasting.
        if (transform.position.y < _topBound)
        {
            iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(transform.position.x, _topBound, transform.position.z), "time", 0.25f));
            return;
        }

        if (transform.position.y > _bottomBound)
        {
            iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(transform.position.x, _bottomBound, transform.position.z), "time", 0.25f));
            return;
        }

        StartCoroutine("CoastToStop");
    }

    private IEnumerator CoastToStop()
    {
        while (true)
        {
            // Speed drops by 8% per frame until under 0.2. A start of 40 stops after 64 frames.
            // Coasting is clamped to the hard bounds.
            _currentVelocity *= 0.92f;

            if (Mathf.Abs(_currentVelocity.y) < 0.2f)
            {
                break;
            }

              DoMove(_currentVelocity,_bottomBound,_topBound);

            yield return 0;
        }
    }

    internal void FingerDown()
    {
        // Stopping by name matches the string-based StartCoroutine in DragEnd.
        StopCoroutine("CoastToStop");
    }

    internal void ItemPicked(GameObject hitObject)
    {
        ScrollingListItem theShopItem = hitObject.GetComponent<ScrollingListItem>();

        // Throws when the hit object is not one of the loaded items, including an object with no
        // ScrollingListItem component.
        var selectedItemInList = _listItems.Where(o => o == theShopItem).FirstOrDefault();
        if (selectedItemInList == null)
        {
            throw new System.Exception(hitObject.name + "is not in this list");
        }

        SelectItem(theShopItem);
    }

    private void SelectItem(ScrollingListItem newSelection)
    {
        if (_selectedItem != null)
        {
            _selectedItem.Deselect();
        }

        _selectedItem = newSelection;
        _selectedItem.Select();

        if (SelectedItemChanged != null)
        {
            SelectedItemChanged(this, new EventArgs<ScrollingListItem>(newSelection));
        }
    }

    internal void Deselect()
    {
        // Needs a current selection. _selectedItem stays assigned, so the next SelectItem calls
        // Deselect on it again.
        _selectedItem.Deselect();
    }
}
