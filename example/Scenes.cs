// The engine's part, not the game: the scenes that Unity would load from its scene files, built in code.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each Build method runs inside Engine.Load while Engine.building is set, so AddComponent calls no
/// Awake during the build. Load then calls Awake on every new behaviour and, after that,
/// SceneManager.sceneLoaded.
/// </summary>
public static class Scenes
{
    public const int GroundLayer = 6;

    // What the last built scene holds, for the engine's part to touch.
    public static SceneLoader menu;
    public static MusicControlButton musicButton;
    /// <summary>
    /// Only BuildGame sets these. After Start or GameOver loads, they still hold the removed
    /// objects of the last Game scene, which Engine.IsLive rejects. A reload of Game gives mario a
    /// new object, and that change is how Play.FallIntoPit tells that the level restarted.
    /// </summary>
    public static GameObject mario, ground, camera, hitImage, coin, block, coinBlock, mysteryBlock, powerBloc, champi,
        bigCoin, goomba, pipe, pipeUp, resetPoint, pole, flag, endPanel, fireworks;
    public static Image bigCoinImage;

    public static void Register()
    {
        // The order sets the build indices: Start 0, Game 1, GameOver 2, because a scene's index
        // is its position in Engine's list.
        Engine.AddScene("Start", BuildStart);
        Engine.AddScene("Game", BuildGame);
        Engine.AddScene("GameOver", BuildGameOver);
    }

    static void BuildStart()
    {
        AddMusicManager();
        menu = new GameObject("Menu").AddComponent<SceneLoader>();
        musicButton = new GameObject("MusicButton").AddComponent<MusicControlButton>();
    }

    static void BuildGameOver()
    {
        AddMusicManager();
        menu = new GameObject("Menu").AddComponent<SceneLoader>();
    }

    /// <summary>
    /// Objects lie along x in the order a run meets them: coin 2, block 4, coin block 6, mystery
    /// block 9, power block 13, big coin 17, goomba 21, pipe 26, pole 45.
    /// </summary>
    static void BuildGame()
    {
        GameObject audio = Make("AudioManager", 0, 0, "AudioManager");
        AudioManager audioManager = audio.AddComponent<AudioManager>();
        Set(audioManager, "SFXSource", audio.AddComponent<AudioSource>());
        // Every public AudioClip field gets a clip named after that field, so a new clip field
        // needs no change here. GetFields() with no flags returns public fields only.
        foreach (FieldInfo clip in typeof(AudioManager).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
        {
            clip.SetValue(audioManager, new AudioClip(clip.Name));
        }

        GameManager gameManager = new GameObject("GameManager").AddComponent<GameManager>();
        // GameManager, Mouvement and Goomba all share this one HitImage object.
        gameManager.hitImage = hitImage = Make("HitImage", 0, 0);
        hitImage.AddComponent<Image>();
        AddMusicManager();
        musicButton = new GameObject("MusicButton").AddComponent<MusicControlButton>();

        foreach (string counter in new[] { "CompteurCoins", "CompteurLifes", "Score" })
        {
            Make(counter, 0, 0, counter).AddComponent<Text>();
        }
        bigCoinImage = Make("BigCoinImage", 0, 0).AddComponent<Image>();
        bigCoinImage.sprite = new Sprite("bigcoin-empty");

        mario = Make("Mario", -0.71f, 0, "Player");
        // Behaviours on one object receive their messages in the order they were added here, both
        // each frame and on each contact.
        Mouvement mouvement = mario.AddComponent<Mouvement>();
        mouvement.runningSprites = Sprites("mario-run1", "mario-run2", "mario-run3");
        mouvement.idleSprite = new Sprite("mario-idle");
        mouvement.hitImage = hitImage;
        mario.AddComponent<SpriteRenderer>().sprite = mouvement.idleSprite;
        mario.AddComponent<Rigidbody2D>();
        mario.AddComponent<BoxCollider2D>();
        // The mask holds a single bit, 1 << 6 = 64, which is Ground's layer.
        Set(mario.AddComponent<JumpWithSound>(), "groundLayer", new LayerMask { value = 1 << GroundLayer });
        mario.AddComponent<CollectCoins>();
        ChangeSprite grow = mario.AddComponent<ChangeSprite>();
        grow.newSprite = new Sprite("mario-big");
        grow.largeur = 1f;
        grow.hauteur = 2f;
        grow.augmentationY = 0.3f;
        grow.nouvelleEchelle = new Vector3(1.5f, 1.5f, 1f);

        ground = Solid("Ground", 20, -1);
        ground.layer = GroundLayer;

        camera = Make("Camera", 0, 0, "MainCamera");
        // Make puts every object at z 0, so the camera is moved back to z -10 afterwards, the same
        // depth used by newCameraPosition below.
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        CameraFollow follow = camera.AddComponent<CameraFollow>();
        follow.xMax = 50;
        follow.yMax = 5;
        Parallax parallax = camera.AddComponent<Parallax>();
        parallax.backgrounds1 = new[] { Make("Hills", 0, 0), Make("Hills2", 20, 0) };
        parallax.backgrounds2 = new[] { Make("Clouds", 0, 4) };

        coin = Solid("Coin", 2, 0, "Coin");
        coin.AddComponent<SimpleCoinAnimation>().animationFrames = Sprites("coin1", "coin2", "coin3", "coin4");
        block = Solid("BlockTrigger", 4, 0, "Block");

        coinBlock = Solid("CoinBlock", 6, 2);
        BlockCoins blockCoins = coinBlock.AddComponent<BlockCoins>();
        blockCoins.newSprite = new Sprite("block-used");
        // Engine.Prefab takes CoinPop out of the scene right after it is built. Its copies are
        // named CoinPop(Clone).
        blockCoins.coinPrefab = Engine.Prefab(Solid("CoinPop", 0, 0));

        mysteryBlock = Solid("MysteryBlock", 9, 2);
        MysteryBlock mystery = mysteryBlock.AddComponent<MysteryBlock>();
        mystery.newSprite = blockCoins.newSprite;
        // Copies of this template are named Mushroom(Clone), the name Play.Mushroom searches for.
        mystery.champiPrefab = Engine.Prefab(Solid("Mushroom", 0, 0, "Champi"));
        // Both points sit at y 3, the height at which Play.LandMushroom stops the mushroom. pointA
        // and pointB are Transforms here but GameObjects on ChampiMovement and GoombaMovement.
        mystery.pointA = Make("MushroomA", 8, 3).transform;
        mystery.pointB = Make("MushroomB", 11, 3).transform;

        powerBloc = Solid("PowerBloc", 13, 2, "PowerBloc");
        champi = Solid("Champi", 13, 0, "Champi");
        champi.AddComponent<Rigidbody2D>();
        ChampiMovement walk = champi.AddComponent<ChampiMovement>();
        walk.pointA = Make("ChampiA", 12, 0);
        walk.pointB = Make("ChampiB", 15, 0);
        walk.speed = 1;

        bigCoin = Solid("BigCoin", 17, 1);
        ChangeBigCoinUIImageOnCollision big = bigCoin.AddComponent<ChangeBigCoinUIImageOnCollision>();
        big.bigCoinImage = bigCoinImage;
        big.newSprite = new Sprite("bigcoin-full");

        goomba = Solid("Goomba", 21, 0);
        goomba.AddComponent<Rigidbody2D>();
        Goomba enemy = goomba.AddComponent<Goomba>();
        enemy.hitImage = hitImage;
        enemy.bounceForce = 8;
        GoombaMovement patrol = goomba.AddComponent<GoombaMovement>();
        patrol.pointA = Make("GoombaA", 19, 0);
        patrol.pointB = Make("GoombaB", 23, 0);
        patrol.speed = 1;
        goomba.AddComponent<EnnemiesAnimation>().animationFrames = Sprites("goomba1", "goomba2");

        pipe = Solid("Pipe", 26, 0);
        Teleporter down = pipe.AddComponent<Teleporter>();
        down.teleportDestination = Make("Underground", 30, -8).transform;
        down.cameraScript = follow;
        (down.newXMin, down.newXMax, down.newYMin, down.newYMax) = (28, 36, -6, -4);
        // This position lies inside the new bounds: x 30 is within 28..36 and y -5 is within
        // -6..-4.
        down.newCameraPosition = new Vector3(30, -5, -10);
        pipeUp = Solid("PipeUp", 36, -8);
        pipeUp.AddComponent<Teleporter>().teleportDestination = Make("PipeExit", 40, -1).transform;
        resetPoint = Solid("ResetPoint", 41, -1);
        Teleporter reset = resetPoint.AddComponent<Teleporter>();
        reset.isResetPoint = true;
        reset.cameraScript = follow;

        pole = Solid("Pole", 45, 0);
        FlagDescentTrigger descent = pole.AddComponent<FlagDescentTrigger>();
        descent.drapeau = flag = Make("Flag", 45, 3);
        descent.movingTextSpeed = 4;
        endPanel = Make("EndPanel", 0, 0);
        endPanel.AddComponent<SceneLoader>();
        // Engine.IsLive skips inactive objects, so no Start, Update, contact or tag lookup reaches
        // endPanel or fireworks until SetActive(true) is called.
        endPanel.SetActive(false);
        descent.gameObjectToActivate = endPanel;
        fireworks = Make("Fireworks", 45, 6);
        fireworks.SetActive(false);
        descent.additionalGameObject = fireworks;
        // Each name fills two fields, name+Transform and name+Destination. For i = 0,
        // movingText1Transform goes to (42, 8) and movingText1Destination to (42, 4). Each
        // destination lies 4 below its start, up to movingObject4 at x 47.
        string[] moving = { "movingText1", "movingText2", "movingObject1", "movingObject2", "movingObject3", "movingObject4" };
        for (int i = 0; i < moving.Length; i++)
        {
            Set(descent, moving[i] + "Transform", Make(moving[i], 42 + i, 8).transform);
            Set(descent, moving[i] + "Destination", Make(moving[i] + "Destination", 42 + i, 4).transform);
        }
    }

    static void AddMusicManager()
    {
        MusicManager music = new GameObject("MusicManager").AddComponent<MusicManager>();
        music.startMusicClip = new AudioClip("music-start");
        music.gameMusicClip = new AudioClip("music-game");
        music.gameoverMusicClip = new AudioClip("music-gameover");
        music.endMusicClip = new AudioClip("music-end");
    }

    /// <summary>
    /// The GameObject constructor adds the object to Engine.objects, so everything made here
    /// belongs to the scene being built. Its z is always 0.
    /// </summary>
    static GameObject Make(string name, float x, float y, string tag = "Untagged")
    {
        GameObject made = new GameObject(name) { tag = tag };
        made.transform.position = new Vector3(x, y, 0);
        return made;
    }

    // Something that can be seen and touched: a sprite and a collider.
    static GameObject Solid(string name, float x, float y, string tag = "Untagged")
    {
        GameObject solid = Make(name, x, y, tag);
        solid.AddComponent<SpriteRenderer>().sprite = new Sprite(name.ToLower());
        solid.AddComponent<BoxCollider2D>();
        return solid;
    }

    static Sprite[] Sprites(params string[] names) => names.Select(n => new Sprite(n)).ToArray();

    // Sets a field as Unity's loader does, [SerializeField] private ones too.
    static void Set(object target, string field, object value)
    {
        // With NonPublic, GetType().GetField finds private fields declared on the runtime type
        // only, not private ones of a base class. A name that matches no field makes GetField
        // return null, and SetValue then throws a NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }
}
