/*
 * Builds every prefab and ScriptableObject the game uses and keeps them on one GameAssets instance
 * reachable through Current. Load sets Current before Build runs, because the Step helper reads
 * Current.VfxPrefab while cards are being made. Build works in dependency order: first the hit VFX
 * and card slot, then the status-effect prefabs, then the cards that refer to those effects, then
 * the CardObject assets and player inventory keyed by card name, and last the player and enemy
 * prefabs that use the health asset and the cards. Effect and card prefabs are stored in
 * dictionaries keyed by display name, which later steps index.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Kit;

/// <summary>
/// The project's prefabs and ScriptableObject assets, made once per run as Unity loads them.
/// </summary>
public class GameAssets
{
    public HealthScriptableObject PlayerHealth;
    public InventoryObject Inventory;
    public CurrentEnemyRefSO EnemyRef;
    public GameObject PlayerPrefab;
    public GameObject TestEnemyPrefab;
    public GameObject BossPrefab;
    public GameObject CardSlotPrefab;
    public GameObject VfxPrefab;
    public GameObject VisionPrefab;
    public GameObject DugHolePrefab;
    public ItemObject Amulet;
    /// <summary>
    /// Keys are display names with spaces, such as "Poison Dart"; the prefab objects themselves are
    /// named without spaces.
    /// </summary>
    public readonly Dictionary<string, GameObject> Cards = new Dictionary<string, GameObject>();
    public readonly Dictionary<string, GameObject> Effects = new Dictionary<string, GameObject>();
    public readonly Dictionary<string, CardObject> CardObjects = new Dictionary<string, CardObject>();

    /// <summary>
    /// Replaced on each Load, so it holds whichever instance was built most recently.
    /// </summary>
    public static GameAssets Current { get; private set; }

    public static GameAssets Load()
    {
        // Current is assigned before Build because Step, called while cards are built, reads
        // Current.VfxPrefab; if Current were assigned after Build, the first load would find it
        // null.
        Current = new GameAssets();
        Current.Build();
        return Current;
    }

    private void Build()
    {
        // The hit VFX is built first so that every card sequence made through Step can reference
        // it. It removes itself after the 0.5 value set on its TimedSelfDestruct.
        VfxPrefab = Prefab("HitVfx");
        VfxPrefab.Add<Image>().sprite = Sprite("hit");
        VfxPrefab.Add<TimedSelfDestruct>().Set("time", 0.5f);
        CardSlotPrefab = Prefab("CardSlot");
        CardSlotPrefab.Add<Image>();

        // The last argument is the most stacks each effect can hold: Shield goes up to 99 and
        // Strength to 5. The cards below look these prefabs up by key, so the effects must exist
        // before them.
        Effects["Shield"] = StatusEffect<ShieldStatusEffect>("Shield", "Blocks one damage a stack.", 99).gameObject;
        Effects["Strength"] = StatusEffect<AttackStatusEffect>("Strength", "+2 damage on the next attack.", 5).Set("damageIncrease", 2).gameObject;
        Effects["Fury"] = StatusEffect<AttackFactorStatusEffect>("Fury", "Double damage on the next attack.", 3).Set("damageFactor", 2f).gameObject;
        Effects["Fatigue"] = StatusEffect<Fatigue>("Fatigue", "Half damage; wears off a stack a turn.", 3).Set("damageFactor", 0.5f).gameObject;
        Effects["Hex"] = StatusEffect<NotShield>("Hex", "Looks like a shield, is not one.", 3).gameObject;
        // The Totem effect carries its own two-step sequence, a Stones sound and then an action
        // 0.2 apart. It uses plain Sequence objects rather than Step, so it has no VFX prefab or
        // card target.
        Effects["Totem"] = StatusEffect<ConstructStatusEffect>("Totem", "Acts at the end of your turn.", 3).Set("sequence", new List<Sequence>
        {
            new Sequence { type = SequenceType.SFX, delay = 0.2f, sfx = Event("event:/SFX/Stones") },
            new Sequence { type = SequenceType.Action, delay = 0.2f }
        }).gameObject;

        // Curse is built first and kept in a local, because Cripple and Crippling Bite below take
        // this prefab as the card they give to the player.
        GameObject curse = Card<TestShield>("Curse", 1, "Does nothing. Given by Cripple.", Step(SequenceType.Action, 0.1f)).gameObject;
        // Strike is the only card with all four step types; the Sequence entries are stored in the
        // order given here.
        Card<DamageCard>("Strike", 1, "Deal {0} damage.", Step(SequenceType.VFX, 0.2f), Step(SequenceType.SFX, 0.1f),
            Step(SequenceType.Action, 0.1f), Step(SequenceType.Animation, 0)).Set("damage", 6);
        // Card builds an OtherSide-targeted card; the Set calls that follow fill in that card
        // component's own fields, such as damage.
        Card<BossDamageAttack>("Smash", 2, "Deal {0} damage, halved without shields.", Step(SequenceType.Action, 0.3f)).Set("damage", 8);
        Card<PoisonDart>("Poison Dart", 1, "Fatigue the enemy and deal {0} damage.", Step(SequenceType.Action, 0.2f))
            .Set("statusEffectPrefab", Effects["Fatigue"]).Set("damage", 2);
        Card<Bash>("Bash", 1, "Deal damage equal to your shield ({0}).", Step(SequenceType.Action, 0.2f));
        Card<AttackBlock>("Shield Bash", 2, "Gain 3 shield and deal {0} damage.", Step(SequenceType.Action, 0.2f))
            .Set("statusEffectPrefab", Effects["Shield"]).Set("stacks", 3).Set("damage", 3);
        // SelfCard builds a card aimed at its user, so Block, Sharpen, Rage, Totem and Fortress
        // apply their effect prefab with the given stacks to whoever plays them.
        SelfCard<ApplyStatusEffect>("Block", 1, "Gain 5 shield.", Step(SequenceType.SFX, 0.1f), Step(SequenceType.Action, 0.1f))
            .Set("statusEffectPrefab", Effects["Shield"]).Set("stacks", 5);
        SelfCard<ApplyStatusEffect>("Sharpen", 0, "Gain 2 Strength.", Step(SequenceType.Action, 0.1f))
            .Set("statusEffectPrefab", Effects["Strength"]).Set("stacks", 2);
        SelfCard<ApplyStatusEffect>("Rage", 1, "Double your next attack.", Step(SequenceType.Action, 0.1f))
            .Set("statusEffectPrefab", Effects["Fury"]).Set("stacks", 1);
        SelfCard<ApplyStatusEffect>("Totem", 1, "Raise a totem that acts at the end of your turn.", Step(SequenceType.Action, 0.1f))
            .Set("statusEffectPrefab", Effects["Totem"]).Set("stacks", 2);
        SelfCard<ApplySuperiorBlock>("Fortress", 2, "Gain 3 shield, doubled without shields.", Step(SequenceType.Action, 0.1f))
            .Set("statusEffectPrefab", Effects["Shield"]).Set("stacks", 3);
        SelfCard<DoubleBlock>("Double Block", 1, "Double your shields. Expend.", Step(SequenceType.Action, 0.1f));
        SelfCard<EtherealRegeneration>("Ethereal Regeneration", 0, "Lose 2 health through shields, gain 1 mana. Expend.", Step(SequenceType.Action, 0.1f))
            .Set("damage", 2).Set("manaGained", 1);
        Card<Cripple>("Cripple", 1, "Deal {0} damage and shuffle a Curse into the draw pile.", Step(SequenceType.Action, 0.1f))
            .Set("damage", 3).Set("cardGivenToPlayer", curse);
        Card<TestShield>("Test Shield", 0, "No effect.", Step(SequenceType.Action, 0.1f));
        Card<DamageCard>("Offering", 1, "Sacrifice a card to deal {0} damage.", Step(SequenceType.Action, 0.2f))
            .Set("damage", 10).Set("requiresCardSacrifice", true);
        Card<SpectralBarrageOld>("Spectral Barrage", 1, "Discard a card, then strike three times for {0}.", Step(SequenceType.Action, 0.1f))
            .Set("damage", 2).Set("secondsBetweenAttacks", 0.5f);

        Card<DamageCard>("Claw", 1, "Deal {0} damage.", Step(SequenceType.SFX, 0.2f), Step(SequenceType.Action, 0.3f)).Set("damage", 4);
        Card<Cripple>("Crippling Bite", 1, "Deal {0} damage and give a Curse.", Step(SequenceType.Action, 0.3f))
            .Set("damage", 3).Set("cardGivenToPlayer", curse);
        Card<BossDamageAttack>("Crushing Blow", 2, "Deal {0} damage, halved without shields.", Step(SequenceType.Action, 0.3f)).Set("damage", 10);
        SelfCard<ApplyStatusEffect>("Harden", 1, "Gain 4 shield.", Step(SequenceType.Action, 0.3f))
            .Set("statusEffectPrefab", Effects["Shield"]).Set("stacks", 4);
        // Hex goes through Card, not SelfCard, so this ApplyStatusEffect is aimed at the other
        // side.
        Card<ApplyStatusEffect>("Hex", 1, "Put a Hex on the enemy.", Step(SequenceType.Action, 0.3f))
            .Set("statusEffectPrefab", Effects["Hex"]).Set("stacks", 1);

        // Loads one CardObject asset for each built card, named by its dictionary key; the
        // callback sets its cardPrefab to the prefab built above. This includes the Curse and the
        // enemy cards.
        foreach (KeyValuePair<string, GameObject> card in Cards)
        {
            CardObjects[card.Key] = Engine.LoadAsset<CardObject>(card.Key, c => c.cardPrefab = card.Value);
        }

        // The player's health asset starts at 30 of 30, the same value Combatant gets for the
        // player below. It has to be loaded before PlayerPrefab is built, because Combatant reads
        // PlayerHealth.
        PlayerHealth = Engine.LoadAsset<HealthScriptableObject>("PlayerHealth", h =>
        {
            h.maxHealth = 30;
            h.health = 30;
        });
        EnemyRef = Engine.LoadAsset<CurrentEnemyRefSO>("CurrentEnemy");
        // The starting deck holds one of each player card except Curse, 16 in all. Each name must
        // match a key in CardObjects, or the inventory callback's lookup will fail.
        string[] deck =
        {
            "Strike", "Smash", "Poison Dart", "Bash", "Shield Bash", "Block", "Sharpen", "Rage", "Totem", "Fortress",
            "Double Block", "Ethereal Regeneration", "Cripple", "Test Shield", "Offering", "Spectral Barrage"
        };
        Inventory = Engine.LoadAsset<InventoryObject>("PlayerInventory", inventory =>
        {
            foreach (string card in deck) inventory.cardInventoryList.Add(CardObjects[card]);
        });

        // The amulet is an item asset with a display name and a sprite; nothing else in Build
        // refers to it.
        Amulet = Engine.LoadAsset<ItemObject>("Amulet", item =>
        {
            item.itemName = "Amulet of the Elder";
            item.itemImage = Sprite("amulet");
        });
        DugHolePrefab = Prefab("DugHole");
        DugHolePrefab.Add<MeshRenderer>();
        // The vision prefab is a canvas containing a Vision object. Its VisionStopper gets a
        // 5-second clip, and its SkipBehaviour is wired to the skip panel, a progress slider and
        // that same stopper.
        VisionPrefab = Prefab("VisionCanvas");
        VisionPrefab.Add<Canvas>();
        GameObject vision = Obj("Vision", VisionPrefab.transform);
        vision.Add<Animator>();
        Img("VisionImage", vision.transform, Sprite("vision of the old ones"));
        VisionStopper stopper = vision.Add<VisionStopper>();
        stopper.AnimationClip = new AnimationClip { name = "Vision", length = 5 };
        GameObject skipPanel = Obj("SkipPanel", vision.transform);
        Text("SkipText", skipPanel.transform, "Hold E to skip");
        SkipBehaviour skip = vision.Add<SkipBehaviour>();
        skip.SkipPanel = skipPanel;
        skip.progressSlider = Bar("SkipProgress", skipPanel.transform);
        skip.visionStopper = stopper;

        // Built last, after PlayerHealth exists, because Combatant links the player's health to
        // that asset.
        PlayerPrefab = Combatant<CombatPlayer>("Player", "Hero", 30, true);
        // Each int array is one play step of indices into the card list. For the Skeleton, {0, 1,
        // 4} means Claw, Crippling Bite or Hex, and {2, 3} means Crushing Blow or Harden; Enemy
        // then adds an end-turn step.
        TestEnemyPrefab = Enemy("Skeleton", 24, new[] { "Claw", "Crippling Bite", "Crushing Blow", "Harden", "Hex" },
            new[] { 0, 1, 4 }, new[] { 2, 3 });
        // Yaotl's steps map to Harden first, then Crushing Blow or Crippling Bite.
        BossPrefab = Enemy("Yaotl", 30, new[] { "Crushing Blow", "Harden", "Crippling Bite" }, new[] { 1 }, new[] { 0, 2 });
    }

    /// <summary>
    /// Every step gets all its fields filled, whatever its type: the card-target position, the hit
    /// VFX, the DealDamage sound and the "Attack" trigger, with only type and delay varying. It
    /// reads Current, so it works only during or after Load.
    /// </summary>
    private static Sequence Step(SequenceType type, float delay) => new Sequence
    {
        type = type,
        delay = delay,
        position = TargetPosition.CardTarget,
        prefab = Current.VfxPrefab,
        sfx = Event("event:/SFX/DealDamage"),
        animationTrigger = "Attack"
    };

    private T StatusEffect<T>(string name, string description, int maxStacks) where T : CombatStatusEffect
    {
        // The prefab is named with an "Effect" suffix, so the Hex and Totem effects do not share
        // names with the Hex and Totem cards. Their sprites, looked up by the plain name, do
        // match.
        GameObject go = Prefab(name + "Effect");
        go.Add<Image>().sprite = Sprite(name);
        T effect = go.Add<T>();
        effect.name = name;
        effect.maxStacks = maxStacks;
        // Name, stack count and description each get their own text child under the effect prefab.
        effect.Set("description", description)
            .Set("nameText", Text("Name", go.transform))
            .Set("statusStacksText", Text("Stacks", go.transform))
            .Set("descriptionText", Text("Description", go.transform));
        return effect;
    }

    /// <summary>
    /// The two shorthands differ only in their target: Card hits the other side, SelfCard the user.
    /// Both forward the params array unchanged.
    /// </summary>
    private T Card<T>(string name, int cost, string description, params Sequence[] sequence) where T : Card =>
        Card<T>(name, cost, description, CardTarget.OtherSide, sequence);

    private T SelfCard<T>(string name, int cost, string description, params Sequence[] sequence) where T : Card =>
        Card<T>(name, cost, description, CardTarget.CardUser, sequence);

    private T Card<T>(string name, int cost, string description, CardTarget target, Sequence[] sequence) where T : Card
    {
        // Spaces are removed from the prefab's name, so "Shield Bash" becomes the object
        // "ShieldBash", while the dictionary key below keeps the spaced name.
        GameObject go = Prefab(name.Replace(" ", ""));
        go.Rect(120, 180);
        go.Add<Image>().sprite = Sprite("card frame");
        CardReferences references = go.Add<CardReferences>();
        T card = go.Add<T>();
        LiftCard lift = go.Add<LiftCard>();

        references.cardName = Text("Name", go.transform);
        references.cardMana = Text("Cost", go.transform);
        references.cardDescription = Text("Description", go.transform);
        references.cardImage = Img("Image", go.transform);
        // Btn is given no target, so it adds no listener; the SacrificeCard listener is added by
        // hand. The button starts inactive, 70 below the card's centre.
        Button discard = Btn("DiscardButton", go.transform, null, null, 0, -70, false);
        discard.onClick.AddPersistentListener(discard.gameObject.Add<SacrificeCard>(), nameof(SacrificeCard.TriggerSacrificeCard));
        references.discardButton = discard.gameObject;

        // The description popup sits 150 above the card and starts hidden; hovering the pointer
        // area shows it and leaving hides it.
        GameObject descriptionPoint = Obj("DescriptionPoint", go.transform, 0, 150, false);
        Text("Text", descriptionPoint.transform, description);
        GameObject pointerArea = Obj("PointerArea", go.transform);
        pointerArea.Rect(120, 180);
        // The EventTrigger lives on a full-card child (120 by 180), so pressing and releasing it
        // attach the card to the pointer and release it through LiftCard.
        EventTrigger trigger = pointerArea.Add<EventTrigger>();
        trigger.pointerDown.AddPersistentListener(lift, nameof(LiftCard.AttachToPointer));
        trigger.pointerUp.AddPersistentListener(lift, nameof(LiftCard.ReleaseFromPointer));
        trigger.pointerEnter.AddPersistentListener(descriptionPoint, nameof(GameObject.SetActive), true);
        trigger.pointerExit.AddPersistentListener(descriptionPoint, nameof(GameObject.SetActive), false);
        // LiftBlock starts inactive and is handed to LiftCard together with the description point
        // and the pointer area.
        Image liftBlock = Img("LiftBlock", go.transform, Sprite("locked"), 0, 0, false);
        lift.Set("descriptionPoint", descriptionPoint).Set("liftArea", pointerArea).Set("liftBlock", liftBlock.gameObject);

        card.name = name;
        card.cost = cost;
        card.description = description;
        // The inventory text starts out the same as the in-battle description.
        card.inventoryDescription = description;
        card.image = Sprite(name);
        card.playCardSfx = Event("event:/SFX/UseCard");
        // The params array is copied into a new list, so the sequence stored on the card does not
        // share the caller's array.
        card.Set("sequence", new List<Sequence>(sequence)).Set("cardTarget", target);
        // A second card with the same display name would replace the first entry here.
        Cards[name] = go;
        return card;
    }

    /// <summary>
    /// Builds a combatant prefab with health display, damage popups, a shield badge and a status
    /// grid 150 below it; isPlayer chooses whether health comes from the PlayerHealth asset and
    /// whether mana UI is added.
    /// </summary>
    private GameObject Combatant<T>(string prefabName, string displayName, int health, bool isPlayer) where T : CombatEntity
    {
        GameObject go = Prefab(prefabName);
        go.Add<Animator>();
        CombatHealth combatHealth = go.Add<CombatHealth>();
        T entity = go.Add<T>();
        entity.name = displayName;
        entity.statusGrid = Obj("StatusGrid", go.transform, 0, -150).transform;

        // Each call makes a new DamageNumber prefab under the asset root, so every combatant
        // references its own popup, which removes itself after 1.
        GameObject popup = Prefab("DamageNumber");
        Text("Number", popup.transform);
        popup.Add<TimedSelfDestruct>().Set("time", 1f);
        // The shield badge starts inactive at (-80, 100).
        GameObject shield = Obj("Shield", go.transform, -80, 100, false);
        combatHealth.healthPoints = health;
        // Only the player links health to the shared asset; enemies get false and a null asset,
        // with health given only by the number.
        combatHealth.healthUsesScriptableObject = isPlayer;
        combatHealth.healthScriptableObject = isPlayer ? PlayerHealth : null;
        combatHealth.Set("maxHealth", health)
            .Set("displayHealth", true)
            .Set("damageNumber", popup)
            .Set("damageNumberPoint", Obj("DamagePoint", go.transform, 0, 120).transform)
            .Set("entityImageObject", Img("Portrait", go.transform, Sprite(displayName)).gameObject)
            .Set("damageSprite", Sprite(displayName + " hurt"))
            .Set("shieldObject", shield)
            .Set("shieldText", Text("ShieldText", shield.transform))
            .Set("healthText", Text("HealthText", go.transform, "", 0, -100))
            .Set("healthBar", Bar("HealthBar", go.transform, 0, -110));
        if (isPlayer)
        {
            // Only the player gets mana text and a mana bar, placed below the health bar at
            // heights -130 and -140.
            entity.Set("manaText", Text("ManaText", go.transform, "", 0, -130)).Set("manaBar", Bar("ManaBar", go.transform, 0, -140));
        }
        return go;
    }

    /// <summary>
    /// The action list is built from playSteps in order, and then one EndTurn action is added, so
    /// an enemy with N play steps has N + 1 actions.
    /// </summary>
    public GameObject Enemy(string name, int health, string[] cards, params int[][] playSteps)
    {
        GameObject go = Combatant<TestEnemy>(name + "Enemy", name, health, false);
        var enemy = go.GetComponent<TestEnemy>();
        // Card names must be keys in Cards, so enemies can only be built after their cards.
        foreach (string card in cards) enemy.enemyCards.Add(Cards[card]);
        foreach (int[] step in playSteps)
        {
            enemy.actions.Add(new EnemyAction { action = PlayCardOrEndTurn.PlayCard, possibleCardIndices = new List<int>(step) });
        }
        // The EndTurn action also gets a one-entry index list, {0}.
        enemy.actions.Add(new EnemyAction { action = PlayCardOrEndTurn.EndTurn, possibleCardIndices = new List<int> { 0 } });
        enemy.Set("nameDisplay", Text("Name", go.transform, "", 0, 160))
            .Set("attackNameDisplay", Text("NextAttack", go.transform, "", 0, 200))
            .Set("attackDescriptionDisplay", Text("NextAttackDescription", go.transform, "", 0, 220));
        return go;
    }
}
