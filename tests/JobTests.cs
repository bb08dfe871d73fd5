/*
 * Checks the game's scripts scene by scene. Every test first calls NewGame for a fresh run. It
 * then drives keys, collisions, triggers and frames through the Play helpers and Engine. Finally
 * it checks the scene name, HUD texts, sprite names, body velocities, positions and
 * AudioSource.played. The small accessors below read those values from the live objects, so a
 * check always reflects the current frame.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Play;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of shared/JOBS.md, then the rules they rest on; each goes through the scenes of example/.
public class JobTests
{
    // A new run of the game: the scripts' static singletons are cleared as at launch.
    static void NewGame(string scene = "Game")
    {
        // Both singletons are reset before Begin, so the managers of the loaded scene start from a
        // null instance as at launch. isMusicPlaying goes back to true because the music check
        // right after Begin expects the start clip already playing.
        MusicManager.instance = null;
        MusicManager.isMusicPlaying = true;
        GameManager.Instance = null;
        Begin(scene);
        // Cleared after Begin, so sounds made while loading are not counted. Each played list then
        // holds only what the test's own steps caused, such as the single "jump" in the space
        // check.
        AudioSource.played.Clear();
    }

    static string Scene => SceneManager.GetActiveScene().name;
    static AudioSource Music => MusicManager.instance.GetComponent<AudioSource>();
    static Vector3 At(GameObject g) => g.transform.position;
    /// <summary>
    /// The tag names the HUD object, such as CompteurCoins, CompteurLifes or Score, and its Text is
    /// read as shown on screen.
    /// </summary>
    static string Hud(string tag) => GameObject.FindWithTag(tag).GetComponent<Text>().text;
    /// <summary>
    /// Compared with asset names such as "mario-idle" or "block-used".
    /// </summary>
    static string Look(GameObject g) => g.GetComponent<SpriteRenderer>().sprite.name;
    static Rigidbody2D Body(GameObject g) => g.GetComponent<Rigidbody2D>();

    // The sprites that a renderer shows over some frames, in the order first seen.
    static string[] Seen(GameObject g, int frames) =>
        Enumerable.Range(0, frames).Select(_ => { Frames(1); return Look(g); }).Distinct().ToArray();

    [Fact]
    public void MenuButtonsLoadTheScenesAndQuit()
    {
        NewGame("Start");
        Scenes.menu.LoadGameScene();
        Settle();
        Assert.Equal("Game", Scene);
        // Time is frozen first so the next assertion proves that LoadMenu puts timeScale back to
        // 1.
        Time.timeScale = 0f;
        Scenes.endPanel.GetComponent<SceneLoader>().LoadMenu();
        Settle();
        Assert.Equal(("Start", 1f), (Scene, Time.timeScale));
        Scenes.menu.QuitGame();
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void MusicPlaysTheSceneClipAndOneManagerLivesOnToggledInAnotherScene()
    {
        NewGame("Start");
        MusicManager first = MusicManager.instance;
        Assert.Equal(("music-start", true), (Music.clip.name, Music.isPlaying));
        Scenes.menu.LoadGameScene();
        Settle();
        // Same and Single together require that the Start scene's manager is carried into Game and
        // that no second MusicManager exists after the load.
        Assert.Same(first, MusicManager.instance);
        Assert.Single(Engine.objects, g => g.GetComponent<MusicManager>() != null);
        Assert.Equal(("music-game", true), (Music.clip.name, Music.isPlaying));
        // Two toggles must stop the music and then resume the same scene clip.
        Scenes.musicButton.ToggleMusic();
        Assert.False(Music.isPlaying);
        Scenes.musicButton.ToggleMusic();
        Assert.Equal(("music-game", true), (Music.clip.name, Music.isPlaying));
    }

    [Fact]
    public void OffMusicStopsThenResumes()
    {
        NewGame("Start");
        // OffMusic toggles: the first call stops playback and the second starts it again.
        MusicManager.instance.OffMusic();
        Assert.False(Music.isPlaying);
        MusicManager.instance.OffMusic();
        Assert.True(Music.isPlaying);
    }

    [Fact]
    public void ArrowsRunMarioCyclingAndFacingHisSprite()
    {
        NewGame();
        SpriteRenderer look = Scenes.mario.GetComponent<SpriteRenderer>();
        Input.Press(KeyCode.RightArrow);
        // Seen reads after each frame, so twelve frames of running show idle, then the run sprites
        // in the order they first appear.
        Assert.Equal(new[] { "mario-idle", "mario-run2", "mario-run3" }, Seen(Scenes.mario, 12));
        Assert.Equal((5f, false), (Body(Scenes.mario).velocity.x, look.flipX));
        Assert.True(At(Scenes.mario).x > 0.4f);
        // Releasing right before holding left checks that direction and flipX follow the newest
        // key: velocity -5 with flipX true.
        Input.Release(KeyCode.RightArrow);
        Hold(KeyCode.LeftArrow, 2);
        Assert.Equal((-5f, true), (Body(Scenes.mario).velocity.x, look.flipX));
        // With no key held for a frame, Mario returns to idle and zero horizontal speed.
        Frames(1);
        Assert.Equal(("mario-idle", 0f), (look.sprite.name, Body(Scenes.mario).velocity.x));
    }

    [Fact]
    public void FallingBelowTheThresholdSendsMarioBackAndCostsALife()
    {
        NewGame();
        GameObject mario = Scenes.mario;
        RunTo(-2);
        FallIntoPit();
        // The respawn point is fixed, the level is not reloaded, and one life is lost: 3 becomes
        // 2, shown as "x2".
        Assert.Equal(new Vector3(-0.71f, 0f, 0f), At(mario));
        Assert.Equal((2, "Game", "x2"), (GameManager.Instance.LifeCount, Scene, Hud("CompteurLifes")));
    }

    [Fact]
    public void SpaceJumpsOnlyFromTheGroundAndGravityFollows()
    {
        NewGame();
        Rigidbody2D body = Body(Scenes.mario);
        Hold(KeyCode.Space, 1);
        // A grounded jump sets vertical speed 10 with gravity scale 1. One frame later, while
        // rising, the scale is 2.
        Assert.Equal((10f, 1f), (body.velocity.y, body.gravityScale));
        Frames(1);
        Assert.Equal(2f, body.gravityScale);
        // A second press in the air must not jump, so the played list still holds a single "jump".
        Hold(KeyCode.Space, 1);
        Assert.Equal(new[] { "jump" }, AudioSource.played);
        body.velocity = new Vector2(0, -1f);
        Frames(1);
        // Falling, with negative vertical speed, raises the gravity scale to 2.5.
        Assert.Equal(2.5f, body.gravityScale);
        // Touching the ground allows the next press to jump again.
        Engine.Collide(Scenes.mario, Scenes.ground);
        Hold(KeyCode.Space, 1);
        Assert.Equal(new[] { "jump", "jump" }, AudioSource.played);
        Engine.Collide(Scenes.mario, Scenes.ground);
        // Collide followed by Separate leaves Mario airborne, so this press adds no sound.
        Engine.Separate(Scenes.mario, Scenes.ground);
        Hold(KeyCode.Space, 1);
        Assert.Equal(new[] { "jump", "jump" }, AudioSource.played);
    }

    [Fact]
    public void CoinsAndBlocksCountScoreAndShowOnTheHud()
    {
        NewGame();
        // Starting HUD: 0 coins, 3 lives, score 0.
        Assert.Equal(("0", "x3", "Score : 0"), (Hud("CompteurCoins"), Hud("CompteurLifes"), Hud("Score")));
        // A coin and a block trigger each add one coin and 100 points: 2 coins and 200. Only the
        // coin is removed from the scene.
        Engine.Trigger(Scenes.mario, Scenes.coin);
        Engine.Trigger(Scenes.mario, Scenes.block);
        Frames(1);
        Assert.Equal(("2", "Score : 200"), (Hud("CompteurCoins"), Hud("Score")));
        Assert.Equal(new[] { "coin", "coin" }, AudioSource.played);
        Assert.DoesNotContain(Scenes.coin, Engine.objects);
        Assert.Contains(Scenes.block, Engine.objects);
    }

    [Fact]
    public void CoinAnimationCyclesItsFrames()
    {
        NewGame();
        // Thirty frames cycle the coin sprites. coin1 appears last because Seen first samples
        // after one frame has passed.
        Assert.Equal(new[] { "coin2", "coin3", "coin4", "coin1" }, Seen(Scenes.coin, 30));
    }

    [Fact]
    public void CoinBlockPopsOneCoinOnTheFirstHitOnly()
    {
        NewGame();
        Engine.Collide(Scenes.mario, Scenes.coinBlock);
        // The first hit spawns exactly one CoinPop clone and switches the block to its used
        // sprite.
        GameObject pop = Assert.Single(Engine.objects, g => g.name == "CoinPop(Clone)");
        Assert.Equal("block-used", Look(Scenes.coinBlock));
        Frames(5);
        // After 5 frames the pop has risen more than half a unit above the block. By frame 15 it
        // is gone.
        Assert.True(At(pop).y > At(Scenes.coinBlock).y + 0.5f);
        Frames(10);
        Assert.DoesNotContain(pop, Engine.objects);
        // A second hit spawns nothing and leaves the counts at 1 coin and 100 points with one
        // "coin" sound.
        Engine.Collide(Scenes.mario, Scenes.coinBlock);
        Assert.DoesNotContain(Engine.objects, g => g.name == "CoinPop(Clone)");
        Assert.Equal(("1", "Score : 100"), (Hud("CompteurCoins"), Hud("Score")));
        Assert.Equal(new[] { "coin" }, AudioSource.played);
    }

    [Fact]
    public void MysteryBlockMushroomRisesThenWalksBetweenItsPoints()
    {
        NewGame();
        Engine.Collide(Scenes.mario, Scenes.mysteryBlock);
        // Two hits still yield a single mushroom, which starts rising at speed 1.
        Engine.Collide(Scenes.mario, Scenes.mysteryBlock);
        Rigidbody2D body = Body(Assert.Single(Engine.objects, g => g.name == "Mushroom(Clone)"));
        Assert.Equal(("block-used", 1f), (Look(Scenes.mysteryBlock), body.velocity.y));
        LandMushroom();
        Frames(1);
        // After landing it walks right at 2, is going left at -2 fifty frames later, and is
        // heading right again after 100 more frames.
        Assert.Equal(2f, body.velocity.x);
        Frames(50);
        Assert.Equal(-2f, body.velocity.x);
        Frames(100);
        Assert.Equal(2f, body.velocity.x);
        Assert.Equal(new[] { "champi" }, AudioSource.played);
    }

    [Fact]
    public void PowerBlocRaisesTheChampiAndEatingItMakesMarioBig()
    {
        NewGame();
        float y = At(Scenes.champi).y;
        Engine.Collide(Scenes.mario, Scenes.powerBloc);
        // The power block lifts the champi by 0.3; the comparison allows 3 decimals.
        Assert.Equal(y + 0.3f, At(Scenes.champi).y, 3);
        Engine.Collide(Scenes.mario, Scenes.champi);
        Vector2 size = Scenes.mario.GetComponent<BoxCollider2D>().size;
        // Eating the champi swaps to the big sprite, resizes the collider to 1 by 2 and scales
        // Mario to 1.5. The champi is deactivated rather than destroyed.
        Assert.Equal(("mario-big", 1f, 2f), (Look(Scenes.mario), size.x, size.y));
        Assert.Equal(new Vector3(1.5f, 1.5f, 1f), Scenes.mario.transform.localScale);
        Assert.False(Scenes.champi.activeSelf);
        Assert.Equal(new[] { "champi" }, AudioSource.played);
    }

    [Fact]
    public void EatingAChampiWithNoNewSpriteLogsAnError()
    {
        NewGame();
        Scenes.mario.GetComponent<ChangeSprite>().newSprite = null;
        // Console.Error is swapped for a StringWriter only around the collision, so just its
        // message is captured, then restored before asserting.
        TextWriter stderr = System.Console.Error;
        StringWriter errors = new StringWriter();
        System.Console.SetError(errors);
        Engine.Collide(Scenes.mario, Scenes.champi);
        System.Console.SetError(stderr);
        Assert.Contains("SpriteRenderer or newSprite is missing", errors.ToString());
        // With no new sprite, Mario keeps his idle look and no champi sound plays.
        Assert.Equal("mario-idle", Look(Scenes.mario));
        Assert.Empty(AudioSource.played);
    }

    [Fact]
    public void ChampiWalksToItsPointBAndBack()
    {
        NewGame();
        // The champi starts moving right at 1 and has turned back to -1 after 100 frames.
        Assert.Equal(1f, Body(Scenes.champi).velocity.x);
        Frames(100);
        Assert.Equal(-1f, Body(Scenes.champi).velocity.x);
    }

    [Fact]
    public void BigCoinChangesTheHudImageAndGoes()
    {
        NewGame();
        Engine.Trigger(Scenes.mario, Scenes.bigCoin);
        // After one frame the HUD image shows the full big-coin sprite, one sound plays and the
        // coin is removed.
        Frames(1);
        Assert.Equal("bigcoin-full", Scenes.bigCoinImage.sprite.name);
        Assert.Equal(new[] { "bigcoin" }, AudioSource.played);
        Assert.DoesNotContain(Scenes.bigCoin, Engine.objects);
    }

    [Fact]
    public void GoombaWalksAnimatesAndFlipsWithItsDirection()
    {
        NewGame();
        Assert.Equal(new[] { "goomba2", "goomba1" }, Seen(Scenes.goomba, 20));
        // Moving right at 1 goes with flipX true. After 150 frames the goomba moves left at -1
        // unflipped.
        Assert.Equal((1f, true), (Body(Scenes.goomba).velocity.x, Scenes.goomba.GetComponent<SpriteRenderer>().flipX));
        Frames(150);
        Assert.Equal((-1f, false), (Body(Scenes.goomba).velocity.x, Scenes.goomba.GetComponent<SpriteRenderer>().flipX));
    }

    [Fact]
    public void AStompKillsTheGoombaWhereASideTouchHitsMario()
    {
        NewGame();
        // A side touch from the ground costs a life: 3 becomes 2.
        Engine.Collide(Scenes.mario, Scenes.goomba);
        Settle();
        Assert.Equal(2, GameManager.Instance.LifeCount);
        Rise(5);
        Engine.Collide(Scenes.mario, Scenes.goomba);
        // A touch from above bounces Mario at vertical speed 18. The goomba is removed a frame
        // later and no life is lost.
        Assert.Equal(18f, Body(Scenes.mario).velocity.y);
        Frames(1);
        Assert.DoesNotContain(Scenes.goomba, Engine.objects);
        Assert.Equal(2, GameManager.Instance.LifeCount);
        Assert.Equal(new[] { "jump", "goomba" }, AudioSource.played);
    }

    [Fact]
    public void AHitShowsTheHitImageThenTheNewCountAndAgainInTheReloadedLevel()
    {
        NewGame();
        Engine.Collide(Scenes.mario, Scenes.goomba);
        // The hit image shows at once, is hidden again once the reloaded level settles, and shows
        // on the next hit there.
        Assert.True(Scenes.hitImage.activeSelf);
        Settle();
        Assert.Equal(("Game", "x2", false), (Scene, Hud("CompteurLifes"), Scenes.hitImage.activeSelf));
        Engine.Collide(Scenes.mario, Scenes.goomba);
        Assert.True(Scenes.hitImage.activeSelf);
    }

    [Fact]
    public void TheLastLifeLoadsGameOver()
    {
        NewGame();
        // Three hits, each settled, use up all 3 lives and load GameOver.
        for (int i = 0; i < 3; i++)
        {
            Engine.Collide(Scenes.mario, Scenes.goomba);
            Settle();
        }
        Assert.Equal("GameOver", Scene);
    }

    [Fact]
    public void RestartLevelReloadsTheSceneAtTimeScaleOne()
    {
        NewGame();
        Engine.Collide(Scenes.mario, Scenes.goomba);
        Settle();
        Engine.Trigger(Scenes.mario, Scenes.coin);
        Time.timeScale = 0f;
        GameManager.Instance.RestartLevel();
        Settle();
        // After a hit and a coin, the restart reloads Game at timeScale 1. Coins reset to 0 while
        // the lost life stays: "x2".
        Assert.Equal(("Game", 1f, "0", "x2"), (Scene, Time.timeScale, Hud("CompteurCoins"), Hud("CompteurLifes")));
    }

    [Fact]
    public void CameraFollowsMarioWithinItsBoundsAndHoldsBelowTheThreshold()
    {
        NewGame();
        Assert.Equal(0f, At(Scenes.camera).x);
        RunTo(5);
        // Once Mario runs to x 5, the camera's x matches his.
        Assert.Equal(At(Scenes.mario).x, At(Scenes.camera).x);
        Body(Scenes.mario).velocity = new Vector2(0, -10f);
        Frames(20);
        // Falling at -10 for 20 frames, the camera stops at y -5 instead of following him further
        // down.
        Assert.Equal(-5f, At(Scenes.camera).y);
    }

    [Fact]
    public void PipeMovesMarioAndTheCameraAndAResetPointGivesTheCameraBack()
    {
        NewGame();
        CameraFollow follow = Scenes.camera.GetComponent<CameraFollow>();
        Engine.Trigger(Scenes.mario, Scenes.pipe);
        // The pipe moves Mario and the camera and narrows the camera bounds to 28..36 by -6..-4.
        Assert.Equal(new Vector3(30f, -8f, 0f), At(Scenes.mario));
        Assert.Equal(new Vector3(30f, -5f, -10f), At(Scenes.camera));
        Assert.Equal((28f, 36f, -6f, -4f), (follow.xMin, follow.xMax, follow.yMin, follow.yMax));
        Engine.Trigger(Scenes.mario, Scenes.resetPoint);
        // The reset point leaves Mario in place but puts the camera back at the origin with bounds
        // 0..50 by 0..5.
        Assert.Equal(new Vector3(30f, -8f, 0f), At(Scenes.mario));
        Assert.Equal(new Vector3(0f, 0f, -10f), At(Scenes.camera));
        Assert.Equal((0f, 50f, 0f, 5f), (follow.xMin, follow.xMax, follow.yMin, follow.yMax));
    }

    [Fact]
    public void ParallaxMovesEachSetOfBackgroundsAtItsOwnSpeed()
    {
        NewGame();
        Parallax parallax = Scenes.camera.GetComponent<Parallax>();
        float near = At(parallax.backgrounds1[0]).x, far = At(parallax.backgrounds2[0]).x, seen = At(Scenes.camera).x;
        RunTo(5);
        float nearMoved = At(parallax.backgrounds1[0]).x - near;
        // The first set moves half as far as the camera and the second set twice that. If the
        // camera moves 4, they move 2 and 4.
        Assert.Equal(0.5f * (At(Scenes.camera).x - seen), nearMoved, 4);
        Assert.Equal(2 * nearMoved, At(parallax.backgrounds2[0]).x - far, 4);
    }

    [Fact]
    public void FlagPoleHoldsMarioAtTheBottomThenTheEndAppears()
    {
        NewGame();
        FlagDescentTrigger descent = Scenes.pole.GetComponent<FlagDescentTrigger>();
        Engine.Trigger(Scenes.mario, Scenes.pipeUp);
        Engine.Trigger(Scenes.mario, Scenes.pole);
        // After the pipeUp trigger and the pole, 155 frames bring Mario down to y -4, with one
        // decimal allowed. The end panel and fireworks are showing.
        Frames(155);
        Vector3 bottom = At(Scenes.mario);
        Assert.Equal(-4f, bottom.y, 1);
        Assert.True(Scenes.endPanel.activeSelf && Scenes.fireworks.activeSelf);
        Assert.Equal(new[] { "flag" }, AudioSource.played);
        // Held input no longer moves Mario. The flag settles at y -1, a second "flag" sound plays,
        // and both moving objects reach their destinations.
        Hold(KeyCode.RightArrow, 10);
        Frames(100);
        Assert.Equal(bottom, At(Scenes.mario));
        Assert.Equal(-1f, At(descent.drapeau).y, 3);
        Assert.Equal(new[] { "flag", "flag" }, AudioSource.played);
        Assert.Equal(descent.movingText1Destination.position, descent.movingText1Transform.position);
        Assert.Equal(descent.movingObject4Destination.position, descent.movingObject4Transform.position);
    }

    [Fact]
    public void TheEndTextsMoveWhenMarioReachesTheBottomAfterTheFlag()
    {
        NewGame();
        FlagDescentTrigger descent = Scenes.pole.GetComponent<FlagDescentTrigger>();
        // Mario is placed at the pole without the pipeUp trigger. After 600 frames both flag
        // sounds have played and the first text has reached its destination.
        Scenes.mario.transform.position = new Vector3(45f, 6f, 0f);
        Engine.Trigger(Scenes.mario, Scenes.pole);
        Frames(600);
        Assert.Equal(new[] { "flag", "flag" }, AudioSource.played);
        Assert.Equal(descent.movingText1Destination.position, descent.movingText1Transform.position);
    }
}
