/*
 * Builds the whole game scene in code: four border walls, the camera rig, the audio objects, a HUD
 * canvas with every panel, label and button, then one "GameManager" object that carries the
 * manager scripts, and finally a "PlayerInput" object. Each UI element is created before the
 * manager component whose fields point at it, so every assignment gets an object that already
 * exists. Labels made through the local text helper are stored by name in one dictionary, and
 * later wiring looks them up there. buildPlayer gets that same helper, so the player's HUD labels
 * land in the dictionary too.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

/// <summary>
/// Builds the game scene from the real scripts with the values the inspector would hold. The player
/// comes before the ClassManager object, so its scripts start first, as CursorManager needs.
/// </summary>
static class SampleScene
{
    /// <summary>
    /// Builds the scene in a fixed order and returns nothing; everything it makes is reached
    /// through the created objects and the fields assigned on them.
    /// </summary>
    public static void build()
    {
        // The camera rig sits at z -10 and gets a CameraController with followSpeed 5; the rig's
        // transform is then passed to Ui.camera.
        var rig = Ui.obj("CameraRig");
        rig.transform.position = new Vector3(0, 0, -10);
        rig.AddComponent<CameraController>().followSpeed = 5;
        Ui.camera(rig.transform);
        Ui.backdropAndMusic();

        // Outside every spawn point, inside every fly-by end point.
        wall("LeftWall", -21, 0, 1, 40);
        // The side walls stand at x = ±21 and are 40 tall, so they reach y = ±20, past the top and
        // bottom walls at y = ±14. Those are 50 wide, so they reach x = ±25, past the side walls.
        // The four boxes therefore overlap at every corner.
        wall("RightWall", 21, 0, 1, 40);
        wall("TopWall", 0, 14, 50, 1);
        wall("BottomWall", 0, -14, 50, 1);

        // The SFXManager object carries the "SFXManager" tag itself, and its two dedicated
        // AudioSources are its children.
        var sfxObject = Ui.obj("SFXManager");
        sfxObject.tag = "SFXManager";
        var sfx = sfxObject.AddComponent<SFXManager>();
        // The SFXManager gets a maxSFXSources of 8. Single shots and enemy shots each have their
        // own AudioSource with a preset clip, while the other sounds are handed over only as
        // clips.
        sfx.maxSFXSources = 8;
        sfx.dedicatedSingleShotSource = Ui.obj("SingleShotSource", sfxObject.transform).AddComponent<AudioSource>();
        sfx.dedicatedSingleShotSource.clip = GameData.clip("SingleShot", 0.2f);
        sfx.dedicatedEnemyShotSource = Ui.obj("EnemyShotSource", sfxObject.transform).AddComponent<AudioSource>();
        sfx.dedicatedEnemyShotSource.clip = GameData.clip("EnemyShot", 0.2f);
        sfx.playerFlakCannonSound = GameData.clip("FlakCannon", 0.5f);
        sfx.playerLaserSound = GameData.clip("Laser", 3f);
        sfx.playerBombSound = GameData.clip("Bomb", 0.8f);
        sfx.playerNovaSound = GameData.clip("Nova", 0.8f);
        sfx.playerWallSound = GameData.clip("Wall", 0.8f);
        sfx.playerHitSound = GameData.clip("PlayerHit", 0.3f);
        sfx.playerDeathSound = GameData.clip("PlayerDeath", 1f);
        sfx.genericMenuSound = GameData.menuSound;
        sfx.rageStartSound = GameData.clip("Rage", 0.8f);
        // The three explosion clips go into one list, in the order One, Two, Three.
        sfx.enemyExplosionSounds = new List<AudioClip> { GameData.clip("ExplosionOne", 0.6f), GameData.clip("ExplosionTwo", 0.6f), GameData.clip("ExplosionThree", 0.6f) };

        // One Canvas object is the HUD root, and every panel and label below is parented under its
        // transform.
        Transform hud = Ui.obj("Canvas").AddComponent<Canvas>().transform;
        var ui = new Dictionary<string, TextMeshProUGUI>();
        // The helper stores each label it creates under its name through the indexer, so a
        // repeated name would replace the earlier entry. Labels made by calling Ui.text directly
        // never enter the dictionary.
        TextMeshProUGUI text(string name, Transform parent, string content = "", bool active = true) => ui[name] = Ui.text(name, parent, content, active);

        // The player is built before the GameManager object and before the score, money and
        // multiplier labels.
        GameObject player = buildPlayer(hud, text);

        // An anonymous object only groups the five HUD labels until UiManager is wired at 204–208.
        // The FPS and message labels start inactive.
        var uiManager = new { score = text("ScoreText", hud, "Score: 0"), money = text("MoneyText", hud, "$0"), multi = text("MultiText", hud, "Multi: x 1.0"),
            fps = text("FpsText", hud, "", false), message = text("MessageText", hud, "", false) };
        // The secondary message starts inactive with the text "Boss Defeated!" and carries a
        // PulseController.
        var secondary = Ui.text("SecondaryMessageText", hud, "Boss Defeated!", false).gameObject;
        secondary.AddComponent<PulseController>();
        // The tracker labels are looked up by name again at 332–333 for QuestUiTracker.
        text("QuestTrackerText", hud);
        text("QuestRewardText", hud);

        // The quest box is outside the shop panel: QuestManager reads its reroll label at start,
        // which only an active object yields.
        var questBox = Ui.obj("QuestBox", hud);
        // The title, description and reward labels are registered here and read back at 325–327.
        text("QuestTitle", questBox.transform);
        text("QuestDescription", questBox.transform);
        text("QuestReward", questBox.transform);
        // The quest reroll button starts with an empty label. That label is also given to
        // ShopButtonManager at 366.
        Button questReroll = Ui.button("QuestRerollButton", questBox.transform, "");

        // The shop panel starts inactive.
        var shopPanel = Ui.obj("ShopPanel", hud, false);
        var upgradeObjects = new List<GameObject>();
        var shopTexts = new List<TextMeshProUGUI>();
        // The loop runs from 1 to 5, making slots Upgrade1 through Upgrade5. Each slot is a Button
        // object with name, description and cost labels as its children, in that order. Only the
        // name labels are collected, and they go to ShopButtonManager.
        for (int i = 1; i <= 5; i++)
        {
            GameObject slot = Ui.obj("Upgrade" + i, shopPanel.transform);
            slot.AddComponent<Button>();
            shopTexts.Add(Ui.text("Upgrade" + i + "Name", slot.transform, ""));
            Ui.text("Upgrade" + i + "Description", slot.transform, "");
            Ui.text("Upgrade" + i + "Cost", slot.transform, "");
            upgradeObjects.Add(slot);
        }
        // The four shop option buttons are made in this order, and their labels go to
        // shopOptionTexts at 365 in the same order: reroll, all stats, reorder, continue.
        Button reroll = Ui.button("ReRollButton", shopPanel.transform, "");
        Button allStats = Ui.button("AllStatsButton", shopPanel.transform, "All Stats");
        Button reOrder = Ui.button("ReOrderButton", shopPanel.transform, "Abilities");
        Button continueButton = Ui.button("ContinueButton", shopPanel.transform, "Continue");

        // Each of the four holders has input, name and cooldown labels as children. The swap and
        // remove buttons are children of the panel, not of the holder. List index 0 to 3 maps to
        // the One to Four fields at 287–298.
        var abilityPanel = Ui.obj("AbilityPanel", hud, false);
        var holders = new List<GameObject>();
        var swaps = new List<Button>();
        var removes = new List<Button>();
        for (int i = 1; i <= 4; i++)
        {
            GameObject holder = Ui.obj("AbilityHolder" + i, abilityPanel.transform);
            Ui.text("Ability" + i + "Input", holder.transform, "");
            Ui.text("Ability" + i + "Name", holder.transform, "");
            Ui.text("Ability" + i + "Cooldown", holder.transform, "");
            holders.Add(holder);
            swaps.Add(Ui.button("SwapButton" + i, abilityPanel.transform, "Swap"));
            removes.Add(Ui.button("RemoveButton" + i, abilityPanel.transform, "Remove"));
        }
        Button abilityDone = Ui.button("AbilityDoneButton", abilityPanel.transform, "Done");

        var allStatsPanel = Ui.obj("AllStatsPanel", hud, false);
        // Each name becomes a dictionary label under the all-stats panel and is read back at
        // 303–321. The names there must match these strings exactly, or the dictionary lookup
        // throws KeyNotFoundException.
        string[] statNames =
        {
            "MaxHealthStat", "DamageStat", "BlockChanceStat", "AsteroidRateStat", "ExtraDamageStat", "RammingEnemiesStat", "RammingAsteroidsStat",
            "CooldownStat", "BombCooldownStat", "EngineStat", "QuestTierStat", "BoostStat", "MultiRateStat", "QuestDiscountStat", "ShopDiscountStat",
            "DoubleLaserStat", "EnemyDamageStat", "EnemyHealthStat", "ScrapChanceStat"
        };
        foreach (string name in statNames) text(name, allStatsPanel.transform);
        Button allStatsDone = Ui.button("AllStatsDoneButton", allStatsPanel.transform, "Done");

        // The pause panel starts inactive. The SFX, music and shake entries come from
        // Ui.textButton, and their labels are later read with GetComponent on the button object
        // itself. The other buttons have their labels read through Ui.label.
        var pausePanel = Ui.obj("PausePanel", hud, false);
        Ui.text("PauseTitle", pausePanel.transform, "Paused");
        Button viewAllStats = Ui.button("ViewAllStatsButton", pausePanel.transform, "All Stats");
        Button pauseSfx = Ui.textButton("PauseSfxButton", pausePanel.transform, "");
        Button pauseMusic = Ui.textButton("PauseMusicButton", pausePanel.transform, "");
        Button pauseShake = Ui.textButton("PauseShakeButton", pausePanel.transform, "");
        Button pauseQuit = Ui.button("PauseQuitButton", pausePanel.transform, "Quit");
        // Each volume type gets an up arrow and a down arrow, told apart only by isVolumeUp.
        Ui.clickable<PauseSFXController>("PauseSfxUpArrow", pausePanel.transform).isVolumeUp = true;
        Ui.clickable<PauseSFXController>("PauseSfxDownArrow", pausePanel.transform).isVolumeUp = false;
        Ui.clickable<PauseMusicController>("PauseMusicUpArrow", pausePanel.transform).isVolumeUp = true;
        Ui.clickable<PauseMusicController>("PauseMusicDownArrow", pausePanel.transform).isVolumeUp = false;

        // The final score, kills, asteroids and waves labels are registered here for
        // EndWaveManager at 269–272.
        var gameOverPanel = Ui.obj("GameOverPanel", hud, false);
        Ui.text("GameOverTitle", gameOverPanel.transform, "Game Over");
        text("FinalScoreText", gameOverPanel.transform);
        text("KillsText", gameOverPanel.transform);
        text("AsteroidsText", gameOverPanel.transform);
        text("WavesText", gameOverPanel.transform);
        Button submitScore = Ui.button("SubmitScoreButton", gameOverPanel.transform, "Submit Score");
        Button retry = Ui.button("RetryButton", gameOverPanel.transform, "Retry");
        Button mainMenu = Ui.button("MainMenuButton", gameOverPanel.transform, "Main Menu");

        // The submit panel starts inactive and holds the score and name labels, a TMP_InputField
        // for the name, a note object and two buttons.
        var submitPanel = Ui.obj("SubmitPanel", hud, false);
        text("SubmitScoreText", submitPanel.transform);
        text("SteamNameText", submitPanel.transform);
        var nameField = Ui.obj("NameField", submitPanel.transform).AddComponent<TMP_InputField>();
        var itchNote = Ui.text("WebNote", submitPanel.transform, "Scores go to the web leaderboard").gameObject;
        Button submitBack = Ui.button("SubmitBackButton", submitPanel.transform, "Back");
        Button submit = Ui.button("SubmitButton", submitPanel.transform, "Submit");

        // ClassManager is the first component added to the GameManager object.
        var game = Ui.obj("GameManager");
        game.AddComponent<ClassManager>();
        var data = game.AddComponent<DataHolder>();
        // These speeds and the selection colours are plain values handed to DataHolder.
        data.playerBulletSpeed = 1000;
        data.landMineLaunchSpeed = 250;
        data.dropBombLaunchSpeed = 400;
        data.enemyBulletSpeed = 400;
        data.minAsteroidSpeed = 100;
        data.maxAsteroidSpeed = 250;
        data.selectedColor = Ui.selected;
        data.unselectedColor = Ui.unselected;
        // The new PrefabManager is passed to Prefabs.build to be filled in.
        Prefabs.build(game.AddComponent<PrefabManager>());
        game.AddComponent<ScoreManager>();
        game.AddComponent<StatsManager>();
        game.AddComponent<EnemyScalingManager>();

        // UiManager receives the labels grouped at 99 and the pulsing secondary message object.
        var hudManager = game.AddComponent<UiManager>();
        hudManager.scoreText = uiManager.score;
        hudManager.moneyText = uiManager.money;
        hudManager.multiText = uiManager.multi;
        hudManager.fpsText = uiManager.fps;
        hudManager.messageText = uiManager.message;
        hudManager.secondaryMessageText = secondary;

        // The money, score, tier and error labels are created here, after the upgrade slots and
        // option buttons, so they come later among the shop panel's children. The error label and
        // the controller-art holder start inactive.
        var shop = game.AddComponent<ShopManager>();
        shop.shopPanel = shopPanel;
        shop.continueButton = continueButton.gameObject;
        shop.moneyText = text("ShopMoneyText", shopPanel.transform, "$0");
        shop.scoreText = text("ShopScoreText", shopPanel.transform);
        shop.upgradeObjects = upgradeObjects;
        shop.reRollText = Ui.label(reroll);
        shop.reRollButton = reroll.gameObject;
        shop.reOrderButton = reOrder.gameObject;
        shop.allStatsButton = allStats.gameObject;
        shop.tierText = text("TierText", shopPanel.transform);
        shop.shopErrorText = text("ShopErrorText", shopPanel.transform, "", false);
        shop.controllerArtHolder = Ui.obj("ControllerArt", shopPanel.transform, false);

        game.AddComponent<InputManager>();

        // Each upgrade is taken by its position in GameData.upgrades, from 0 to 34. The array
        // therefore needs at least 35 entries, or an IndexOutOfRangeException is thrown. Entry 0
        // also fills the player's four ability slots at 437.
        var upgrades = game.AddComponent<UpgradeAssetManager>();
        Upgrade[] u = GameData.upgrades;
        upgrades.none = u[0];
        upgrades.asteroidIncrease = u[1];
        upgrades.shield = u[2];
        upgrades.asteroidDecrease = u[3];
        upgrades.bomb = u[4];
        upgrades.rammingArmor = u[5];
        upgrades.dropBomb = u[6];
        upgrades.recurringShield = u[7];
        upgrades.laser = u[8];
        upgrades.wallAttack = u[9];
        upgrades.shotgunAttack = u[10];
        upgrades.sniper = u[11];
        upgrades.damageUpgrade = u[12];
        upgrades.healthUpgrade = u[13];
        upgrades.questTierUpgrade = u[14];
        upgrades.landMine = u[15];
        upgrades.detonateLandMine = u[16];
        upgrades.blockChance = u[17];
        upgrades.nova = u[18];
        upgrades.rage = u[19];
        upgrades.refresh = u[20];
        upgrades.absorb = u[21];
        upgrades.reduceCooldown = u[22];
        upgrades.asteroidSmash = u[23];
        upgrades.engineUpgrade = u[24];
        upgrades.shieldBypass = u[25];
        upgrades.doubleMulti = u[26];
        upgrades.superShield = u[27];
        upgrades.boost = u[28];
        upgrades.multiplierRateIncrease = u[29];
        upgrades.questReRollDiscount = u[30];
        upgrades.shopReRollDiscount = u[31];
        upgrades.shipEnlarger = u[32];
        upgrades.dropMoneyUpgrade = u[33];
        upgrades.rapidShot = u[34];
        game.AddComponent<UpgradePurchaseManager>();
        game.AddComponent<ShopPurchaseCountManager>();

        // EndWaveManager receives the game-over panel, its four result labels, its three buttons
        // and the submit panel.
        var endWave = game.AddComponent<EndWaveManager>();
        endWave.gameOverPanel = gameOverPanel;
        endWave.scoreText = ui["FinalScoreText"];
        endWave.killText = ui["KillsText"];
        endWave.asteroidText = ui["AsteroidsText"];
        endWave.waveText = ui["WavesText"];
        endWave.submitHighScoreButton = submitScore;
        endWave.retryButton = retry;
        endWave.mainMenuButton = mainMenu;
        endWave.submitHighScorePanel = submitPanel;

        game.AddComponent<EnemyManager>();
        game.AddComponent<WaveManager>();
        // The enemy bullet pool is capped at 30, the asteroid pool holds 40, and
        // secondsBetweenSpawns is set to 3.
        game.AddComponent<EnemyBulletPool>().maxBulletCount = 30;
        game.AddComponent<AsteroidManager>().secondsBetweenSpawns = 3;
        game.AddComponent<AsteroidPooling>().asteroidPoolCount = 40;

        // AbilityPanelManager receives the panel, the Done button, the four holders and the swap
        // and remove buttons, by list index.
        var abilities = game.AddComponent<AbilityPanelManager>();
        abilities.panel = abilityPanel;
        abilities.doneButton = abilityDone.gameObject;
        abilities.abilityHolderOne = holders[0];
        abilities.abilityHolderTwo = holders[1];
        abilities.abilityHolderThree = holders[2];
        abilities.abilityHolderFour = holders[3];
        abilities.swapButtonOne = swaps[0];
        abilities.swapButtonTwo = swaps[1];
        abilities.swapButtonThree = swaps[2];
        abilities.swapButtonFour = swaps[3];
        abilities.removeButtonOne = removes[0];
        abilities.removeButtonTwo = removes[1];
        abilities.removeButtonThree = removes[2];
        abilities.removeButtonFour = removes[3];

        var statsPanel = game.AddComponent<AllStatsPanelManager>();
        statsPanel.allStatsPanel = allStatsPanel;
        statsPanel.doneButton = allStatsDone.gameObject;
        statsPanel.maxHealthText = ui["MaxHealthStat"];
        statsPanel.damageText = ui["DamageStat"];
        statsPanel.blockChanceText = ui["BlockChanceStat"];
        statsPanel.asteroidRateText = ui["AsteroidRateStat"];
        statsPanel.increasedDamageTakenText = ui["ExtraDamageStat"];
        statsPanel.noDamageFromRammingEnemiesText = ui["RammingEnemiesStat"];
        statsPanel.noDamageFromRammingAsteroidsText = ui["RammingAsteroidsStat"];
        statsPanel.globalCooldownReduceText = ui["CooldownStat"];
        statsPanel.bombCooldownReduceText = ui["BombCooldownStat"];
        statsPanel.engineUpgradeText = ui["EngineStat"];
        statsPanel.questTierText = ui["QuestTierStat"];
        statsPanel.boostText = ui["BoostStat"];
        statsPanel.increasedMultiRateText = ui["MultiRateStat"];
        statsPanel.questRerollDiscountText = ui["QuestDiscountStat"];
        statsPanel.shopRerollDiscountText = ui["ShopDiscountStat"];
        statsPanel.doubleLaserText = ui["DoubleLaserStat"];
        statsPanel.enemyBonusDamage = ui["EnemyDamageStat"];
        statsPanel.enemyBonusHealth = ui["EnemyHealthStat"];
        statsPanel.scrapDropChance = ui["ScrapChanceStat"];

        // QuestManager starts with currentQuestId 3, its list from GameData.quests(), and the
        // labels and reroll button from the quest box.
        var quests = game.AddComponent<QuestManager>();
        quests.currentQuestId = 3;
        quests.questTitle = ui["QuestTitle"];
        quests.questDescription = ui["QuestDescription"];
        quests.questReward = ui["QuestReward"];
        quests.reRollQuestButton = questReroll;
        quests.quests = GameData.quests();
        game.AddComponent<QuestCompletionManager>();
        var tracker = game.AddComponent<QuestUiTracker>();
        tracker.questTrackerText = ui["QuestTrackerText"];
        tracker.questRewardText = ui["QuestRewardText"];

        var cursor = game.AddComponent<CursorManager>();
        cursor.crossHairTexture = GameData.crossHair;
        // The laser sight is found by position. Player child 3 is LaserHolder, whose children are
        // the two LaserEffects at 0 and 1 and then LaserSight at 2. Adding a child earlier in
        // buildPlayer would shift these indexes.
        cursor.laserSight = player.transform.GetChild(3).GetChild(2).gameObject;
        // The screen shake gets intensity 0.3 and stop speed 1.
        var shake = game.AddComponent<ScreenShakeManager>();
        shake.shakeIntensity = 0.3f;
        shake.stopSpeed = 1;

        // PauseManager receives the panel and its five buttons. The arrow controllers made at
        // 164–167 are not passed to it.
        var pause = game.AddComponent<PauseManager>();
        pause.pausePanel = pausePanel;
        pause.viewAllStatsButton = viewAllStats;
        pause.sfxButton = pauseSfx;
        pause.musicButton = pauseMusic;
        pause.screenShakeButton = pauseShake;
        pause.quitButton = pauseQuit;

        // LeaderBoardManager starts with an empty score list.
        game.AddComponent<LeaderBoardManager>().scores = new List<Score>();
        var submitManager = game.AddComponent<SubmitScoreManager>();
        submitManager.scoreText = ui["SubmitScoreText"];
        submitManager.steamUsernameText = ui["SteamNameText"];
        submitManager.inputField = nameField;
        // The web note object is assigned to the field named itchNoteObject.
        submitManager.itchNoteObject = itchNote;
        submitManager.backButton = submitBack;
        submitManager.submitButton = submit;

        // The pause labels follow the order in which the pause buttons were made: view stats, SFX,
        // music, shake, quit.
        game.AddComponent<PauseButtonManager>().buttons = new List<TextMeshProUGUI>
        {
            Ui.label(viewAllStats), pauseSfx.GetComponent<TextMeshProUGUI>(), pauseMusic.GetComponent<TextMeshProUGUI>(), pauseShake.GetComponent<TextMeshProUGUI>(), Ui.label(pauseQuit)
        };
        var shopButtons = game.AddComponent<ShopButtonManager>();
        shopButtons.shopTexts = shopTexts;
        // This list order matches the option buttons made at 126–129.
        shopButtons.shopOptionTexts = new List<TextMeshProUGUI> { Ui.label(reroll), Ui.label(allStats), Ui.label(reOrder), Ui.label(continueButton) };
        shopButtons.questButtonText = Ui.label(questReroll);
        // The game-over labels go in the order submit, retry, main menu; the submit panel's labels
        // go in the order back, submit.
        game.AddComponent<GameOverButtonManager>().buttonTexts = new List<TextMeshProUGUI> { Ui.label(submitScore), Ui.label(retry), Ui.label(mainMenu) };
        game.AddComponent<SubmitScoreButtonManager>().buttonTexts = new List<TextMeshProUGUI> { Ui.label(submitBack), Ui.label(submit) };
        // The list ends with 9 labels: the swaps at 0–3, the removes at 4–7 and Done at 8.
        var abilityButtons = game.AddComponent<AbilityPanelButtonManager>();
        abilityButtons.buttonTexts = new List<TextMeshProUGUI>();
        foreach (Button b in swaps) abilityButtons.buttonTexts.Add(Ui.label(b));
        foreach (Button b in removes) abilityButtons.buttonTexts.Add(Ui.label(b));
        abilityButtons.buttonTexts.Add(Ui.label(abilityDone));

        // The PlayerInput object is created last, with PlayInputManager added before the
        // PlayerInput component.
        var input = Ui.obj("PlayerInput");
        input.AddComponent<PlayInputManager>();
        input.AddComponent<PlayerInput>();
    }

    /// <summary>
    /// Ui.at places the new object at (x, y) and returns it. The object is tagged "Wall" and given
    /// a BoxCollider of width × height × 1, a SpriteRenderer with no sprite, and a WallBorderHider.
    /// </summary>
    static void wall(string name, float x, float y, float width, float height)
    {
        GameObject go = Ui.at(Ui.obj(name), x, y);
        go.tag = "Wall";
        go.AddComponent<BoxCollider>().size = new Vector3(width, height, 1);
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<WallBorderHider>();
    }

    /// <summary>
    /// The player and its children in the order the scripts read them: 0 the ship sprite, 1 the death
    /// particles, 2 the bomb, 3 the aim holder with both lasers and the laser sight. Its HUD (health,
    /// ability labels, cooldown bars) is built here too.
    /// </summary>
    static GameObject buildPlayer(Transform hud, System.Func<string, Transform, string, bool, TextMeshProUGUI> text)
    {
        // The Rigidbody is given a drag of 2. The BoxCollider keeps its default size.
        var player = Ui.obj("Player");
        player.tag = "Player";
        var body = player.AddComponent<Rigidbody>();
        body.drag = 2;
        player.AddComponent<BoxCollider>();

        // Ship is child 0. Its shield, super-shield and absorb sprites start inactive and are
        // handed to PlayerDamageTaker at 464–466.
        var ship = Ui.obj("Ship", player.transform);
        ship.AddComponent<SpriteRenderer>().sprite = GameData.sprite("Ship");
        GameObject shieldSprite = Ui.obj("ShieldSprite", ship.transform, false);
        shieldSprite.AddComponent<SpriteRenderer>();
        GameObject superShield = Ui.obj("SuperShieldSprite", ship.transform, false);
        superShield.AddComponent<SpriteRenderer>();
        GameObject absorb = Ui.obj("AbsorbSprite", ship.transform, false);
        absorb.AddComponent<SpriteRenderer>();

        // The children continue in order: DeathParticles is child 1, BombParticleSystem child 2,
        // LaserHolder child 3, Nova child 4 and RageParticles child 5.
        Prefabs.particles(Ui.obj("DeathParticles", player.transform), 1f);
        var bomb = Ui.obj("BombParticleSystem", player.transform);
        Prefabs.particles(bomb, 0.5f, radius: 5, collision: true);
        bomb.AddComponent<BombParticleController>();
        var aim = Ui.obj("LaserHolder", player.transform);
        // Two lasers are made, and the second is turned 180° about z, so they point in opposite
        // directions. Both start inactive and are marked as the player's.
        for (int i = 0; i < 2; i++)
        {
            var laser = Ui.obj("LaserEffects", aim.transform, false);
            laser.transform.localRotation = Quaternion.Euler(0, 0, 180 * i);
            Prefabs.particles(laser, 1f, loop: true, playOnAwake: true, length: 30, width: 1, collision: true);
            laser.AddComponent<LaserParticleController>().isPlayer = true;
        }
        // The sight starts inactive and is child 2 of the aim holder, which is how build finds it
        // at 337.
        var sight = Ui.obj("LaserSight", aim.transform, false);
        sight.AddComponent<SpriteRenderer>();
        var nova = Ui.obj("Nova", player.transform);
        Prefabs.particles(nova, 0.5f, radius: 6, collision: true);
        nova.AddComponent<NovaParticleController>();
        var rage = Ui.obj("RageParticles", player.transform);
        Prefabs.particles(rage, 1f, loop: true);

        var movement = player.AddComponent<PlayerMovement>();
        // The movement values are moveSpeed 20, boostSpeed 12 and timeBetweenBoosts 2.
        movement.moveSpeed = 20;
        movement.boostSpeed = 12;
        movement.timeBetweenBoosts = 2;

        var abilities = player.AddComponent<PlayerAbilityController>();
        // A chained assignment puts upgrades[0] into all four ability slots.
        abilities.abilityOne = abilities.abilityTwo = abilities.abilityThree = abilities.abilityFour = GameData.upgrades[0];
        // Each bar is a HUD image that starts with fillAmount 0, so it shows empty, and carries a
        // CooldownBarController.
        GameObject bar(int i)
        {
            Image image = Ui.image("CooldownBar" + i, hud);
            image.fillAmount = 0;
            image.gameObject.AddComponent<CooldownBarController>();
            return image.gameObject;
        }
        abilities.abilityOneCooldownBar = bar(1);
        abilities.abilityTwoCooldownBar = bar(2);
        abilities.abilityThreeCooldownBar = bar(3);
        abilities.abilityFourCooldownBar = bar(4);
        // Every argument is passed explicitly, because a Func delegate cannot use the local
        // helper's default parameter values.
        abilities.abilityOneText = text("AbilityOneText", hud, "", true);
        abilities.abilityTwoText = text("AbilityTwoText", hud, "", true);
        abilities.abilityThreeText = text("AbilityThreeText", hud, "", true);
        abilities.abilityFourText = text("AbilityFourText", hud, "", true);
        // The damage label starts at "1", and the damage icon is a plain HUD image.
        abilities.damageText = text("DamageText", hud, "1", true);
        abilities.damageImage = Ui.image("DamageIcon", hud);
        abilities.aimObject = aim;
        abilities.novaObject = nova;
        abilities.rageParticleSystem = rage.GetComponent<ParticleSystem>();

        // The player's bullet pool is capped at 30.
        player.AddComponent<PlayerBulletPooling>().maxBulletCount = 30;

        var damage = player.AddComponent<PlayerDamageTaker>();
        // The player starts with full health, 3 of a maximum of 3. The health bar and health label
        // are created on the HUD, and the laser sight is given as controllerLineAimObject.
        damage.health = 3;
        damage.maxHealth = 3;
        damage.shieldSpriteObject = shieldSprite;
        damage.superShieldSprite = superShield;
        damage.absorbSpriteObject = absorb;
        damage.spriteObject = ship;
        damage.playerHealthBar = Ui.image("HealthBar", hud);
        damage.playerHealthText = text("HealthText", hud, "", true);
        damage.controllerLineAimObject = sight;

        // PlayerSpriteController and WrapController are added last, after every child and HUD
        // element exists.
        player.AddComponent<PlayerSpriteController>();
        player.AddComponent<WrapController>();
        return player;
    }
}
