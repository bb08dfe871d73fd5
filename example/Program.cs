// The engine's part, not the game: loads "Start" and plays one short session as a player would,
// printing after each step what the game's own objects hold.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Play;

static class Program
{
    /// <summary>
    /// The objects that were active at the previous Print, kept so the next Print can list what
    /// appeared and what went; it starts empty, so the first Print reports every active object as
    /// new.
    /// </summary>
    static List<GameObject> shown = new List<GameObject>();

    /// <summary>
    /// Runs one fixed sequence of actions, calling Print after each step. Each Print reports only
    /// the sounds and object changes that came after the Print before it.
    /// </summary>
    static void Main()
    {
        // Print dereferences MusicManager.instance, so a scene that holds it has to be loaded
        // before the first Print.
        Begin("Start");
        Print("the game starts");
        Scenes.musicButton.ToggleMusic();
        Print("clicks Music");
        Scenes.musicButton.ToggleMusic();
        Print("clicks Music again");
        Scenes.menu.LoadGameScene();
        // Settle follows each scene load and restart here, before that state is printed.
        Settle();
        Print("clicks Play");
        Scenes.musicButton.ToggleMusic();
        Scenes.musicButton.ToggleMusic();
        Print("clicks Music twice");
        MusicManager.instance.OffMusic();
        Print("music off");
        MusicManager.instance.OffMusic();
        Print("music back on");
        GameManager.Instance.RestartLevel();
        Settle();
        Print("clicks Restart");

        Hold(KeyCode.LeftArrow, 10);
        Print("holds Left");
        Frames(1);
        Print("lets go");
        FallIntoPit();
        Print("runs into the pit");
        // The target is computed from the Goomba's current position, one unit to its left.
        RunTo(Scenes.goomba.transform.position.x - 1);
        Engine.Collide(Scenes.mario, Scenes.goomba);
        Settle();
        Print("runs into the Goomba");

        RunTo(2);
        Engine.Trigger(Scenes.mario, Scenes.coin);
        Frames(1);
        Print("runs to the coin");
        RunTo(4);
        Engine.Trigger(Scenes.mario, Scenes.block);
        Print("runs through the Block");
        RunTo(6);
        Rise(5);
        Engine.Collide(Scenes.mario, Scenes.coinBlock);
        Print("jumps into the coin block");
        Land();
        Frames(10);
        Print("lands");
        RunTo(9);
        Rise(5);
        Engine.Collide(Scenes.mario, Scenes.mysteryBlock);
        Print("jumps into the mystery block");
        Land();
        LandMushroom();
        Frames(60);
        // Mushroom() is looked up again at each call instead of being kept in a variable.
        Print("the mushroom lands and walks", "mushroom " + Mushroom().transform.position);
        Engine.Collide(Scenes.mario, Mushroom());
        Print("eats the mushroom", "scale " + Scenes.mario.transform.localScale);
        RunTo(13);
        Rise(5);
        Engine.Collide(Scenes.mario, Scenes.powerBloc);
        Land();
        Print("jumps into the PowerBloc", "Champi " + Scenes.champi.transform.position);
        RunTo(17);
        Engine.Trigger(Scenes.mario, Scenes.bigCoin);
        Frames(1);
        Print("takes the big coin", "HUD " + Scenes.bigCoinImage.sprite.name);
        RunTo(Scenes.goomba.transform.position.x - 1);
        Rise(5);
        Engine.Collide(Scenes.mario, Scenes.goomba);
        // The velocity is read right after the collision and before Land, so it shows the effect
        // of the stomp.
        Print("stomps the Goomba", "Mario's velocity " + Scenes.mario.GetComponent<Rigidbody2D>().velocity);
        Land();
        Print("lands");

        RunTo(26);
        Engine.Trigger(Scenes.mario, Scenes.pipe);
        Frames(1);
        Print("takes the pipe");
        RunTo(36);
        Engine.Trigger(Scenes.mario, Scenes.pipeUp);
        Frames(1);
        Print("takes the pipe up");
        RunTo(41);
        Engine.Trigger(Scenes.mario, Scenes.resetPoint);
        Frames(1);
        Print("passes the reset point");
        RunTo(45);
        Engine.Trigger(Scenes.mario, Scenes.pole);
        Frames(1);
        Print("touches the pole");
        Frames(160);
        Print("slides down the pole", "flag " + Scenes.flag.transform.position);
        Frames(120);
        Print("the flag is down", "movingText1 " + Scenes.pole.GetComponent<FlagDescentTrigger>().movingText1Transform.position);

        Scenes.endPanel.GetComponent<SceneLoader>().LoadMenu();
        Settle();
        Print("clicks Menu");
        Scenes.menu.LoadGameScene();
        Settle();
        Print("clicks Play");
        FallIntoPit();
        Print("runs into the pit, last life");
        Scenes.menu.LoadMenu();
        Settle();
        Print("clicks Menu");
        Scenes.musicButton.ToggleMusic();
        Scenes.musicButton.ToggleMusic();
        Print("clicks Music twice");
        Scenes.menu.QuitGame();
        Print("clicks Quit", "quit asked: " + Application.quitRequested);
    }

    // One line of the game's state: scene, music, HUD, Mario, camera, sounds played, what appeared (+) or went (-).
    static void Print(string step, string more = "")
    {
        // Print assumes this source always has a clip, because clip.name is read whether or not it
        // is playing.
        AudioSource music = MusicManager.instance.GetComponent<AudioSource>();
        // The step label is padded to 30 characters and left-aligned, so the columns after it line
        // up.
        string line = $"{step,-30}| {SceneManager.GetActiveScene().name} | {music.clip.name} {(music.isPlaying ? "playing" : "stopped")}";
        GameObject mario = GameObject.FindWithTag("Player");
        // The HUD, Mario and camera fields are added only when an object tagged Player exists;
        // otherwise the line holds just scene, music, sounds and changes.
        if (mario != null)
        {
            SpriteRenderer look = mario.GetComponent<SpriteRenderer>();
            line += $" | coins {Hud("CompteurCoins")} {Hud("CompteurLifes")} {Hud("Score")}"
                + $" | Mario {(Vector2)mario.transform.position} {look.sprite.name}{(look.flipX ? " facing left" : "")}"
                + $" | camera {(Vector2)Camera.main.transform.position}";
        }
        // Counts only objects whose own active flag is set.
        List<GameObject> live = Engine.objects.Where(g => g.activeSelf).ToList();
        // Except compares object references, so appeared means live but not in shown, and went
        // means in shown but no longer live. The sound list holds every clip played by any source
        // since the last Clear.
        line += $" | sounds [{string.Join(", ", AudioSource.played)}]{Changes(" +", live.Except(shown))}{Changes(" -", shown.Except(live))}";
        // When no extra text is given, the line ends without the trailing separator.
        System.Console.WriteLine(more == "" ? line : line + " | " + more);
        // Both updates are needed so that the next Print reports only what happened after this
        // one.
        shown = live;
        AudioSource.played.Clear();
    }

    /// <summary>
    /// Expects an object with this tag that carries a Text component; each call searches for it
    /// again.
    /// </summary>
    static string Hud(string tag) => GameObject.FindWithTag(tag).GetComponent<Text>().text;

    static string Changes(string sign, IEnumerable<GameObject> objects)
    {
        List<string> names = objects.Select(g => g.name).ToList();
        // More than four names collapse into a count: seven new objects print " +7 objects". Two
        // names a and b print " +a +b", and no names give an empty string.
        return names.Count > 4 ? $"{sign}{names.Count} objects" : string.Concat(names.Select(n => sign + n));
    }
}
