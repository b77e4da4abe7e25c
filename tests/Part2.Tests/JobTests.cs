/*
 * Runs the second part, whose player scene and ghost scene are swapped with Tab. Each test types
 * lines to the host and asserts on named objects, scene names and captured output. Level1 starts
 * from the menu, and Level2 also presses Tab and waits so that the scene with the Ghost, Robot and
 * Box is active.
 */
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Bölüm 2'nin işleri: başlangıcın kendi sahneleri, yazılan tuşlar ve kareler üzerinden.
public class JobTests : Jobs
{
    static string Scene => SceneManager.GetActiveScene().name;

    void Level1() => Play("click Start", "");
    /// <summary>
    /// Tab, then 30 and 5 more frames, is enough for the ghost scene to load before the test's
    /// input.
    /// </summary>
    void Level2() => Play("click Start", "Tab", "30", "5");

    [Fact]
    public void StartLoadsBuildIndexOne()
    {
        Play("click Start");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void QuitLogsAndEndsTheRun()
    {
        Play("click Quit");
        Assert.Contains("log: Oyun kapatıldı.", output.ToString());
        Assert.True(Host.Quit);
    }

    [Fact]
    public void WalkSetsSpeedAtOnceAndTurnsTheVisual()
    {
        Level1();
        Transform root = Of<playerController>("Player").visualRoot;
        Play("D");
        // D sets x speed 5 at once with no easing, and facing shows in the visual's z scale, not
        // its x.
        Assert.Equal((5f, -1f), (Of<Rigidbody2D>("Player").velocity.x, root.localScale.z));
        Play("A");
        Assert.Equal((-5f, 1f), (Of<Rigidbody2D>("Player").velocity.x, root.localScale.z));
        Level2();
        Play("D");
        // In the ghost scene the same key moves the Ghost at 15.
        Assert.Equal(15f, Of<Rigidbody2D>("Ghost").velocity.x);
    }

    [Fact]
    public void SpaceJumpsThePlayerButNotTheGhost()
    {
        Level1();
        Play("Space");
        Assert.Equal(12f, Of<Rigidbody2D>("Player").velocity.y);
        Play("5", "Space");
        // Five frames after the jump a second Space does not restart it.
        Assert.True(Of<Rigidbody2D>("Player").velocity.y < 12f);
        Level2();
        Play("Space");
        // The Ghost does not jump at all.
        Assert.Equal(0f, Of<Rigidbody2D>("Ghost").velocity.y);
    }

    [Fact]
    public void DashThrowsTheBodyThenWaitsForTheCooldown()
    {
        Level1();
        Rigidbody2D rb = Of<Rigidbody2D>("Player");
        Play("K");
        // With no walk key held, K throws the body left at 50. Four frames later speed is 0 and
        // gravity is back at 3, and K is refused until the 50-frame wait has passed.
        Assert.Equal(-50f, rb.velocity.x);
        Play("4");
        Assert.Equal((0f, 3f), (rb.velocity.x, rb.gravityScale));
        Play("K");
        Assert.Equal(0f, rb.velocity.x);
        Play("50", "K");
        Assert.Equal(-50f, rb.velocity.x);
    }

    [Fact]
    public void NumberKeysChooseTheMask()
    {
        Level1();
        playerController player = Of<playerController>("Player");
        Play("Alpha2");
        Assert.Equal(playerController.MaskType.Mutlu, player.currentMask);
        Play("Alpha3");
        Assert.Equal(playerController.MaskType.Sinirli, player.currentMask);
        Play("Alpha1");
        Assert.Equal(playerController.MaskType.Normal, player.currentMask);
    }

    [Fact]
    public void TabSwitchesToTheGhostSceneAndBackOnce()
    {
        Level1();
        playerController player = Of<playerController>("Player");
        Play("Alpha2", "D", "Tab");
        // Tab first zeroes the player's collider size and x speed and disables the player.
        Assert.Equal(Vector2.zero, Of<BoxCollider2D>("Player").size);
        Assert.Equal(0f, Of<Rigidbody2D>("Player").velocity.x);
        Assert.False(player.enabled);
        Play("10", "Tab", "20");
        // The second Tab during the wait is ignored: the ghost scene loads once and the mask
        // resets to Normal.
        Assert.Equal("Level2_NPC_control", Scene);
        Assert.Equal(playerController.MaskType.Normal, player.currentMask);
        Assert.Equal(1, Count("scene: separated_levels/Level2_NPC_control"));
        Play("Tab", "30");
        // Tab in the ghost scene returns to the player scene within 30 frames.
        Assert.Equal("Level1_Player_control", Scene);
    }

    [Fact]
    public void GhostTakesTheBoxBelowDragsItAndDropsIt()
    {
        Level2();
        FixedJoint2D joint = Of<FixedJoint2D>("Ghost");
        Transform box = Get("Box").transform;
        Play("D M", "D");
        // After one step right, M finds no box below the ghost.
        Assert.Null(joint.connectedBody);
        Play("A", "M", "");
        // One step back puts the box below, and M connects it to the ghost's joint and enables it.
        Assert.Same(Of<Rigidbody2D>("Box"), joint.connectedBody);
        Assert.True(joint.enabled);
        Play("10 D");
        // Ten frames right drag the box to x 3, and its visual's z scale flips to -1.
        Assert.Equal(3f, box.position.x, 3);
        Assert.Equal(-1f, Of<BoxController>("Box").visualRoot.localScale.z);
        Play("10 A", "M", "10 D");
        Assert.Null(joint.connectedBody);
        // The box returns to 0 with the ghost, and after M it stays there while the ghost walks
        // off. Thirty frames later the joint is disabled.
        Assert.Equal(0f, box.position.x, 3);
        Play("30");
        Assert.False(joint.enabled);
        box.position = Get("Ghost").transform.position;
        Play("M", "");
        // A box at the ghost's own position is not picked up.
        Assert.Null(joint.connectedBody);
    }

    [Fact]
    public void BatteriesAreCountedOnceEach()
    {
        Level1();
        Play("40 D");
        Assert.Equal(1, Of<Depositor>("Player").toplananPil);
        Play("80 A");
        Assert.Equal(2, Of<Depositor>("Player").toplananPil);
        // Walking back left raises the count only to 2, and the object named Pil is inactive.
        Assert.False(Get("Pil").activeSelf);
    }

    [Fact]
    public void DoorNeedsTwoBatteriesThenFadesAndLoadsTheMenu()
    {
        Level1();
        Play("70 D");
        // Reaching the door with one battery plays no sound, and after the second battery it does.
        Assert.DoesNotContain("sound: basari", output.ToString());
        Play("110 A", "110 D");
        Assert.Contains("sound: basari", output.ToString());
        Play("120");
        // The panel stays at 0 for the 120 frames after the sound, is partly faded 40 frames
        // later, and Menu is active after 40 more.
        Assert.Equal(0f, Of<CanvasGroup>("BlackPanel").alpha);
        Play("40");
        Assert.InRange(Of<CanvasGroup>("BlackPanel").alpha, 0.1f, 0.9f);
        Play("40");
        Assert.Equal("Menu", Scene);
    }

    [Fact]
    public void GetStunnedSetsTheFlag()
    {
        Level2();
        Of<NPCBehavior>("Robot").GetStunned();
        Assert.True(Of<NPCBehavior>("Robot").isStunned);
    }
}
