/*
 * Displays one marker on the town panel, either an amenity or a level. The two internal
 * initialisers set PointType, and for a level the described level, and then call DoInitialisation.
 * For the three amenity types, DoInitialisation writes the same caption into the text and its
 * shadow, picks the icon sprite by name and hides every medal sprite. Level points go to
 * ConfigureForLevel instead.
 */
using System;
using UnityEngine;

public class TownPoint : MonoBehaviour
{

    public TownPointType PointType;

    public tk2dTextMesh _oneLineTextMesh;
    public tk2dTextMesh _oneLineTextShadow;

    public tk2dSprite _iconSprite;

    public tk2dSprite _bronzeSprite;
    public tk2dSprite _bronzeOutline;

    public tk2dSprite _silverSprite;
    public tk2dSprite _silverOutline;

    public tk2dSprite _goldSprite;
    public tk2dSprite _goldOutline;

    /// <summary>
    /// Only InitialiseToLevel sets this, so amenity points carry no level.
    /// </summary>
    public LevelDescriptor _levelDescribed;
    public LevelDescriptor LevelDescribed
    {
        get { return _levelDescribed; }
        set { _levelDescribed = value; }
    }

    // Use this for initialization
	void Start ()
	{
	    
	}

    void DoInitialisation()
    {
        switch (PointType)
        {
            
            case TownPointType.Training:
                _oneLineTextMesh.SetText("Train");
                _oneLineTextShadow.SetText("Train");
                // The icon is looked up by a sprite name that must exist in the sprite's
                // collection.
                _iconSprite.spriteId = _iconSprite.GetSpriteIdByName("Train");
                DisableMedals();
                break;
            case TownPointType.Smithy:
                _oneLineTextMesh.SetText("Smithy");
                _oneLineTextShadow.SetText("Smithy");
                _iconSprite.spriteId = _iconSprite.GetSpriteIdByName("Smithy");
                DisableMedals();
                break;
            case TownPointType.Armourer:
                _oneLineTextMesh.SetText("Armoury");
                _oneLineTextShadow.SetText("Armoury");
                _iconSprite.spriteId = _iconSprite.GetSpriteIdByName("Armoury");
                DisableMedals();
                break;
            case TownPointType.Level:
                ConfigureForLevel();
                break;
            // Any other TownPointType value throws, so an amenity list holding an unsupported type
            // stops the panel setup.
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    void ConfigureForLevel()
    {
        

    }

    /// <summary>
    /// Turns off the renderers of both the fill and the outline sprites for all three medal tiers.
    /// </summary>
    void DisableMedals()
    {
        _bronzeOutline.renderer.enabled = false;
        _bronzeSprite.renderer.enabled = false;

        _silverOutline.renderer.enabled = false;
        _silverSprite.renderer.enabled = false;

        _goldOutline.renderer.enabled = false;
        _goldSprite.renderer.enabled = false;
    }

    // Update is called once per frame
	void Update () {
	    
	}

    internal void InitialiseToLevel(LevelDescriptor levelPoint)
    {
        // PointType must be set before DoInitialisation, which switches on it.
        PointType = TownPointType.Level;
        _levelDescribed = levelPoint;
        DoInitialisation();
    }

    internal void InitialiseToAmenity(TownPointType amenity)
    {
        PointType = amenity;
        DoInitialisation();
    }
}
