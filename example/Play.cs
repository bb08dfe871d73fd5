// The engine's part, not the game: runs frames, holds keys and does what the physics solver would.
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Stands in for the physics solver; each method moves time in frames of Step seconds.
/// </summary>
public static class Play
{
    /// <summary>
    /// Each frame is 0.02 s, so 50 frames make one second and Frames(10) makes 0.2 s.
    /// </summary>
    public const float Step = 0.02f;
    static float groundY;

    // A new run of the engine, with the scene loaded and started.
    public static void Begin(string scene)
    {
        // Reset clears the registered scenes, so it must come before Register.
        Engine.Reset();
        Scenes.Register();
        // LoadScene only marks the scene as pending, so Settle has to run frames to load it.
        SceneManager.LoadScene(scene);
        Settle();
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame(Step);
        }
    }

    // Lets a scene that was asked for load and start; Mario stands on the ground.
    public static void Settle()
    {
        Frames(10);
        // Scenes.mario is null until a Game scene has been built. After that it keeps the last one
        // built, which Collide ignores once that object is no longer live.
        if (Scenes.mario != null)
        {
            Engine.Collide(Scenes.mario, Scenes.ground);
        }
    }

    public static void Hold(KeyCode key, int frames)
    {
        Input.Press(key);
        Frames(frames);
        Input.Release(key);
    }

    // Holds the arrow towards x until Mario is there.
    public static void RunTo(float x)
    {
        Transform mario = Scenes.mario.transform;
        bool right = x > mario.position.x;
        KeyCode key = right ? KeyCode.RightArrow : KeyCode.LeftArrow;
        Input.Press(key);
        // The 1000-frame cap (20 s) ends the loop if Mario never gets there. Mario may end up to
        // one frame's move past x.
        for (int i = 0; i < 1000 && (right ? mario.position.x < x : mario.position.x > x); i++)
        {
            Engine.Frame(Step);
        }
        Input.Release(key);
    }

    // Jumps, holding Space for some frames.
    public static void Rise(int frames)
    {
        // Land brings Mario back down to this height.
        groundY = Scenes.mario.transform.position.y;
        Hold(KeyCode.Space, frames);
    }

    // As the solver: gravity brings Mario back down to where he jumped from, and the ground stops him.
    public static void Land()
    {
        Rigidbody2D body = Scenes.mario.GetComponent<Rigidbody2D>();
        body.velocity = new Vector2(0, -10f);
        // Stops once Mario is no more than 0.01 above the height he jumped from, or after 1000
        // frames.
        for (int i = 0; i < 1000 && Scenes.mario.transform.position.y > groundY + 0.01f; i++)
        {
            Engine.Frame(Step);
        }
        body.velocity = Vector2.zero;
        Engine.Collide(Scenes.mario, Scenes.ground);
    }

    // As the solver: Mario leaves the ground and falls into a pit, until the level is loaded anew.
    public static void FallIntoPit()
    {
        GameObject mario = Scenes.mario;
        Engine.Separate(mario, Scenes.ground);
        mario.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -10f);
        // The loop ends when a reload has built a new Mario, since Scenes.mario then points to
        // another object.
        for (int i = 0; i < 1000 && Scenes.mario == mario; i++)
        {
            Engine.Frame(Step);
        }
        Settle();
    }

    public static GameObject Mushroom() => Engine.objects.Find(g => g.name == "Mushroom(Clone)");

    // As the solver: the mushroom rises until it stands on the blocks between its points.
    public static void LandMushroom()
    {
        GameObject mushroom = Mushroom();
        // The cap of 1000 frames ends the loop even if the mushroom never reaches y 3.
        for (int i = 0; i < 1000 && mushroom.transform.position.y < 3f; i++)
        {
            Engine.Frame(Step);
        }
        mushroom.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
    }
}
