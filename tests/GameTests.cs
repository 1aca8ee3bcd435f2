/*
 * Drives the whole game through GameHost: a test builds a host, lets simulated time pass with Run,
 * and feeds input as text commands through Execute or as touches through Input.SetTouches. It then
 * checks actor fields and the one-line Status summary. The helpers set up a round, and Duel
 * reduces it to the player and one NPC so that bites can be measured exactly. Parallel runs are
 * turned off because the tests share static state such as Engine.quitRequested, Time.time, the
 * console writer, Input's touches and GameMap.Instance.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// What the game does, each on a fresh scene that the example's host builds and runs.
public class GameTests
{
    /// <summary>
    /// Runs two frames before returning, so a test sees the scene after its first updates, still in
    /// the PREPARE state.
    /// </summary>
    static GameHost Launch()
    {
        GameHost host = new GameHost();
        host.Run(GameHost.FrameTime * 2);
        return host;
    }

    /// <summary>
    /// Starts a round and runs 0.05 s, which is enough for the first test to find 30 NPCs and 200
    /// foods in play.
    /// </summary>
    static GameHost StartRound()
    {
        GameHost host = Launch();
        host.Execute("start");
        host.Run(0.05f);
        return host;
    }

    static Actor[] Npcs(GameHost host)
    {
        // These are the manager's actors other than the player, which in every test here are the
        // NPCs.
        return host.Manager.GetActors().Where(a => a != host.Player).ToArray();
    }

    static Actor[] Foods(GameHost host)
    {
        // Only the active children of Actors tagged Food count, so pieces switched off by
        // RemoveFoods drop out, while an eaten piece that has been moved elsewhere still counts.
        return host.Actors.transform.Cast<Transform>().Where(t => t.tag == "Food" && t.gameObject.activeInHierarchy)
            .Select(t => t.GetComponent<Actor>()).ToArray();
    }

    static void RemoveFoods(GameHost host)
    {
        // Deactivates the pieces rather than destroying them, so the food stays under Actors but
        // can no longer meet the player.
        foreach (Actor food in Foods(host)) food.gameObject.SetActive(false);
    }

    // One NPC and no food left beside the player, who faces +x and stands still; neither is protected.
    static Actor Duel(GameHost host, float playerRadius, float npcRadius, float offsetX, float npcFacingX)
    {
        // Keeps the NPC farthest from the origin and parks every other NPC at (45, 25), switched
        // off, so only the chosen pair can touch. A ProtectTimer of -1 on both lifts protection at
        // once, and offsetX puts the NPC that far along x from the player: 2.5 ahead, or -2.5
        // behind.
        Actor npc = Npcs(host).OrderByDescending(a => a.transform.localPosition.sqrMagnitude).First();
        RemoveFoods(host);
        foreach (Actor other in Npcs(host).Where(a => a != npc))
        {
            other.transform.localPosition = new Vector3(45, 25, 0);
            other.gameObject.SetActive(false);
        }
        host.Player.Radius = playerRadius;
        host.Player.ProtectTimer = npc.ProtectTimer = -1;
        npc.Radius = npcRadius;
        npc.MoveDir = new Vector2(npcFacingX, 0);
        npc.transform.localPosition = host.Player.transform.localPosition + new Vector3(offsetX, 0, 0);
        return npc;
    }

    static DirectionController Stick(GameHost host)
    {
        // The stick's controller sits on the parent of the move area.
        return host.MoveArea.parent.GetComponent<DirectionController>();
    }

    [Fact]
    public void RoundsPrepareStartEndContinueAndGoHome()
    {
        GameHost host = Launch();
        Assert.StartsWith("state=PREPARE x=0.00 y=0.00 radius=0.50", host.Status());
        Assert.Contains("active=True camera.x=0.00 camera.y=0.00 camera.size=14.00", host.Status());

        host.Execute("start");
        // The radii are checked straight after start, before any frame runs, so they come from
        // spawning alone.
        Assert.All(Npcs(host), npc => Assert.InRange(npc.Radius, 1.5f, 2.4f));
        host.Run(0.1f);
        // After 0.1 s the player's protection reads between 2.85 and 2.95, so it is counting down
        // from about 3 s.
        Assert.InRange(host.Player.ProtectTimer, 2.85f, 2.95f);
        Assert.Contains("camera.size=7.00 energybar=1.00 noenergy=False npcs=30 foods=200", host.Status());
        Assert.All(Foods(host).Concat(Npcs(host)), a => Assert.True(GameMap.Instance.WorldRect.Contains(a.transform.localPosition)));
        Assert.Equal(host.Player.transform.position.x, host.Camera.transform.position.x);

        // Removing the player by hand stands in for its death. Two seconds later the round is
        // over, the stick area is inactive and the camera has zoomed out from 7 to about 9.
        host.Manager.RemoveActor(host.Player);
        host.Run(2f);
        Assert.Contains("state=GAMEOVER", host.Status());
        Assert.Contains("active=False", host.Status());
        Assert.InRange(host.Camera.orthographicSize, 8.95f, 9.05f);

        // Continue respawns the player inside the map, at least 5.1 from the ±50 by ±30 border,
        // with a full 3 s of protection and the camera back at 7.
        host.Execute("continue");
        host.Run(GameHost.FrameTime);
        Vector3 pos = host.Player.transform.localPosition;
        Assert.Contains("state=PLAYING", host.Status());
        Assert.InRange(host.Player.ProtectTimer, 2.95f, 3f);
        Assert.InRange(System.Math.Abs(pos.x), 0, 50 - 5.1f);
        Assert.InRange(System.Math.Abs(pos.y), 0, 30 - 5.1f);
        Assert.Equal(7f, host.Camera.orthographicSize);

        // Kills is set to 2 so that the menu's reset can be seen: the status returns to its
        // starting values and both actor counts drop to zero.
        host.Player.Kills = 2;
        host.Execute("menu");
        host.Run(GameHost.FrameTime);
        Assert.StartsWith("state=PREPARE x=0.00 y=0.00 radius=0.50 score=25 kills=0 energy=100.0", host.Status());
        Assert.Contains("npcs=0 foods=0", host.Status());
    }

    [Fact]
    public void SteeringTurnsTheMoverGraduallyAndKeepsItInTheMap()
    {
        GameHost host = StartRound();
        // A protection of 1000 s keeps the player from being bitten during the long runs.
        host.Player.ProtectTimer = 1000;
        RemoveFoods(host);
        DirectionController stick = Stick(host);
        // A drag of (60, 80), 100 px long, puts the pointer at (18, 24), which is the same
        // direction at 30 px long.
        host.Execute("drag 60 80");
        host.Run(GameHost.FrameTime);
        Assert.Equal(new Vector2(18, 24), (Vector2)stick.MovePointer.transform.localPosition);
        host.Run(1f);
        // The path keeps the drag's slope, 80 / 60 ≈ 1.33, and after one second the distance
        // covered times the radius is about 8.
        Vector3 pos = host.Player.transform.localPosition;
        Assert.InRange(pos.y / pos.x, 1.3f, 1.37f);
        Assert.InRange(new Vector2(pos.x, pos.y).magnitude * host.Player.Radius, 7.8f, 8.2f);

        // After 0.1 s of steering the other way, MoveDir.x is still positive, so the heading turns
        // over time instead of flipping.
        host.Execute("drag -30 0");
        host.Run(0.1f);
        Assert.InRange(host.Player.MoveDir.x, 0.1f, 0.59f);
        // After 8 more seconds the player rests with its edge on the map's left border at -50.
        host.Run(8f);
        Assert.Equal(-50 + host.Player.Radius, host.Player.transform.localPosition.x, 0.001f);

        host.Execute("release");
        host.Run(GameHost.FrameTime);
        Assert.Equal(Vector2.zero, (Vector2)stick.MovePointer.transform.localPosition);
    }

    [Fact]
    public void BoostSpendsEnergySpinsFasterAndRecovers()
    {
        GameHost host = StartRound();
        host.Player.ProtectTimer = 1000;
        host.Player.MoveDir = new Vector2(1, 0);
        // MoveDir is set to +x beforehand so that the boosted travel can be measured along x
        // alone.
        host.Execute("boost on");
        host.Run(0.1f);
        // The first 0.1 s of boost costs exactly 5 energy here.
        Assert.Equal(95f, host.Player.Energy);
        float x = host.Player.transform.localPosition.x;
        // In the next 0.5 s the boosted player covers 10.5 to 12.1 units and energy falls to
        // between 70 and 85, while the bar's front scale tracks Energy / 100.
        host.Run(0.5f);
        Assert.InRange(host.Player.transform.localPosition.x - x, 10.5f, 12.1f);
        Assert.InRange(host.Player.Energy, 70f, 85f);
        Assert.Equal(host.Player.Energy / 100f, host.EnergyBar.frontBar.localScale.x, 0.001f);

        // Five seconds without boost refill the energy to 100 and the bar to full.
        host.Execute("boost off");
        host.Run(5f);
        Assert.Contains("energy=100.0 protect", host.Status());
        Assert.Contains("energybar=1.00 noenergy=False", host.Status());
    }

    [Fact]
    public void EatingFoodGrowsTheEaterAndMovesTheFood()
    {
        GameHost host = StartRound();
        host.Player.ProtectTimer = 1000;
        Actor food = Foods(host)[0];
        float radius = host.Player.Radius;
        // Food placed 0.6 to the right of the player is eaten within 0.2 s.
        food.transform.localPosition = host.Player.transform.localPosition + new Vector3(0.6f, 0, 0);
        host.Run(0.2f);
        // Eating adds 0.01 to the squared radius: a radius of 0.5 becomes √0.26 ≈ 0.51. The scale
        // then equals the diameter.
        Assert.Equal(Mathf.Sqrt(radius * radius + 0.01f), host.Player.Radius, 0.001f);
        Assert.Equal(host.Player.Radius * 2, host.Player.transform.localScale.x, 0.001f);
        // The eaten piece is moved at least 1 unit away instead of being removed, so the food
        // count stays at 200.
        Assert.InRange(GameUtils.DistSqVector2(food.transform.localPosition, host.Player.transform.localPosition), 1, 1e4f);
        Assert.Equal(200, Foods(host).Length);

        // A food mesh has 30 vertices, and its colour has its largest channel at 1 and its
        // smallest at 0.5.
        Assert.Equal(30, food.GetComponent<MeshFilter>().mesh.vertices.Length);
        Color color = food.GetComponent<MeshRenderer>().material.color;
        float[] rgb = { color.r, color.g, color.b };
        Assert.Equal(1f, rgb.Max(), 0.001f);
        Assert.Equal(0.5f, rgb.Min(), 0.001f);

        // A food prefab that already has a mesh filter: every piece keeps its one filter and shares a mesh.
        host = new GameHost();
        // The filter is added before the host's first frames, so the template already has it when
        // the foods are made from it.
        host.Manager.FoodTemplate.gameObject.AddComponent<MeshFilter>().mesh = new Mesh();
        host.Run(GameHost.FrameTime * 2);
        host.Execute("start");
        host.Run(0.05f);
        Assert.Single(Foods(host).Select(f => f.GetComponent<MeshFilter>().mesh).Distinct());
    }

    [Fact]
    public void BiteThatKillsCountsAndRebornsTheNpc()
    {
        GameHost host = StartRound();
        // A player of radius 2 meets an NPC of radius 1.1 that is placed 2.5 ahead and faces away.
        Actor npc = Duel(host, 2f, 1.1f, 2.5f, 1f);
        host.Run(0.05f);
        Assert.Equal(1, host.Player.Kills);
        // The kill adds a quarter of the victim's squared radius: 4 + 1.21 / 4 = 4.3025.
        Assert.Equal(4 + 1.21f / 4, host.Player.Radius * host.Player.Radius, 0.001f);
        // The victim is reborn at once: it is active again, with radius 1.5 and fresh protection
        // near 3 s, and the NPC count stays at 30.
        Assert.True(npc.gameObject.activeInHierarchy);
        Assert.Equal(1.5f, npc.Radius);
        Assert.InRange(npc.ProtectTimer, 2.9f, 3f);
        Assert.Equal(30, Npcs(host).Length);
    }

    [Fact]
    public void BitesNeedHeadOnContactUnprotectedInPlay()
    {
        // Protected: nothing happens.
        GameHost host = StartRound();
        Actor npc = Duel(host, 2f, 1.5f, 2.5f, 1f);
        npc.ProtectTimer = 3;
        host.Run(0.05f);
        Assert.Equal(1.5f, npc.Radius);

        // From behind: nothing happens.
        host = StartRound();
        // The NPC is 2.5 behind the player and faces away from it, so the two touch back to back.
        npc = Duel(host, 2f, 1.5f, -2.5f, -1f);
        host.Run(0.05f);
        Assert.Equal(1.5f, npc.Radius);

        // A bite that doesn't kill: the victim loses the quarter of its area that the biter gains.
        host = StartRound();
        // Radius 1 bites radius 2: the player's squared radius goes to 1 + 4 / 4 = 2 and the NPC's
        // to 4 - 1 = 3, and no kill is counted.
        npc = Duel(host, 1f, 2f, 2.5f, 1f);
        host.Run(0.05f);
        Assert.Equal(2f, host.Player.Radius * host.Player.Radius, 0.001f);
        Assert.Equal(3f, npc.Radius * npc.Radius, 0.001f);
        Assert.Equal(0, host.Player.Kills);

        // A dead player ends the round.
        host = StartRound();
        // The NPC of radius 2, placed 2 behind the player and facing it, bites the player of
        // radius 0.5.
        npc = Duel(host, 0.5f, 2f, -2f, 1f);
        host.Run(0.05f);
        Assert.Contains("state=GAMEOVER", host.Status());

        // Outside play, contacts with the player are ignored.
        host = StartRound();
        npc = Duel(host, 0.5f, 2f, -2f, 1f);
        // GameOver is called directly so that the same contact happens outside play.
        host.Runtime.GameOver();
        host.Run(0.05f);
        Assert.Equal(2f, npc.Radius);
        Assert.True(host.Player.gameObject.activeInHierarchy);
    }

    [Fact]
    public void NpcsWearKnivesAndFleeSeekOrWander()
    {
        GameHost host = StartRound();
        // Each NPC's texture has a name that starts with knife.
        Assert.All(Npcs(host), npc => Assert.StartsWith("knife", npc.GetComponent<MeshRenderer>().material.mainTexture.name));

        // The NPC, of radius 1, is 7 units to the right of a player of radius 2.
        Actor target = Duel(host, 2f, 1f, 7f, 1f);
        NpcActorController controller = target.GetComponent<NpcActorController>();
        // Fleeing the bigger player points the NPC straight away from it, along +x.
        controller.SetStragegy(new NpcStragegyFlee(controller));
        host.Run(GameHost.FrameTime);
        Assert.Equal(new Vector2(1, 0), target.TargetDir);

        // Shrunk to 0.5, the player is now the smaller one, and SeekFlee turns the NPC toward it,
        // along -x.
        host.Player.Radius = 0.5f;
        controller.SetStragegy(new NpcStragegySeekFlee(controller));
        host.Run(GameHost.FrameTime);
        Assert.Equal(new Vector2(-1, 0), target.TargetDir);

        // At 20 units away, Seek is checked only for giving a direction of unit length.
        target.transform.localPosition = host.Player.transform.localPosition + new Vector3(20, 0, 0);
        controller.SetStragegy(new NpcStragegySeek(controller));
        host.Run(GameHost.FrameTime);
        Assert.Equal(1f, target.TargetDir.magnitude, 0.001f);
    }

    [Fact]
    public void PromptsRateAndQuit()
    {
        GameHost host = Launch();
        // The console is captured because the rating stub reports through Debug.Log.
        StringWriter console = new StringWriter();
        System.Console.SetOut(console);
        host.Execute("rate");
        Assert.Contains("dialog=True text=Enjoying This Game?", host.Status());
        host.Execute("no");
        Assert.Contains("dialog=False", host.Status());
        host.Execute("rate");
        host.Execute("yes");
        Assert.Contains("rating page", console.ToString());

        host.Execute("quit");
        // Declining leaves the quit flag clear. Accepting sets it, and after that Run no longer
        // advances Time.time.
        host.Execute("no");
        Assert.False(Engine.quitRequested);
        host.Execute("quit");
        host.Execute("yes");
        Assert.True(Engine.quitRequested);
        float time = Time.time;
        host.Run(1f);
        Assert.Equal(time, Time.time);
    }

    [Fact]
    public void StickWorksByTouchAndIgnoresInputOutsidePlay()
    {
        GameHost host = StartRound();
        DirectionController stick = Stick(host);
        Vector2 centre = host.MoveArea.position;
        // A touch that begins at the move area's centre and moves 10 px up puts the pointer at (0,
        // 10) and the target direction straight up.
        Input.SetTouches(new Touch { fingerId = 3, position = centre, phase = TouchPhase.Began });
        host.Run(GameHost.FrameTime);
        Input.SetTouches(new Touch { fingerId = 3, position = centre + new Vector2(0, 10), phase = TouchPhase.Moved });
        host.Run(GameHost.FrameTime);
        Assert.Equal(new Vector2(0, 10), (Vector2)stick.MovePointer.transform.localPosition);
        Assert.Equal(new Vector2(0, 1), host.Player.TargetDir);

        // Under 1 px counts as none.
        Input.SetTouches(new Touch { fingerId = 3, position = centre + new Vector2(0.5f, 0), phase = TouchPhase.Moved });
        host.Run(GameHost.FrameTime);
        Assert.Equal(Vector2.zero, host.Player.TargetDir);
        // Ending the touch recentres the pointer.
        Input.SetTouches(new Touch { fingerId = 3, position = centre, phase = TouchPhase.Ended });
        host.Run(GameHost.FrameTime);
        Assert.Equal(Vector2.zero, (Vector2)stick.MovePointer.transform.localPosition);

        // No energy, no boost; the label shows.
        host.Player.Energy = 3;
        host.Execute("boost on");
        host.Run(GameHost.FrameTime);
        // Energy stays between 3 and 3.5, so no boost was spent during the frame.
        Assert.InRange(host.Player.Energy, 3f, 3.5f);
        Assert.True(host.EnergyBar.NoEnergyLabel.activeInHierarchy);

        // In the menu, drag and boost have no effect: the stick is hidden, there is no target
        // direction and energy is full.
        host.Execute("boost off");
        host.Execute("menu");
        host.Execute("drag 30 0");
        host.Execute("boost on");
        host.Run(0.1f);
        Assert.False(stick.MoveObj.activeInHierarchy);
        Assert.Equal(Vector2.zero, host.Player.TargetDir);
        Assert.Equal(100f, host.Player.Energy);

        // Back in play, the stick shows again.
        host.Execute("start");
        host.Run(GameHost.FrameTime);
        Assert.True(stick.MoveObj.activeInHierarchy);
    }
}
