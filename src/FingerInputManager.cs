using System;
using System.Collections.Generic;
using UnityEngine;

// Turns FingerGestures' touches into the game's input: a tap reaches the FingerTappable under
// the finger (or, on the board, tells the publisher which block was tapped); a drag that starts
// on a tile picks up that tile's row or column in a LineScroller and slides it. On release the
// line settles where it would match and the matches are handled, or it slides back home.
public class FingerInputManager : MonoBehaviour
{
    public enum InputEnableLevel
    {
        None,
        GuiOnly,
        All
    }

    public InputEnableLevel currentInputEnableLevel = InputEnableLevel.All;

    public LineScroller lineScrollerPrefab;

    private EventPublisher _theEventPublisher;

    private LineScroller activeScroller;
    private int dragFinger;
    private Vector3 dragStartWorld;
    private Vector3 dragTileStart;
    private bool scrollerReleased;

    void Start()
    {
        FingerGestures.OnTap += FingerGestures_OnTap;
        FingerGestures.OnFingerDragBegin += FingerGestures_OnFingerDragBegin;
        FingerGestures.OnFingerDragMove += FingerGestures_OnFingerDragMove;
        FingerGestures.OnFingerDragEnd += FingerGestures_OnFingerDragEnd;

        _theEventPublisher = this.GetObjectOfType<EventPublisher>();
        if (_theEventPublisher != null)
        {
            _theEventPublisher.DisableInput += _theEventPublisher_DisableInput;
            _theEventPublisher.EnableInput += _theEventPublisher_EnableInput;
            _theEventPublisher.SetGuiOnlyInput += _theEventPublisher_SetGuiOnlyInput;
        }
    }

    void OnDestroy()
    {
        FingerGestures.OnTap -= FingerGestures_OnTap;
        FingerGestures.OnFingerDragBegin -= FingerGestures_OnFingerDragBegin;
        FingerGestures.OnFingerDragMove -= FingerGestures_OnFingerDragMove;
        FingerGestures.OnFingerDragEnd -= FingerGestures_OnFingerDragEnd;

        if (_theEventPublisher != null)
        {
            _theEventPublisher.DisableInput -= _theEventPublisher_DisableInput;
            _theEventPublisher.EnableInput -= _theEventPublisher_EnableInput;
            _theEventPublisher.SetGuiOnlyInput -= _theEventPublisher_SetGuiOnlyInput;
        }
    }

    private void _theEventPublisher_DisableInput(object sender, EventArgs e)
    {
        currentInputEnableLevel = InputEnableLevel.None;
    }

    private void _theEventPublisher_EnableInput(object sender, EventArgs e)
    {
        currentInputEnableLevel = InputEnableLevel.All;
    }

    private void _theEventPublisher_SetGuiOnlyInput(object sender, EventArgs e)
    {
        currentInputEnableLevel = InputEnableLevel.GuiOnly;
    }

    // Buttons answer at every level (the inventory checks the level itself); the board only
    // when input is fully on.
    void FingerGestures_OnTap(Vector2 fingerPos)
    {
        GameObject picked = PickObject(fingerPos);
        if (picked == null)
        {
            return;
        }

        FingerTappable tappable = picked.GetComponent<FingerTappable>();
        if (tappable != null)
        {
            tappable.Tap();
            return;
        }

        GridObject tile = picked.GetComponent<GridObject>();
        if (tile != null && currentInputEnableLevel == InputEnableLevel.All && activeScroller == null)
        {
            _theEventPublisher.FireBlockTapped(tile.breaky.BlockType);
        }
    }

    void FingerGestures_OnFingerDragBegin(int fingerIndex, Vector2 fingerPos, Vector2 startPos)
    {
        if (currentInputEnableLevel != InputEnableLevel.All || activeScroller != null)
        {
            return;
        }

        GameObject picked = PickObject(startPos);
        if (picked == null)
        {
            return;
        }
        GridObject tile = picked.GetComponent<GridObject>();
        TheGrid grid = this.GetObjectOfType<TheGrid>();
        if (tile == null || grid == null || grid._gridArray[tile.CurrentX, tile.CurrentY] != tile)
        {
            return;
        }

        dragFinger = fingerIndex;
        dragStartWorld = ToWorld(startPos);
        dragTileStart = tile.transform.position;
        Vector3 delta = ToWorld(fingerPos) - dragStartWorld;

        ScrollDirection direction = Mathf.Abs(delta.x) >= Mathf.Abs(delta.y) ? ScrollDirection.Horizontal : ScrollDirection.Vertical;
        List<GridObject> line = new List<GridObject>();
        if (direction == ScrollDirection.Horizontal)
        {
            for (int x = 0; x < grid.XSize; x++)
            {
                line.Add(grid._gridArray[x, tile.CurrentY]);
            }
        }
        else
        {
            for (int y = 0; y < grid.YSize; y++)
            {
                line.Add(grid._gridArray[tile.CurrentX, y]);
            }
        }

        // The scroller sits on the picked tile, so its pointer (at the scroller's origin)
        // starts on a cell and SeekHome brings it back there.
        activeScroller = (LineScroller)Instantiate(lineScrollerPrefab, dragTileStart, Quaternion.identity);
        activeScroller.gameObject.AddComponent<AlternateScroller>();
        activeScroller.LineScrollDirection = direction;
        activeScroller.TakeItems(line, tile, dragTileStart, dragTileStart + delta);
    }

    void FingerGestures_OnFingerDragMove(int fingerIndex, Vector2 fingerPos, Vector2 delta)
    {
        if (activeScroller == null || fingerIndex != dragFinger || scrollerReleased)
        {
            return;
        }
        activeScroller.UpdatePosition(dragTileStart + (ToWorld(fingerPos) - dragStartWorld));
    }

    void FingerGestures_OnFingerDragEnd(int fingerIndex, Vector2 fingerPos)
    {
        if (activeScroller == null || fingerIndex != dragFinger || scrollerReleased)
        {
            return;
        }
        activeScroller.UpdatePosition(dragTileStart + (ToWorld(fingerPos) - dragStartWorld));
        scrollerReleased = true;

        if (activeScroller.HasValidMatches())
        {
            _theEventPublisher.FireDisableInput();
            activeScroller.SeekToEnd(LineSettled);
        }
        else
        {
            activeScroller.SeekHome(LineWentHome);
        }
    }

    private void LineSettled()
    {
        List<GridObject> items = PutLineBack();
        MatchSet matches = this.GetObjectOfType<MatchHelper>().GetMatchesContaining(items);
        ObjectBroker.Get().GameDirector.HandleMatches(matches, MatchSource.BoardMovement);
    }

    private void LineWentHome()
    {
        PutLineBack();
    }

    // Writes the line's tiles, in their new order, back into the grid and drops the scroller.
    private List<GridObject> PutLineBack()
    {
        TheGrid grid = this.GetObjectOfType<TheGrid>();
        List<GridObject> items = activeScroller.GetActualItems();
        foreach (GridObject item in items)
        {
            grid.AddAtPosition(item, item.CurrentX, item.CurrentY);
        }
        Destroy(activeScroller.gameObject);
        activeScroller = null;
        scrollerReleased = false;
        return items;
    }

    private static Vector3 ToWorld(Vector2 screenPos)
    {
        return Camera.main.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, 0f));
    }

    private static GameObject PickObject(Vector2 screenPos)
    {
        Ray ray = Camera.main.ScreenPointToRay(screenPos);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit))
        {
            return hit.collider.gameObject;
        }

        return null;
    }
}
