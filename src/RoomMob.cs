/*
 * Runs one enemy placed in a room: RoomGenerator hands it an InactiveRoomMob through Initialise
 * before Start reads that data for sprite, health, attack interval and reward lookup. Each frame
 * Update applies pending death, ticks freeze and poison, and calls DoAttack when the attack timer
 * expires; ranged mobs in range launch a projectile, others play a lunge tween whose completion
 * publishes melee damage, the lunge only after Activate. Sword and ring matches become player
 * attack commands, and incoming damage arrives through TakeDamage, which scales it, applies
 * effects and may kill. DoDeath sets Handled, publishes kill and achievement events, grants
 * experience and score, and shows loot.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class RoomMob : RoomComponent
{
    #region References

    public EventPublisher _theEventPublisher;
    #endregion

    /// <summary>
    /// Set by Activate; it gates only the melee lunge, while the attack timer and ranged shots run
    /// from the first Update.
    /// </summary>
    public bool leactive = false;

    //Timing
    public int timeBetweenAttacksMin;
    public int timeBetweenAttacksMax;

    //Health
    public int currentHealth;
    public int maxHealth;

    //Timers
    public float timeSinceLastAttack;
    public float timeBeforeNextAttack;

    //Rendering
    public tk2dSprite mobSprite;

    public InactiveRoomMob _baseMob;

    public MobHealthBar healthBar;
    public ItemRoller _itemRoller;
    public InGameCharacterBase _theCharacter;

    public ParabolicMovement ArrowPrefab;

    //damage stuff
    public DamageNotification _damagePrefab;

    public Player _thePlayer;
    public BattlefieldFilter filter;

    public int _hitsTaken;

    public GameDirector _gameDirector;


    public string preDefinedRewardName;
    public InactiveInventoryItem predefinedReward;

    /// <summary>
    /// Achievement flags: each starts true, TakeDamage clears the ones an incoming hit rules out,
    /// and DoDeath reads them.
    /// </summary>
    public bool _onlySwordsAndAxesUsed = true;
    public bool _onlyOrbsAndStavesUsed = true;
    public bool _onlyOrbsUsed = true;


    //MAGIC
    public float freezeTime;
    public float poisonTime;
    public float poisonDamageToTake;

    /// <summary>
    /// Lunge tween settings: the mob moves by -attackOffset over attackTime, holds for waitTime,
    /// then moves back over retractTime.
    /// </summary>
    public Vector3 attackOffset;
    public float attackTime;
    public float waitTime;
    public float retractTime;
    #region Base Override




    private void Start()
    {
        _theEventPublisher = this.GetObjectOfType<EventPublisher>();
        _gameDirector = ObjectBroker.Get().StandardGameDirectorOnlyCallIfYouAreSure;
        _thePlayer = ObjectBroker.Get().ThePlayer;
        // The base interval is stretched by the armour's countdown modifier: an interval of 4 with
        // a modifier of 0.25 gives 4 + 1 = 5 seconds between attacks.
        timeBeforeNextAttack = _baseMob.TimeBetweenAttacks + (_baseMob.TimeBetweenAttacks * _thePlayer.Armour.GetCountdownModifier());
   
        _itemRoller = this.GetObjectOfType<ItemRoller>();
        _theCharacter = ObjectBroker.Get().TheCharacter;
        filter = ObjectBroker.Get().BattlefieldFilter;
       
       

        mobSprite.SetSpriteTo(_baseMob.SpriteName);
        // Health and max health both pass the base hit points through the battlefield filter, so
        // the bar starts full.
        currentHealth = filter.MobHealth( _baseMob.HitPoints);
        maxHealth = filter.MobHealth( _baseMob.HitPoints);
        healthBar.init();
        healthBar.gameObject.SetActiveRecursively(false);


        if (preDefinedRewardName != string.Empty)
        {
            // Find returns null when no item has this name; DoDeath then grants no loot instead of
            // rolling one.
            predefinedReward = this.GetObjectOfType<Database>()._allInventoryItems.Find(o => o.ItemName == preDefinedRewardName);

        }

    }

    #region Magic
    public float maxRangedAttackDistance;
    public float minRangedAttackDistance;
    private void Update()
    {
        // Order matters: nothing runs after level completion or once handled, and health at or
        // below zero, including from poison on the previous frame, triggers death before any timer
        // ticks.
        if (_gameDirector.levelComplete)
            return;

        if (Handled)
            return;

        if (currentHealth <= 0)
        {
            DoDeath();
            return;
        }

        if (freezeTime > 0)
        {
            freezeTime -= Time.deltaTime;
            freezeTime = Mathf.Max(freezeTime, 0);
            // The clamp makes the exact zero test reachable, so colours are restored on the frame
            // the freeze ends.
            if (freezeTime == 0)
            {
                SetMobColor();
            }
        }

        if (poisonTime > 0)
        {
            poisonTime -= Time.deltaTime;
            poisonTime = Mathf.Max(poisonTime, 0);

            // Poison deals 5% of the base, unfiltered hit points per second, banked until above 1,
            // then applied rounded with the remainder dropped: with 100 hit points and 0.02 s
            // frames each frame adds 0.1, and the eleventh frame applies Convert.ToInt32(1.1) = 1.
            poisonDamageToTake += _baseMob.HitPoints*Time.deltaTime/20;
            if (poisonDamageToTake > 1)
            {
                currentHealth -= Convert.ToInt32(poisonDamageToTake);
                if (currentHealth <= 0)
                {
                    // Only the poison kill event fires here; the death itself happens at the start
                    // of the next Update.
                    _theEventPublisher.FireMobKilledWithPoision();
                }
                healthBar.SetHealth(currentHealth, maxHealth);

                poisonDamageToTake = 0;
            }
            

            if (poisonTime == 0)
            {
                poisonDamageToTake = 0;
                SetMobColor();
            }

        }

        // Freezing pauses the attack timer, while the poison above keeps ticking.
        if (freezeTime > 0) return;

        timeSinceLastAttack += Time.deltaTime;

        // The timer resets after every attack, including a lunge skipped because the mob is not
        // yet active.
        if (timeSinceLastAttack >= timeBeforeNextAttack)
        {
            
            DoAttack();
            timeSinceLastAttack = 0f;
        }
    }
    #endregion

    #endregion

    #region Animation
    public void DoAttack()
    {
       
        
        if (Handled)
            return;

        float distance = Vector3.Distance(transform.position, _theCharacter.transform.position);

        // A ranged mob out of range falls through to the melee lunge. The projectile aims five
        // units above the character and carries the mob data.
        if (_baseMob.IsRanged && distance < maxRangedAttackDistance)
        {
            var arrowObject = (ParabolicMovement)Instantiate(ArrowPrefab);
            arrowObject.transform.position = transform.position;
            arrowObject.Target = _theCharacter.transform.position + (Vector3.up * 5);
            arrowObject.GetComponent<Projectile>().MobType = _baseMob;
            arrowObject.DoAnimation(_baseMob);
            return;
        }

        
      

        if (leactive)
        {
            // Both tweens start now; the second is delayed by attackTime + waitTime so the return
            // follows the hold, and only the first calls back to AttackAnimationComplete.
            iTween.MoveBy(gameObject, iTween.Hash("amount", -attackOffset, "time", attackTime, "oncomplete", "AttackAnimationComplete", "oncompletetarget", base.gameObject));
            iTween.MoveBy(gameObject, iTween.Hash("amount", attackOffset, "time", retractTime, "delay", attackTime + waitTime));
        }

       
    }

    public void AttackAnimationComplete()
    {
        // Integer Random.Range excludes its maximum, hence the + 1: filtered damage of 3 to 5
        // rolls 3, 4 or 5. The result then passes the non-projectile filter before being
        // published.
        int damageBase = UnityEngine.Random.Range(filter.MobDamage(_baseMob.MinDamage), filter.MobDamage(_baseMob.MaxDamage) + 1);
        damageBase = filter.NonProjectileDamage(damageBase);
        
        _theEventPublisher.FireMobAttack(damageBase);
        
    }
    #endregion


    #region Attack Animation




    public override void Activate()
    {
        leactive = true;
    }

    internal void TakeDamage(int damage, AttackSource source, AttackSpecialEffect effect, MatchSource mSource, bool orbSource, bool skipSound = false)
    {
        if (!skipSound)
        {
            Jukebox.Get().PlayAttack(source);
            // Sword hits on mobs with a physical modifier below 0.7 play a second, flagged attack
            // sound.
            if (_baseMob.PhysicalModifier < .7f && source == AttackSource.Sword)
            {
                Jukebox.Get().PlayAttack(source, true);
            }
        }

        _hitsTaken++;
        bool gonnaDie = false;

        if (!orbSource)
        {
            _onlyOrbsUsed = false;
        }

        // The 200-damage check uses the incoming value, before any of the modifiers below.
        if (damage >= 200)
        {
            _theEventPublisher.FireTwoHundredDamageWithOneAttack();
        }


        // Sword damage scales by the physical modifier and staff damage by the magical one,
        // rounded by Convert.ToInt32: 40 at 0.5 becomes 20. Each source also clears the flag for
        // the opposite weapon class.
        if (source == AttackSource.Sword)
        {
            damage = Convert.ToInt32(_baseMob.PhysicalModifier*damage);
            _onlyOrbsAndStavesUsed = false;
        }

        if (source == AttackSource.Staff)
        {
            damage = Convert.ToInt32(_baseMob.MagicalModifier * damage);
            _onlySwordsAndAxesUsed = false;
     
        }

        // Critical, then status effects, then the boss modifier apply in this order; the health
        // subtraction may take health below zero.
        if (effect == AttackSpecialEffect.CriticalHit)
        {
           damage *= filter.CriticalDamageModifier();
        }

        HandleMagicEffect(effect);

        if (_baseMob.IsBoss)
        {
            damage = Convert.ToInt32(damage * filter.BossDamageModifier());
        }
        currentHealth -=damage;
       

        // The published result carries the final damage after all modifiers.
        _theEventPublisher.FireAttackResult(true, damage, effect, 0, _baseMob);
        

        if (currentHealth <= 0)
        {
            gonnaDie = true;
        }

        if (currentHealth <= 0 && mSource == MatchSource.ScrollTransform)
        {
            _theEventPublisher.FireMobKilledWithScroll();
        }

        
        // No floating number appears for zero damage; it is placed on the corridor notification
        // layer, 15 units below the mob.
        if (damage != 0)
        {
            DamageNotification aDmgNotif = (DamageNotification)Instantiate(_damagePrefab);
            aDmgNotif.transform.position = transform.position.OnLayer(LayerHelp.CorridorNotificationLayer) + new Vector3(0, -15, .2f);
            aDmgNotif.Go(damage, effect);
        }

        // The health bar stays hidden from Start until the first hit.
        if (healthBar.gameObject.active == false)
        {
            healthBar.gameObject.SetActiveRecursively(true);
        }

        healthBar.SetHealth(currentHealth, maxHealth);

        // Handled is set here so Update does not run DoDeath a second time.
        if (gonnaDie)
        {
            Handled = true;
            DoDeath();

        }



    }

    private void HandleMagicEffect(AttackSpecialEffect effect)
    {
        // Freeze and poison stack: the new length adds to what remains, and for bosses the whole
        // total is then cut to 60%, so 4 seconds left plus a filtered length of 10 gives 14, then
        // 8.4.
        if (effect == AttackSpecialEffect.Freeze)
        {
            freezeTime += filter.StaffEffectLength(10f);
            if (_baseMob.IsBoss)
            {
                freezeTime *= .6f;
            }
            SetMobColor();
            Jukebox.Get().PlayFreze();
        }
        if (effect == AttackSpecialEffect.Poison)
        {
            poisonTime += filter.StaffEffectLength(10f);
            if (_baseMob.IsBoss)
            {
                poisonTime *= .6f;
            }
            SetMobColor();
            Jukebox.Get().PlayPoision();
        }
    }

    private void SetMobColor()
    {
        // The health bar turns green while poisoned; the mob sprite shows blue for freeze ahead of
        // green for poison, and white when neither is active.
        if (poisonTime > 0)
            healthBar._healthSprite.color = Color.green;
        else
            healthBar._healthSprite.color = Color.red;

        if (freezeTime > 0)
            mobSprite.color = Color.blue;
        else if (poisonTime > 0)
        {
            mobSprite.color = Color.green;
        }
            
        else
            mobSprite.color = Color.white;
    }
    #endregion

    #region Death
    private void DoDeath()
    {
        Handled = true;
        mobSprite.SetSpriteTo(_baseMob.DeadSprite);
        _theEventPublisher.FireMobKilled(_baseMob);

        //Achievement Triggers
        if (_baseMob.IsBoss)
            _theEventPublisher.FireBossMobKilled();

        // Progress below 15 counts as a kill made just in time.
        if (_gameDirector.currentProgress < 15f)
        {
            _theEventPublisher.FireMobKilledJustInTime();
        }

        if (_hitsTaken == 1)
            _theEventPublisher.FireMobKilledInOneHit();

        if (_baseMob.IsRanged && _onlySwordsAndAxesUsed)
        {
            _theEventPublisher.FireRangedMobKilledUsingOnlySwordsAndAxes();
        }

        // A physical modifier below 0.99 marks the mob as armoured for this achievement.
        if (_baseMob.PhysicalModifier < .99f && _onlyOrbsAndStavesUsed)
        {
            _theEventPublisher.FireArmouredMobKilledWithOnlyOrbsAndStaves();
        }

        if (_onlyOrbsUsed)
        {
            _theEventPublisher.FireMobKilledUsingOnlyOrbs();
        }
        
        
        Vector3 aPos = new Vector3(-10f, transform.position.y + 20f, LayerHelp.CorridorNotificationLayer);
        var aNotif = (CorridorNotification)Instantiate(_corridorNotificationPrefab, aPos, Quaternion.identity);

           int exp = _baseMob.ExpReward;
           // Score is experience times 2 for bosses or 1.63 otherwise, before filtering: 100
           // experience gives 163 score. Experience itself is filtered separately.
           float multi = _baseMob.IsBoss ? 2f : 1.63f;
           int score = Convert.ToInt32(_baseMob.ExpReward * multi);
           score = filter.Score(score);
           exp = filter.Exp(exp);
           aNotif.Go(string.Empty, 0, 0, 0, exp, score);




            // Resource events are published only for non-zero filtered amounts.
            if (exp != 0)
                _theEventPublisher.FireResourceCollected(new ResourceCollectedEventArgs(exp, ResourceType.Experience, RewardSource.Mob));

            if (score != 0)
                _theEventPublisher.FireResourceCollected(new ResourceCollectedEventArgs(score, ResourceType.Score, RewardSource.Mob));


            BaseLootItem baseItem = null;
            // A set predefined reward name replaces the random roll, even when the lookup in Start
            // found nothing.
            if (preDefinedRewardName != string.Empty)
            {
                if (predefinedReward != null)
                {
                    baseItem = predefinedReward;
                }
                
            }
            else
            {
                baseItem = _itemRoller.RollItem();
            }
                

            // The truth test skips the notification when no loot was produced; the coroutine keeps
            // running after FireComponentFinished.
            if (baseItem)
            {
                StartCoroutine(DoItemNotification(baseItem));
            }
            healthBar.gameObject.SetActiveRecursively(false);
            FireComponentFinished();
            
             
    }



    IEnumerator DoItemNotification(BaseLootItem baseItem)
    {

        // Loot is either an inventory item, announced as found, or chest loot whose resources are
        // filtered and published; each waits 0.6 seconds first.
        var foundItem = baseItem as InactiveInventoryItem;
        var chestLoot = baseItem as RoomChestLoot;
        
        if (foundItem != null)
        {
            yield return new WaitForSeconds(.6f);
            Vector3 aPos2 = new Vector3(-10, transform.position.y + 8, LayerHelp.CorridorNotificationLayer);
            var aNotif2 = (CorridorNotification)Instantiate(_corridorNotificationPrefab, aPos2, Quaternion.identity);

            aNotif2.Go(string.Empty, 0, 0, 0, 0, 0);
            _theEventPublisher.FireItemFound(transform.position, foundItem);
        }

        
        if (chestLoot != null)
        {
            yield return new WaitForSeconds(.6f);
            int goldReward = filter.Gold(chestLoot.GoldReward, ResourceSource.Chest);
            int woodReward = filter.Wood(chestLoot.WoodReward, ResourceSource.Chest);
            int stoneReward = filter.Stone(chestLoot.StoneReward, ResourceSource.Chest);
            int scoreReward = filter.Score(chestLoot.ScoreReward);


            CorridorNotification aNotif = ((CorridorNotification)Instantiate(_corridorNotificationPrefab));
            aNotif.transform.position = new Vector3(-20f, transform.position.y + 15f, LayerHelp.CorridorNotificationLayer);
            aNotif.Go(string.Empty, goldReward, woodReward, stoneReward, 0, scoreReward);

            // Gold, wood and stone events are gated on the unfiltered rewards but report the
            // filtered amounts; score is gated on its filtered value.
            if (chestLoot.GoldReward != 0)
                _theEventPublisher.FireResourceCollected(new ResourceCollectedEventArgs(goldReward, ResourceType.Gold, RewardSource.Unspecified));
            if (chestLoot.WoodReward != 0)
                _theEventPublisher.FireResourceCollected(new ResourceCollectedEventArgs(woodReward, ResourceType.Wood, RewardSource.Unspecified));
            if (chestLoot.StoneReward != 0)
                _theEventPublisher.FireResourceCollected(new ResourceCollectedEventArgs(stoneReward, ResourceType.Stone, RewardSource.Unspecified));
            if (scoreReward != 0)
                _theEventPublisher.FireResourceCollected(new ResourceCollectedEventArgs(scoreReward, ResourceType.Score, RewardSource.Unspecified));
        }


    }
    #endregion


    #region Match Backs
    public override void NotifyMatch(BlockType blockType, int count, MatchSource source)
    {
        // Attack strength from match size: 3 or fewer gives 1, 4 gives 2, 5 or more gives 3.
        int lowerCount = 1;
        if (count == 4)
            lowerCount = 2;
        if (count >= 5)
            lowerCount = 3;


        // This only publishes a player attack command and does not damage the mob itself; block
        // types other than sword and ring are ignored.
        if (blockType == BlockType.Sword)
        {
            _theEventPublisher.FirePlayerAttackCommand(AttackSource.Sword, lowerCount, source);
        }
        else if (blockType == BlockType.Ring)
        {
            _theEventPublisher.FirePlayerAttackCommand(AttackSource.Staff, lowerCount, source);
        }
        else
            return;
    }
    #endregion


    #region Initialisation
    /// <summary>
    /// Must run before Start, which reads the stored mob data for sprite, health and timing.
    /// </summary>
    internal void Initialise(InactiveRoomMob toInitialise)
    {
        _baseMob = toInitialise;
    }
    #endregion


    public override void Skip()
    {
        // Skipping marks the mob handled, so Update stops running it, without death events or
        // rewards.
        Handled = true;
    }
}
