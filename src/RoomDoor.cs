/*
 * Keeps a room shut until its locks are gone, removed either by key matches or by NotifyKey.
 * Activate must run first: it resets the remaining count, finds the event publisher and creates
 * the lock display that every later update writes to. At zero locks, DoFinish opens the door,
 * marks it handled, announces completion and fades the shroud away.
 */
using System.Collections;
using UnityEngine;

public class RoomDoor : RoomComponent
{
    public tk2dSprite doorSprite;
    public tk2dSprite shroudSprite;

    public int locks;
    public int locksLeft;

    public LockDisplay LockDisplayPrefab;
    public LockDisplay myLockDisplay;
    public Vector3 lockPos;
    public int unlockActionsTaken;
    public EventPublisher _theEventPublisher;

    public void Awake()
    {
        // Integer Random.Range excludes its maximum, so the suffix runs from 1 to 99999; Activate
        // copies this name into the lock display's name.
        name = "RoomDoor" + Random.Range(1, 100000);
    }
    public override void Activate()
    {
        _theEventPublisher = this.GetObjectOfType<EventPublisher>();
        locksLeft = locks;
        myLockDisplay = Instantiate(LockDisplayPrefab) as LockDisplay;
        myLockDisplay.name = "LockDisplayFor" + name;
        myLockDisplay.transform.parent = transform;
        myLockDisplay.Initialise(locks, lockPos);
    }

    public override void NotifyMatch(BlockType blockType, int count, MatchSource source)
    {
        if (blockType != BlockType.Key)
            return;

        // A match of n keys removes n - 2 locks, so three keys remove one and five remove three;
        // the clamp stops overshoot from going below zero.
        locksLeft -= (count - 2);
        locksLeft = Mathf.Max(0, locksLeft);
        unlockActionsTaken++;
        int unlocked = locks - locksLeft;
        myLockDisplay.UpdateLockDisplay(unlocked);

        if (locksLeft == 0 && source == MatchSource.ScrollTransform)
        {
            if (_theEventPublisher == null)
            {
                Debug.Log("Event publisher is null wtf!");
            }
            _theEventPublisher.FireItemUnlockedByScroll();
        }

        if (locksLeft <= 0)
        {
          DoFinish();
            
        }

    }

    public void DoFinish()
    {
            doorSprite.SetSpriteTo("RoomDoor_Open");
            Handled = true;
            Jukebox.Get().PlayDoorUnlock();
            FireComponentFinished();
            StartCoroutine(AlphaShroudAway());
            
    }

    IEnumerator AlphaShroudAway()
    {
        // Alpha falls by three per second of frame time, so the fade takes about a third of a
        // second; the last line pins alpha at zero because the loop can stop on a negative value.
        float fade = 1;
        while (fade > 0)
        {
            shroudSprite.color = new Color(1, 1, 1, fade);
            fade -= (Time.deltaTime * 3);
            yield return new WaitForSeconds(.01f);
        }

        shroudSprite.color = new Color(1, 1, 1, 0);
    }

    public override void Skip()
    {
        Debug.Log("Skipped a door. whut?");
    }

    internal void NotifyKey(int unlockAmount)
    {
        locksLeft -= (unlockAmount);
        locksLeft = Mathf.Max(0, locksLeft);
        unlockActionsTaken++;
        int unlocked = locks - locksLeft;
        myLockDisplay.UpdateLockDisplay(unlocked);

  

        if (locksLeft <= 0)
        {
            DoFinish();
        }
    }
}
