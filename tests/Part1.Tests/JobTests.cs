/*
 * Runs the first part's game from its own start scenes and checks the menu, walking, jumping,
 * dash, possession, box grabbing, robot patrols, stuns and the finish. Each test gets a fresh run
 * from the Jobs base and types lines into the host: a click, a key, an empty frame, or a frame
 * count with held keys such as "40 W A". It then asserts on objects found by name, on animator
 * parameters, on CameraFollow.target and on the captured output. Most tests start from Level1, and
 * PossessRobot1 builds on it to put the ghost inside Robot1 first.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Bölüm 1'in işleri: başlangıcın kendi sahneleri, yazılan tuşlar ve kareler üzerinden.
public class JobTests : Jobs
{
    /// <summary>
    /// The Animator is looked up on the playerController's visualRoot, so the named object must
    /// carry a playerController, which Robot1 also does.
    /// </summary>
    static Animator Anim(string name) => Of<playerController>(name).visualRoot.GetComponent<Animator>();

    /// <summary>
    /// The empty line after the click lets the loaded level run once before the test's own input.
    /// </summary>
    void Level1() => Play("click Start", "");

    // Robot1, kenarda dönen Robot2'ye çarpıp geri gelir ve hayaletin önünde durur; F onu ele geçirir.
    void PossessRobot1() { Level1(); Play("300", "F", "55"); }

    [Fact]
    public void StartLoadsTheSceneAfterTheMenu()
    {
        Play("click Start");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void ExitLogsAndEndsTheRun()
    {
        Play("click Exit");
        Assert.Contains("log: Oyundan çıkılıyor...", output.ToString());
        Assert.True(Host.Quit);
    }

    [Fact]
    public void CameraFollowsTheGhostThenTheRobotThenTheGhost()
    {
        PossessRobot1();
        Transform cam = Get("Main Camera").transform;
        // Exact equality with the target plus (0, 0, -10) means the camera follows with no lag or
        // smoothing.
        Assert.Equal(8f, Of<Camera>("Main Camera").orthographicSize);
        Assert.Equal(Get("Robot1").transform.position + new Vector3(0f, 0f, -10f), cam.position);
        Play("F", "");
        Assert.Equal(Get("Ghost").transform.position + new Vector3(0f, 0f, -10f), cam.position);
        // With the static target cleared, the camera must stay put while the ghost walks for ten
        // frames.
        CameraFollow.target = null;
        Vector3 before = cam.position;
        Play("10 D");
        Assert.Equal(before, cam.position);
    }

    [Fact]
    public void WalkEasesTowardMoveSpeedAndTurnsTheVisual()
    {
        Level1();
        Rigidbody2D rb = Of<Rigidbody2D>("Ghost");
        Play("3 D");
        // After 3 frames the x speed is between 1 and 7.9, and after 30 more it is between 7.9 and
        // 8, so walking eases toward 8 instead of jumping to it.
        Assert.InRange(rb.velocity.x, 1f, 7.9f);
        Play("30 D");
        Assert.InRange(rb.velocity.x, 7.9f, 8f);
        Play("A");
        Assert.Equal(-1f, Of<playerController>("Ghost").visualRoot.localScale.x);
        // Speed must read exactly 1 here, not the body's x velocity, which was near 8 one frame
        // earlier.
        Assert.Equal(1f, Anim("Ghost").parameters["Speed"]);
    }

    [Fact]
    public void JumpOnlyFromTheGroundAndTwiceAsHighWithMutlu()
    {
        Level1();
        Rigidbody2D rb = Of<Rigidbody2D>("Ghost");
        Play("W");
        Assert.Equal(12f, rb.velocity.y);
        // One frame later the ghost is airborne, so this W must not reset the velocity to 12, and
        // gravity has already lowered it.
        Play("W");
        Assert.True(rb.velocity.y < 12f);
        // Sixty idle frames let the ghost land, and then the mask is set directly on the
        // component.
        Play("60");
        Of<playerController>("Ghost").currentMask = playerController.MaskType.Mutlu;
        Play("W");
        Assert.Equal(24f, rb.velocity.y);
        Assert.Contains("log: Mutlu Maske: 2 Katı Zıplama!", output.ToString());
    }

    [Fact]
    public void DashOnlyWithSinirliThenWaitsForTheCooldown()
    {
        Level1();
        Rigidbody2D rb = Of<Rigidbody2D>("Ghost");
        // With the default mask, Shift leaves the ghost still.
        Play("LeftShift");
        Assert.Equal(0f, rb.velocity.x);
        Of<playerController>("Ghost").currentMask = playerController.MaskType.Sinirli;
        Play("LeftShift");
        // The dash sets x speed 20 and gravity 0, and ten frames later both are back at 0 and 3.
        Assert.Equal((20f, 0f), (rb.velocity.x, rb.gravityScale));
        Play("10");
        Assert.Equal((0f, 3f), (rb.velocity.x, rb.gravityScale));
        // The cooldown outlasts those ten frames but ends within the next fifty.
        Play("LeftShift");
        Assert.Equal(0f, rb.velocity.x);
        Play("50", "LeftShift");
        Assert.Equal(20f, rb.velocity.x);
    }

    [Fact]
    public void PossessTakesARobotInReachThatIsNotStunned()
    {
        Level1();
        // F on the first frame, before Robot1 has come near, takes nothing.
        Play("F", "55");
        Assert.True(Get("Ghost").activeSelf);
        Assert.True(Of<NPCBehavior>("Robot1").enabled);
        Play("240");
        // Robot1 is stunned before F, so this F fails as well.
        Of<NPCBehavior>("Robot1").GetStunned();
        Play("F", "55");
        Assert.True(Get("Ghost").activeSelf);
        // By now more than 250 frames have passed since the stun, which
        // StunHoldsTheRobotFiveSecondsOnce shows is enough to end it. F stops the ghost and fires
        // GhostAttack, and the takeover lands within the next 55 frames.
        Play("200", "F");
        Assert.Equal(Vector2.zero, Of<Rigidbody2D>("Ghost").velocity);
        Assert.Equal("trigger", Anim("Ghost").parameters["GhostAttack"]);
        Play("55");
        // Possession hides the ghost, switches Robot1 from NPCBehavior to its playerController and
        // moves the camera target to it.
        Assert.False(Get("Ghost").activeSelf);
        Assert.False(Of<NPCBehavior>("Robot1").enabled);
        Assert.True(Of<playerController>("Robot1").enabled);
        Assert.Equal(true, Anim("Robot1").parameters["IsZombie"]);
        Assert.Same(Get("Robot1").transform, CameraFollow.target);
    }

    [Fact]
    public void EjectBringsTheGhostBackWithTheRobotsMaskAndStunsTheRobot()
    {
        PossessRobot1();
        Play("F", "");
        GameObject ghost = Get("Ghost");
        Assert.True(ghost.activeSelf);
        // The ghost reappears near x -6.3 with Robot1's Mutlu mask, and Robot1 returns to
        // NPCBehavior stunned, with Speed 0 and IsZombie cleared.
        Assert.Equal(-6.3f, ghost.transform.position.x, 2);
        Assert.Equal(playerController.MaskType.Mutlu, ghost.GetComponent<playerController>().currentMask);
        Assert.Same(ghost.transform, CameraFollow.target);
        Assert.True(Of<NPCBehavior>("Robot1").enabled && Of<NPCBehavior>("Robot1").isStunned);
        Assert.False(Of<playerController>("Robot1").enabled);
        Assert.Equal((0f, false), (Anim("Robot1").parameters["Speed"], Anim("Robot1").parameters["IsZombie"]));
    }

    [Fact]
    public void GrabDragsTheBoxAndReleaseLeavesIt()
    {
        PossessRobot1();
        Transform box = Get("Box").transform;
        // Right after possession E finds no box in reach, so no FixedJoint2D is added.
        Play("E", "");
        Assert.Null(Of<FixedJoint2D>("Robot1"));
        // After jumping and walking left to the box, E adds a joint on Robot1 that holds the box
        // and freezes its rotation.
        Play("40 W A", "60 A", "E");
        Assert.Same(Of<Rigidbody2D>("Box"), Of<FixedJoint2D>("Robot1").connectedBody);
        Assert.True(Of<Rigidbody2D>("Box").freezeRotation);
        float gap = Get("Robot1").transform.position.x - box.position.x;
        Play("20 D");
        // The gap holds to three decimals because Physics2D.Step moves a jointed body together
        // with the body that owns the joint.
        Assert.Equal(gap, Get("Robot1").transform.position.x - box.position.x, 3);
        // While holding, the visual keeps facing left even though the robot walks right.
        Assert.Equal(-1f, Of<playerController>("Robot1").visualRoot.localScale.x);
        Play("E", "");
        Assert.Null(Of<FixedJoint2D>("Robot1"));
        float x = box.position.x;
        Play("10 D");
        // Once the joint is removed, the box stays where it is while the robot walks away.
        Assert.Equal(x, box.position.x);
        Play("30 A", "E");
        Assert.NotNull(Of<FixedJoint2D>("Robot1"));
        // Ejecting with F also removes the joint.
        Play("F", "");
        Assert.Null(Of<FixedJoint2D>("Robot1"));
    }

    [Fact]
    public void RobotsTurnAtTheEdgeAtEachOtherAndAtTheWall()
    {
        Level1();
        Play("40 W A");
        NPCBehavior r1 = Of<NPCBehavior>("Robot1"), r2 = Of<NPCBehavior>("Robot2");
        var turns = new System.Collections.Generic.List<(string robot, float x)>();
        for (int i = 0; i < 300; i++)
        {
            float s1 = r1.movementSpeed, s2 = r2.movementSpeed;
            Play("");
            // A turn is a change in movementSpeed across one frame, and the robot's x is recorded
            // at that frame.
            if (s1 != r1.movementSpeed) turns.Add(("Robot1", r1.transform.position.x));
            if (s2 != r2.movementSpeed) turns.Add(("Robot2", r2.transform.position.x));
        }
        // Robot2 turns first at the edge, between x 5 and 6. Then Robot1 and Robot2 turn on
        // meeting, 0.8 apart in x, and Robot1 later turns beyond x -8 at the wall.
        Assert.Equal("Robot2", turns[0].robot);
        Assert.InRange(turns[0].x, 5f, 6f);
        Assert.Equal(new[] { "Robot1", "Robot2" }, turns.Skip(1).Take(2).Select(t => t.robot));
        Assert.Equal(turns[1].x + 0.8f, turns[2].x, 2);
        Assert.Contains(turns, t => t.robot == "Robot1" && t.x < -8f);
        // The robot's x scale sign follows its movementSpeed sign, so it faces the way it walks.
        Assert.Equal(Mathf.Sign(r1.movementSpeed), Mathf.Sign(r1.transform.localScale.x));
    }

    [Fact]
    public void StunHoldsTheRobotFiveSecondsOnce()
    {
        Level1();
        NPCBehavior robot = Of<NPCBehavior>("Robot1");
        robot.GetStunned();
        Play("125");
        // A second GetStunned halfway through must not restart the timer, because 125 more frames
        // end the stun.
        robot.GetStunned();
        // While stunned, the visual lies rotated 90 degrees about z, and both x speed and Speed
        // are 0.
        Assert.Equal(Quaternion.Euler(0f, 0f, 90f), robot.visualRoot.rotation);
        Assert.Equal(0f, Of<Rigidbody2D>("Robot1").velocity.x);
        Assert.Equal(0f, Anim("Robot1").parameters["Speed"]);
        Play("125");
        Assert.False(robot.isStunned);
        Assert.Equal(Quaternion.identity, robot.visualRoot.rotation);
        Play("");
        // One frame after the stun ends, Robot1 walks again at 2.5.
        Assert.Equal(2.5f, Of<Rigidbody2D>("Robot1").velocity.x);
    }

    [Fact]
    public void FinishFadesAndLoadsTheNextLevelForThePlayerOnly()
    {
        Level1();
        CanvasGroup panel = Of<CanvasGroup>("BlackPanel");
        Assert.Equal((0f, false), (panel.alpha, panel.blocksRaycasts));
        Assert.NotNull(Of<AudioSource>("Finish"));
        // The box is placed at x -18.5 for one frame, and the finish must not react to it.
        Get("Box").transform.position = new Vector3(-18.5f, 0.4f, 0f);
        Play("");
        Assert.DoesNotContain("log: 2", output.ToString());
        Play("40 W A", "50 W A");
        Assert.Contains("sound: basari", output.ToString());
        // The ghost's arrival plays the sound and turns off the finish sprite and collider while
        // the panel is partway faded.
        Assert.False(Of<SpriteRenderer>("Finish").enabled || Of<Collider2D>("Finish").enabled);
        Assert.InRange(panel.alpha, 0.01f, 0.99f);
        Play("100");
        Assert.Equal("Level2", SceneManager.GetActiveScene().name);
        // After 100 more frames Level2 is active, and its load line appears exactly once.
        Assert.Single(output.ToString().Split('\n'), l => l == "scene: Level2");
    }
}
