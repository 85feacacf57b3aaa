using System.Collections.Generic;
using UnityEngine;

// The bar drawn over a match a scrolled line would make: laid along the match's direction,
// one tile long per matched tile, following the tiles while the line moves.
public class MatchVis : MonoBehaviour
{
    public ScrollDirection direction;
    public List<Vector3> matchPoints;

    public void init()
    {
        tk2dBaseSprite sprite = GetComponent<tk2dBaseSprite>();
        sprite.scale = direction == ScrollDirection.Horizontal
            ? new Vector3(matchPoints.Count, 1f, 1f)
            : new Vector3(1f, matchPoints.Count, 1f);
        PlaceOnPoints();
    }

    public void UpdatePositions(List<Vector3> newPoints)
    {
        matchPoints = newPoints;
        PlaceOnPoints();
    }

    public void Recycle()
    {
        Destroy(gameObject);
    }

    private void PlaceOnPoints()
    {
        Vector3 middle = (matchPoints[0] + matchPoints[matchPoints.Count - 1]) / 2f;
        transform.position = middle.OnLayer(LayerHelp.MatchVisLayer);
    }
}
