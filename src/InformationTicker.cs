/*
 * Shows a one-line message about the latest attack, item, loot or food event and then fades it
 * out. Each event handler sets the text and colour, resets fadeTime to zero and commits the mesh;
 * Update then holds the message fully visible for 0.6 s and fades it over 0.4 s. Start removes the
 * ticker on layouts that aren't tall, or where its background would stick out above the screen,
 * and subscribes only when it stays.
 */
using System;
using System.Text;
using UnityEngine;

public class InformationTicker : MonoBehaviour
{
    private const float timeToStay = 0.6f;
    private const float timeToFade = 0.4f;
    public tk2dTextMesh informationMesh;
    public EventPublisher theEventPublisher;
    public tk2dSprite backgroundSprite;
    /// <summary>
    /// Starting past the hold and fade times keeps Update from showing anything before the first
    /// event.
    /// </summary>
    private float fadeTime = 4f; 

    // Use this for initialization
    void Start()
    {
        if (!Locator.IsTall)
        {
            Destroy(gameObject);
            return; //only on portrait
        }
        //move up a little bit if it needs
        if (Camera.main.orthographicSize > 111.5f)
        {
            transform.Translate(0,1f,0);
        }
        // Hidden until the first event sets a visible colour.
        informationMesh.color = new Color(0, 0, 0, 0);
        theEventPublisher = ObjectBroker.Get().EventPublisher;

        Vector3 topRight = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth, Camera.main.pixelHeight));
        Debug.Log("top of screen at " + topRight.y + " im at " + (backgroundSprite.renderer.bounds.max.y - 2f));
        // Compares the world-space top of the screen with the background's top edge less 2 units;
        // if the screen ends lower, the ticker is destroyed before any subscription is made.
        if (topRight.y < backgroundSprite.renderer.bounds.max.y - 2f)
        {
            Destroy(gameObject);
            return;
        }

        theEventPublisher.AttackResult += theEventPublisher_AttackResult;
        theEventPublisher.FoodEaten += theEventPublisher_FoodEaten;
        theEventPublisher.ItemFound += theEventPublisher_ItemFound;
        theEventPublisher.LootFound += theEventPublisher_LootFound;
    }

    void theEventPublisher_LootFound(object sender, EventArgs<RoomChestLoot> e)
    {
        informationMesh.color = Color.white;
        fadeTime = 0f;
        informationMesh.text = "Found " + e.TheValue.LootName + " (" + e.TheValue.GoldReward + " Gold)";
        informationMesh.Commit();
    }

    void theEventPublisher_ItemFound(object sender, ItemFoundEventArgs e)
    {
        informationMesh.color = Color.white;
        fadeTime = 0f; 
        informationMesh.text = "Found " + e.Item.ItemName;
        informationMesh.Commit();
    }

    void theEventPublisher_FoodEaten(object sender, EventArgs<FoodEffect> e)
    {
        informationMesh.color = Color.white;
        fadeTime = 0f;
        informationMesh.text = "*chomp*";
        informationMesh.Commit();
    }

    void theEventPublisher_AttackResult(object sender, AttackResultEventArgs e)
    {
        var theColour = Color.white;

        // The colour follows the special effect: blue for freeze, red for critical hits, green for
        // poison, white otherwise.
        if (e.specialEffect == AttackSpecialEffect.Freeze)
        {
            theColour = new Color(.4f, .4f, 1f);
        }
        if (e.specialEffect == AttackSpecialEffect.CriticalHit)
        {
            theColour = new Color(1, .2f, .2f);
        }
        if (e.specialEffect == AttackSpecialEffect.Poison)
        {
            theColour = new Color(.2f, 1, .2f);
        }

        informationMesh.color = theColour;
        fadeTime = 0f;

        StringBuilder stringResult = new StringBuilder();
        var mobName = string.Empty;
        // A missing mob reference leaves the name empty, so the message still builds.
        if (e.mobReference != null)
        {
            mobName = e.mobReference.MobName;
        }
        if (e.PlayerAttack)
        {
            stringResult.Append("Player ");
        }
        else
        {
            stringResult.Append(mobName);
            stringResult.Append(" ");
        }

        // Builds attacker, verb, target and damage; e.g. a player critical hit of 12 on a Rat with
        // 3 absorbed reads "Player crits Rat for 12 (3 absorbed)". A value outside these four
        // cases throws after the colour and timer were reset but before the text is replaced.
        switch (e.specialEffect)
        {
            case AttackSpecialEffect.None:
                stringResult.Append("attacks ");
                break;
            case AttackSpecialEffect.CriticalHit:
                stringResult.Append("crits ");
                break;
            case AttackSpecialEffect.Freeze:
                stringResult.Append("freezes ");
                break;
            case AttackSpecialEffect.Poison:
                stringResult.Append("poisions ");
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        if (e.PlayerAttack)
        {
            stringResult.Append(mobName);
        }
        else
        {
            stringResult.Append("Player");
        }
        stringResult.Append(" for ");
        stringResult.Append(e.DamageAmount);
        if (e.absorbed != 0)
        {
            stringResult.Append(" (");
            stringResult.Append(e.absorbed);
            stringResult.Append(" absorbed)");
        }
        
        informationMesh.text = stringResult.ToString();
        informationMesh.Commit();
    }

    void Update()
    {
        fadeTime += Time.deltaTime;
        if (fadeTime > timeToStay)
        {
            // E.g. at fadeTime 0.8 the fade fraction is (0.8 - 0.6) / 0.4 = 0.5, giving alpha 0.5;
            // Lerp clamps past 1, so alpha stays 0 from 1 s on.
            var fadeDiff = Mathf.Max(0f, (fadeTime - timeToStay) / timeToFade);

            float alpha = Mathf.Lerp(1, 0f, fadeDiff);
            // Only rewrites and commits the mesh when the alpha changes, so a fully faded ticker
            // makes no Commit call each frame.
            if (alpha != informationMesh.color.a)
            {
                //oh, unity
                informationMesh.color = new Color(informationMesh.color.r, 
                                                  informationMesh.color.g,
                                                  informationMesh.color.b, 
                                                  alpha);
                informationMesh.Commit();
            }
        }
    }
}
