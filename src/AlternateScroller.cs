using UnityEngine;

// Marks a line that is being scrolled by hand. While one exists the board's cells and the
// tiles' own coordinates disagree on purpose, so BoardWatcher stands down.
public class AlternateScroller : MonoBehaviour
{
}
