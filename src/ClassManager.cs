/*
 * Acts as a scene-wide service locator. On Awake it registers itself as the static instance, finds
 * the Player-tagged object and collects the manager components that other scripts fetch in their
 * Start methods. Most managers come from this GameObject, the player-side controllers and bullet
 * pool come from the player object, and the music and sound-effect managers come from their own
 * tagged objects. Other scripts read ClassManager.instance in Start, so all of this is filled in
 * during Awake, before those reads. Start tells the InputMethodHolder on the
 * SoundSettingsHolder-tagged object that play has left the main menu.
 */
using UnityEngine;

public class ClassManager : MonoBehaviour
{
    /// <summary>
    /// Static reference set by the first ClassManager to wake. Other scripts reach each manager
    /// through it.
    /// </summary>
    public static ClassManager instance;
    public AsteroidManager asteroidManager;
    public PrefabManager prefabManager;
    public UiManager uiManager;
    public ScoreManager scoreManager;
    public ShopManager shopManager;
    public PlayerAbilityController playerAbilityController;
    public PlayerMovement playerMovement;
    public InputManager inputManager;
    public UpgradeAssetManager upgradeAssetManager;
    public EndWaveManager endWaveManager;
    public PlayerDamageTaker playerDamageTaker;
    public EnemyManager enemyManager;
    public WaveManager waveManager;
    public PlayerBulletPooling playerBulletPooling;
    public EnemyBulletPool enemyBulletPool;
    public AbilityPanelManager abilityPanelManager;
    public AllStatsPanelManager allStatsPanelManager;
    public PlayerSpriteController playerSpriteController;
    public QuestManager questManager;
    public CursorManager cursorManager;
    public UpgradePurchaseManager upgradePurchaseManager;
    public QuestUiTracker questUiTracker;
    public EnemyScalingManager enemyScalingManager;
    public MusicPlayerManager musicPlayerManager;
    public ScreenShakeManager screenShakeManager;
    public PauseManager pauseManager;
    public SFXManager sfxManager;
    public LeaderBoardManager leaderBoardManager;
    public SubmitScoreManager submitScoreManager;
    public StatsManager statsManager;
    public DataHolder dataHolder;
    public AsteroidPooling asteroidPooling;
    public QuestCompletionManager questCompletionManager;
    public ShopPurchaseCountManager shopPurchaseCountManager;
    public PauseButtonManager pauseButtonManager;
    public ShopButtonManager shopButtonManager;
    public GameOverButtonManager gameOverButtonManager;
    public SubmitScoreButtonManager submitScoreButtonManager;
    public AbilityPanelButtonManager abilityPanelButtonManager;

    //objects
    public GameObject player;

    private void Awake()
    {
        // Order matters: setClasses reads player, so setObjects must run first.
        setInstance();
        setObjects();
        setClasses();
    }

    private void Start()
    {
        //left main menu
        var inputHolder = GameObject.FindGameObjectWithTag("SoundSettingsHolder").GetComponent<InputMethodHolder>();
        inputHolder.leftMainMenu();
    }

    private void setInstance()
    {
        //singleton
        if (instance == null)
        {
            // The first instance wins. Later ones destroy only this component and leave their
            // GameObject in place.
            instance = this;
        }
        else
        {
            Destroy(this);
        }
    }

    private void setObjects()
    {
        // The scene must contain a Player-tagged object, because setClasses calls GetComponent on
        // it.
        player = GameObject.FindGameObjectWithTag("Player");
    }

    private void setClasses()
    {
        // Managers without a separate source below are expected as components on this same
        // GameObject.
        asteroidManager = gameObject.GetComponent<AsteroidManager>();
        prefabManager = gameObject.GetComponent<PrefabManager>();
        uiManager = gameObject.GetComponent<UiManager>();
        scoreManager = gameObject.GetComponent<ScoreManager>();
        shopManager = gameObject.GetComponent<ShopManager>();
        playerAbilityController = player.GetComponent<PlayerAbilityController>();
        playerMovement = player.GetComponent<PlayerMovement>();
        inputManager = gameObject.GetComponent<InputManager>();
        upgradeAssetManager = gameObject.GetComponent<UpgradeAssetManager>();
        endWaveManager = gameObject.GetComponent<EndWaveManager>();
        playerDamageTaker = player.GetComponent<PlayerDamageTaker>();
        enemyManager = gameObject.GetComponent<EnemyManager>();
        waveManager = gameObject.GetComponent<WaveManager>();
        playerBulletPooling = player.GetComponent<PlayerBulletPooling>();
        enemyBulletPool = gameObject.GetComponent<EnemyBulletPool>();
        abilityPanelManager = gameObject.GetComponent<AbilityPanelManager>();
        allStatsPanelManager = gameObject.GetComponent<AllStatsPanelManager>();
        playerSpriteController = player.GetComponent<PlayerSpriteController>();
        questManager = gameObject.GetComponent<QuestManager>();
        cursorManager = gameObject.GetComponent<CursorManager>();
        upgradePurchaseManager = gameObject.GetComponent<UpgradePurchaseManager>();
        questUiTracker = gameObject.GetComponent<QuestUiTracker>();
        enemyScalingManager = gameObject.GetComponent<EnemyScalingManager>();
        // Found by tag, so the scene must contain objects tagged MusicManager and SFXManager.
        musicPlayerManager = GameObject.FindGameObjectWithTag("MusicManager").GetComponent<MusicPlayerManager>();
        screenShakeManager = gameObject.GetComponent<ScreenShakeManager>();
        pauseManager = gameObject.GetComponent<PauseManager>();
        sfxManager = GameObject.FindGameObjectWithTag("SFXManager").GetComponent<SFXManager>();
        leaderBoardManager = gameObject.GetComponent<LeaderBoardManager>();
        submitScoreManager = gameObject.GetComponent<SubmitScoreManager>();
        statsManager = gameObject.GetComponent<StatsManager>();
        dataHolder = gameObject.GetComponent<DataHolder>();
        asteroidPooling = gameObject.GetComponent<AsteroidPooling>();
        questCompletionManager = gameObject.GetComponent<QuestCompletionManager>();
        shopPurchaseCountManager = gameObject.GetComponent<ShopPurchaseCountManager>();
        pauseButtonManager = gameObject.GetComponent<PauseButtonManager>();
        shopButtonManager = gameObject.GetComponent<ShopButtonManager>();
        gameOverButtonManager = gameObject.GetComponent<GameOverButtonManager>();
        submitScoreButtonManager = gameObject.GetComponent<SubmitScoreButtonManager>();
        abilityPanelButtonManager = gameObject.GetComponent<AbilityPanelButtonManager>();
    }
}
