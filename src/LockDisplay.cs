using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LockDisplay : MonoBehaviour
{
    public tk2dSprite lockSpritePrefab;
    public float lockSpacing = 10f;
    public string lockedSpriteName = "Lock_Closed";
    public string unlockedSpriteName = "Lock_Open";
    public float dismissDelay = 0.5f;

    public List<tk2dSprite> lockSprites = new List<tk2dSprite>();
    private int shownUnlocked;

    public void Initialise(int locks, Vector3 pos)
    {
        transform.localPosition = pos;
        for (int i = 0; i < locks; i++)
        {
            tk2dSprite aLock = (tk2dSprite)Instantiate(lockSpritePrefab);
            aLock.transform.parent = transform;
            aLock.transform.localPosition = new Vector3((i - (locks - 1) / 2f) * lockSpacing, 0, 0);
            aLock.SetSpriteTo(lockedSpriteName);
            lockSprites.Add(aLock);
        }
    }

    public void UpdateLockDisplay(int unlocked)
    {
        for (int i = shownUnlocked; i < unlocked && i < lockSprites.Count; i++)
        {
            lockSprites[i].SetSpriteTo(unlockedSpriteName);
            iTween.PunchScale(lockSprites[i].gameObject, iTween.Hash("amount", Vector3.one * 0.5f, "time", 0.4f));
        }
        shownUnlocked = Mathf.Max(shownUnlocked, unlocked);

        if (shownUnlocked >= lockSprites.Count)
        {
            StartCoroutine(DismissAfterUnlock());
        }
    }

    IEnumerator DismissAfterUnlock()
    {
        yield return new WaitForSeconds(dismissDelay);
        Destroy(gameObject);
    }

    public void DismissAsIs()
    {
        Destroy(gameObject);
    }
}
