/*
 * Shows one Dungeon as an entry in a scrolling list. On Start it writes the item name and a fixed
 * difficulty label into its text meshes. It reports its height from the background sprite's
 * renderer bounds, and it marks selection by tinting that background green or back to white.
 */
using UnityEngine;

public class DungeonListItem : ScrollingListItem
{

    public string _itemName;
    public Dungeon _dungeonRepresented;

    public tk2dTextMesh _nameMesh;
    public tk2dTextMesh _difficultyMesh;

    public tk2dSprite _theBackgroundImage;

    public string ItemName { get { return _itemName; } set { _itemName = value; } }
    public Dungeon DungeonRepresented { get { return _dungeonRepresented; } set { _dungeonRepresented = value; } }

    // Use this for initialization
    void Start()
    {
        _nameMesh.SetText(ItemName);
        // The difficulty label is always the literal "NORMAL"; it does not read the represented
        // dungeon's difficulty level.
        _difficultyMesh.SetText("NORMAL");
    }

    // Update is called once per frame
    void Update()
    {

    }

    public override float GetYSize()
    {
        // The height comes from the renderer's world-space bounds, so it includes any scale on the
        // sprite's transform.
        return Mathf.Abs(_theBackgroundImage.renderer.bounds.max.y - _theBackgroundImage.renderer.bounds.min.y);
    }

    public override void Select()
    {
        _theBackgroundImage.GetComponent<tk2dSprite>().color = Color.green;
    }

    public override void Deselect()
    {
        _theBackgroundImage.GetComponent<tk2dSprite>().color = Color.white;
    }
}
