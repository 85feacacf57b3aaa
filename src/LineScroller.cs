/*
 * Moves one row or column of grid objects along a single axis, wrapping items from one end to the
 * other so the line scrolls endlessly. TakeItems reparents the items under the scroller and adds a
 * buffer sprite at each end that shows the item from the opposite end. Each move goes through
 * UpdatePosition, which breaks long moves into short steps. Every step moves the transform, and
 * SyncPosition checks which stored endpoint the scroll pointer is nearest. When that endpoint
 * changes, SyncBuffers carries one item to the other end, the list is re-sorted and renumbered,
 * and tentative matches are recalculated and drawn; SeekToEnd and SeekHome tween the line and then
 * run a callback.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public enum ScrollDirection
{
	Horizontal,
	Vertical
}

public class LineScroller : MonoBehaviour
{
	public ScrollDirection _lineScrollDirection;
	public ScrollDirection LineScrollDirection
	{
		get
		{
			return _lineScrollDirection;
		}
		set
		{
			_lineScrollDirection = value;
		}
	}
	
	public Vector3 _startPosition;
	public Vector3 StartPosition
	{
		get
		{
			return _startPosition;
		}
		set
		{
			_startPosition = value;
		}
	}
	
	/// <summary>
	/// World positions of the real items, taken when TakeItems runs. GetClosestEndpointFor snaps to
	/// these, and they are not updated when items move.
	/// </summary>
	public List<Vector3> validEndPoints = new List<Vector3>();
	
	// Contains the objects in this line, including the *hidden* ones at each end to ensure the 
	// transition is as smooth as possible.
	public List<GameObject> containedItems;
	public List<GameObject> realItems;
	
	public tk2dSprite lineScollerMobPrefab;
	
	public tk2dSprite firstBuffer;
    public tk2dSprite secondBuffer;
	
	public Vector3 leftThreshold;
	public Vector3 bottomThreshold;

	public Vector3 spaceBetweenItems;
	
	public Vector3 scrollPointersCurrentClosest;
	public Vector3 scrollPointerStartPosition;

	// The marker at the end of the chain that indicates the part of the line that will be matched when we finish scrolling.
	public GameObject scrollPointer;
	
	public MatchVis _matchVisPrefab;
	
	public MatchHelper _matchHelper;
	
	/// <summary>
	/// Tentative matches from the last recalculation, each with its on-screen marker; emptied by
	/// ClearMatchVis.
	/// </summary>
	public Dictionary<Match, MatchVis> currentMatches = new Dictionary<Match, MatchVis>();
	
	private Vector3 lastPosition;

	private float soundTimeout = 0.1f;
	public float timeSinceLastCheck = 1f;

	public float movementSinceLastClick = 0f;

	/// <summary>
	/// Largest step that UpdatePosition passes to ProcessUpdatedPosition, so a long move is
	/// processed as a series of short ones.
	/// </summary>
	private float interpDistance = 12f;
	
	private Action theCallback;
	
	public GridObject startObject;

	public ParticleSystem lineScrollerBackgroundPrefab;
	public ParticleSystem myParticles;
	
	/* Take a list of objects and create a new LineScroller object that holds them. */
	internal void TakeItems(List<GridObject> list, GridObject newStartObject, Vector3 originalStartPosition, Vector3 afterDecisionPosition)
	{
		this._matchHelper = this.GetObjectOfType<MatchHelper>();
		
		this.startObject = newStartObject;
		
		//this *should* be the starting point: we want the scroller to start on the same line as the first, selected, item.
		lastPosition = originalStartPosition;
		
		// Turn <list[0], list[1]> into <buffer, [0], [1]>
		realItems = new List<GameObject>();

		// Spacing comes from the first two items, so the list needs at least two items, evenly
		// spaced along the scroll axis. Only the axis component is kept.
		spaceBetweenItems = LineScrollDirection == ScrollDirection.Vertical ? new Vector3(0, Mathf.Abs(list[1].transform.position.y-list[0].transform.position.y), 0) : new Vector3(Mathf.Abs(list[1].transform.position.x-list[0].transform.position.x), 0, 0);
		
		firstBuffer = (tk2dSprite)Instantiate(lineScollerMobPrefab);
		// The first buffer sits one spacing before the first item, and the second buffer one
		// spacing after the last.
		var cBuff = list[0].transform.position - spaceBetweenItems;
		firstBuffer.transform.position = cBuff;
		firstBuffer.transform.parent = this.transform;
		// containedItems is appended to here rather than created, so it must already exist. It
		// ends up ordered as buffer, real items, buffer.
		this.containedItems.Add(firstBuffer.gameObject);
		
		// buff, [0], [1]
		foreach (var g in list)
		{
			if(g==null)
			{
				Debug.Log("g is null?");
			}
			
			validEndPoints.Add(g.transform.position);
			
			g.transform.parent = transform;
			containedItems.Add(g.gameObject);
			realItems.Add(g.gameObject);
		}
		
		// Index 4 needs at least five items. The value is replaced by the GetClosestEndpointFor
		// call after both buffers are placed.
		scrollPointersCurrentClosest = validEndPoints[4];
		// SeekHome later tweens back to this position.
		scrollPointerStartPosition = scrollPointer.transform.position;
		
		// buff, [0], [1], buff
		secondBuffer = (tk2dSprite)Instantiate(lineScollerMobPrefab);
		var eBuff = list[list.Count-1].transform.position + spaceBetweenItems;
		secondBuffer.transform.position = eBuff;
		secondBuffer.transform.parent = this.transform;
		this.containedItems.Add(secondBuffer.gameObject);
		
		// buff, [0], [1], buff. id'd right now.
		scrollPointersCurrentClosest = GetClosestEndpointFor(scrollPointer.transform.position);
		
		SetBufferImages();

		// Send us to the place where we described the transition.
		UpdatePosition(afterDecisionPosition);
	}
	
	internal void UpdatePosition (Vector3 newPosition)
	{
		var newPositions = new List<Vector3>();
		
		if(LineScrollDirection == ScrollDirection.Vertical)
		{
			var distance = Math.Abs(newPosition.y-lastPosition.y);
			// Convert.ToInt32 rounds to nearest, with halves going to even. Moving up from 0 to
			// 46: 46/12 = 3.83 gives 4 steps at 12, 24, 36 and 48, the last clamped to 46, then 46
			// again as the final position. For 30, 2.5 rounds to 2, giving 12, 24, then 30.
			var interps = Convert.ToInt32(distance/interpDistance);
			for (int ii=0; ii < interps; ii++)
			{
				// Work out up, downness.
				var step = newPosition.y > lastPosition.y ? lastPosition + ((Vector3.up)*(interpDistance*(ii+1))) : lastPosition - ((Vector3.up)*(interpDistance*(ii+1)));
				
				// Clamp it 
				if(newPosition.y > lastPosition.y) step.y = Mathf.Min(newPosition.y, step.y);
				else step.y = Mathf.Max(newPosition.y, step.y);
				
				newPositions.Add(step);
			}
			
			// Add final position;
			newPositions.Add(newPosition);
			
			foreach (var pos in newPositions)
			{
				this.ProcessUpdatedPosition(pos);
			}
			
			// lastPosition is only set here and in TakeItems, so the next call steps from this
			// target.
			this.lastPosition = newPosition;
		}
			
		if(LineScrollDirection == ScrollDirection.Horizontal)
		{
			var distance = Math.Abs(newPosition.x-lastPosition.x);
			var interps = Convert.ToInt32(distance/interpDistance);
			
			for (int ii=0; ii < interps; ii++)
			{
				var step = newPosition.x > lastPosition.x ? lastPosition + ((Vector3.right)*(interpDistance*(ii+1))) : lastPosition - ((Vector3.right)*(interpDistance*(ii+1)));
					
				if(newPosition.x > lastPosition.x) 
					step.x = Mathf.Min(newPosition.x, step.x);
				else 
					step.x = Mathf.Max(newPosition.x, step.x);
				
				newPositions.Add(step);
			}
			
			// Add final position;
			newPositions.Add(newPosition);
			
			foreach (var pos in newPositions)
			{
				this.ProcessUpdatedPosition(pos);
			}
			
			this.lastPosition = newPosition;
		}

		// The target is processed once more. The transform is already there, so this adds no
		// movement but runs SyncPosition again.
		ProcessUpdatedPosition (newPosition);

	}

	private void ProcessUpdatedPosition( Vector3 newPosition)
	{
		if(LineScrollDirection == ScrollDirection.Horizontal)
		{
			// Only the scroll axis is taken from the input; the other coordinates stay where the
			// line already is.
			newPosition = new Vector3(newPosition.x, this.transform.position.y, this.transform.position.z);
		}
		else
		{
			newPosition = new Vector3(this.transform.position.x, newPosition.y, this.transform.position.z);
		}

		movementSinceLastClick += Math.Abs(Vector3.Distance(this.transform.position, newPosition));
		// A click sounds every 15 units of travel. The counter resets to 0, so any travel beyond
		// 15 is dropped.
		if(movementSinceLastClick >= 15)
		{
			this.movementSinceLastClick = 0;
			Jukebox.Get().PlayScrollClick();
		}

		this.transform.position = newPosition;
		this.SyncPosition();
	}

	internal void SyncPosition()
	{
		var wrapped = this.WrapScrollPointer();
		
		// Detect end changes
		var newClosest = this.GetClosestEndpointFor(scrollPointer.transform.position);
		
		if(scrollPointersCurrentClosest != newClosest)
		{
			// additive is true when the new endpoint lies further right, or further up, than the
			// old one.
			var additive = LineScrollDirection == ScrollDirection.Horizontal ? (newClosest.x > scrollPointersCurrentClosest.x) : (newClosest.y > scrollPointersCurrentClosest.y);
			
			// Either we've wrapping the 'wrong' way, relatively speaking, or we've just changed buffers.
			if(wrapped) additive = !additive;
			
			this.SyncBuffers(additive);
			this.RecalculateTentativeMatches();
			// Stored after the swap so the next comparison starts from this endpoint.
			this.scrollPointersCurrentClosest = newClosest;
		}
		
		// Sync MatchVis positions for current matches.
		foreach (var kv in this.currentMatches)
		{
			// Markers are moved to their tiles on every sync, because the tiles move with the
			// scroller.
			var positions = kv.Key.matchedTiles.Select(point => point.transform.position).ToList();
			kv.Value.UpdatePositions(positions);
		}
	}
	
	// Returns true if we had to wrap
	private bool WrapScrollPointer()
	{
		// right
		if(this.scrollPointer.transform.position.x>64)
		{
			scrollPointer.transform.position = new Vector3(-64+(scrollPointer.transform.position.x-64), scrollPointer.transform.position.y, scrollPointer.transform.position.z);
			return true;
		}
		
		// left
		if(this.scrollPointer.transform.position.x<-64)
		{
			scrollPointer.transform.position = new Vector3(64+(scrollPointer.transform.position.x+64), scrollPointer.transform.position.y, scrollPointer.transform.position.z);
			return true;
		}
		
		
		// top
		if(this.scrollPointer.transform.position.y>50)
		{
			scrollPointer.transform.position = new Vector3(scrollPointer.transform.position.x, -97+(scrollPointer.transform.position.y-50), scrollPointer.transform.position.z);
			return true;
		}
		
		// bottom
		if(this.scrollPointer.transform.position.y<-97)
		{
			scrollPointer.transform.position = new Vector3(scrollPointer.transform.position.x, 50+(scrollPointer.transform.position.y+97), scrollPointer.transform.position.z);
			return true;
		}
		
		return false;
	}

	private void RecalculateTentativeMatches(bool invisible = false)
	{
		this.ClearMatchVis();
		
		// GetActualItems re-sorts and renumbers the items first, so matches are found on the
		// current order.
		var newMatches = _matchHelper.GetTentativeMatches(this.GetActualItems(), LineScrollDirection, 0);

		// This is an ugly hack, but to stop us having the wrong match position we just bail out of visualising this.
		if(invisible)
			return;
		
		// Reached only when invisible is false. With invisible set, old markers are cleared and
		// none are made, so currentMatches stays empty and HasValidMatches returns false until the
		// next recalculation.
		foreach (var vM in newMatches)
		{
			var matchVis = (MatchVis)Instantiate(_matchVisPrefab);
			var vMTilePositions = vM.matchedTiles.Select(elements => elements.transform.position);
			// Markers are drawn in the direction that crosses the scroll direction.
			matchVis.direction = LineScrollDirection == ScrollDirection.Horizontal ? ScrollDirection.Vertical : ScrollDirection.Horizontal;
			matchVis.matchPoints = vMTilePositions.ToList();

			matchVis.init();
			currentMatches.Add(vM, matchVis);
		}
	}
	
	private void ClearMatchVis()
	{
		foreach (var m in this.currentMatches.Values)
		{
			// Each marker is recycled before the dictionary is cleared, so no entry outlives its
			// marker.
			m.Recycle();
		}
		this.currentMatches.Clear();
	}
	
	public void SetBufferImages()
	{
		// Each buffer mirrors the real item at the opposite end: the first shows the last real
		// item (Count-2), and the second shows the first (index 1). An item leaving one end is
		// therefore already visible entering the other. This needs containedItems in buffer-first
		// order.
		this.firstBuffer.spriteId = this.containedItems[this.containedItems.Count-2].GetComponent<tk2dSprite>().spriteId;
		this.secondBuffer.spriteId = this.containedItems[1].GetComponent<tk2dSprite>().spriteId;
	}
	
	/// <summary>
	/// With negative true, the last real item moves to the first buffer's spot and both buffers
	/// shift back; with it false, the first real item moves past the end instead. Both axes use the
	/// same steps; only UpdateListOrder's sort axis differs.
	/// </summary>
	public void SyncBuffers(bool negative)
	{
		var didSwap = false;
		
		if(LineScrollDirection==ScrollDirection.Horizontal)
		{
			if(negative)
			{
				// swap 2ndlast and last=>buffer
				var swapped = containedItems[containedItems.Count-2].GetComponent<tk2dSprite>();
				// Example, horizontal with spacing 10, items at 0 to 40 and buffers at -10 and 50:
				// the item at 40 moves to -10, the first buffer to -20 and the second buffer to
				// 40.
				var cachedPosition = swapped.transform.position;
				swapped.transform.position = firstBuffer.transform.position;
				this.firstBuffer.transform.position = swapped.transform.position-spaceBetweenItems;
				this.secondBuffer.transform.position = cachedPosition;
				
				didSwap = true;
			}
			else
			{
				var swapped = containedItems[1].GetComponent<tk2dSprite>();
				var cachedPosition = swapped.transform.position;
				swapped.transform.position = secondBuffer.transform.position;
				this.secondBuffer.transform.position = swapped.transform.position+spaceBetweenItems;
				this.firstBuffer.transform.position = cachedPosition;
				
				didSwap = true;
			}
		}
		
		if(LineScrollDirection==ScrollDirection.Vertical)
		{
			if(negative)
			{
				// swap 2ndlast and last=>buffer
				var swapped = containedItems[containedItems.Count-2].GetComponent<tk2dSprite>();
				var cachedPosition = swapped.transform.position;
				swapped.transform.position = firstBuffer.transform.position;
				this.firstBuffer.transform.position = swapped.transform.position-spaceBetweenItems;
				this.secondBuffer.transform.position = cachedPosition;
				
				didSwap = true;
			}
			else
			{
				var swapped = containedItems[1].GetComponent<tk2dSprite>();
				var cachedPosition = swapped.transform.position;
				swapped.transform.position = secondBuffer.transform.position;
				this.secondBuffer.transform.position = swapped.transform.position+spaceBetweenItems;
				this.firstBuffer.transform.position = cachedPosition;

				didSwap = true;
			}
		}
		
		if(!didSwap)
			return;
		
		// Re-sorting restores buffer-first order and renumbers grid coordinates, and only then are
		// the buffer images refreshed from the new ends.
		UpdateListOrder();
		SetBufferImages();
	}
	
	private Vector3 GetClosestEndpointFor(Vector3 forItem)
	{
		var closestKey = Vector3.zero;
		// 9999 serves as the starting distance. Only the scroll-axis distance counts, ties keep
		// the earlier endpoint, and an empty list returns Vector3.zero.
		var closestDiff = 9999f;
		
		foreach (var item in this.validEndPoints)
		{
			var diff = LineScrollDirection == ScrollDirection.Horizontal ? Math.Abs(forItem.x-item.x) : Math.Abs(forItem.y-item.y);
			if(diff < closestDiff)
			{
				closestKey = item;
				closestDiff = diff;
			}
		}
		
		return closestKey;
	}

	private void UpdateListOrder()
	{
		if(LineScrollDirection==ScrollDirection.Horizontal)
		{
			// Sorting by position puts the buffers at index 0 and Count-1 as long as they lie
			// outside the real items.
			this.containedItems = this.containedItems.OrderBy(c=>c.transform.position.x).ToList();
		}
		else
		{
			this.containedItems = this.containedItems.OrderBy(c=>c.transform.position.y).ToList();
		}
		
		// With five real items, indices 1 to 5 become grid coordinates 0 to 4. The buffers at both
		// ends are skipped.
		for (int ii = 1; ii < containedItems.Count-1; ii++) 
		{
			var g = containedItems[ii].GetComponent<GridObject>();
			
			// We offset it, because there's (always?) a buffer at the start.
			if(LineScrollDirection == ScrollDirection.Horizontal)
				g.CurrentX = ii-1;
			else 
				g.CurrentY = ii-1;
		}
	}
	
	internal void SeekToEnd(Action callback)
	{
		this.theCallback = callback;
		
		this.ClearMatchVis();
		
		// Snaps the line so containedItems[4] lands on its nearest stored endpoint. delta is the
		// remaining offset, which is moved at speed 20 before DoCallback runs. Needs at least five
		// entries.
		var newEndpoint = GetClosestEndpointFor(containedItems[4].transform.position);
		
		//first one is buffer, 4th (for a 5lined) will be the end.
		var delta = newEndpoint - containedItems[4].transform.position;

		iTween.MoveBy(this.gameObject, iTween.Hash("amount", delta, "speed", 20.0f, "oncomplete", "DoCallback", "oncompletarget", this.gameObject));
	}

	public void DoCallback()
	{
		// Syncs once more at the final position, so a last endpoint change is handled before the
		// matches are recalculated and the callback runs.
		this.SyncPosition();
		this.RecalculateTentativeMatches(true);
		theCallback();
	}
	
	internal List<GridObject> GetActualItems()
	{
		this.UpdateListOrder();
		
		var returnList = new List<GridObject>();
		// Skips index 0 and the last index, which are the buffers.
		for (int ii = 1; ii < containedItems.Count-1; ii++) 
		{
			GridObject s = containedItems[ii].GetComponent<GridObject>();
			returnList.Add(s);
		}
		
		return returnList;
	}
	
	
	public Action homeCallback;
	
	internal void SeekHome(Action OnSeekHomeComplete)
	{
		// Tweens the scroller itself to where the scroll pointer stood when TakeItems ran.
		var iniPosition = scrollPointerStartPosition;
		this.homeCallback = OnSeekHomeComplete; 
		
		iTween.MoveTo(this.gameObject, iTween.Hash( 
		                                           "position", iniPosition, 
		                                           "speed", 180,
		                                           "oncompletetarget", this.gameObject, 
		                                           "oncomplete", "SeekHomeComplete", 
		                                           "onupdate", "SeekHomeUpdate",
		                                           "onupdatetarget", this.gameObject));
	}
	
	public void SeekHomeComplete()
	{
		this.homeCallback();
	}
	
	public void SeekHomeUpdate()
	{
		// Passes each tween frame through UpdatePosition, so wrapping, buffers and markers follow
		// the animated move using the same stepping.
		UpdatePosition(this.transform.position);
	}
	
	internal bool HasValidMatches()
	{
		return currentMatches.Count > 0;
	}
	
	public Vector3 lastScrollPointerPosition = new Vector3(0,0,0);
	public void Update()
	{
		// Every 0.1 seconds the pointer position is compared with the last one and recorded;
		// nothing else happens on a change.
		this.timeSinceLastCheck += Time.deltaTime;

		if(this.timeSinceLastCheck > this.soundTimeout)
		{
			this.timeSinceLastCheck = 0f;
			if(!(this.lastScrollPointerPosition == this.scrollPointer.transform.position))
			{
				// Then we've moved.
				this.lastScrollPointerPosition = this.scrollPointer.transform.position;
			}
		}
	}
	
	void OnDestroy()
	{
	}
}
