/*
 * Checks the game end to end through the example host. Each test gets a freshly built scene, feeds
 * it lines of held input through Scene.Play, and then inspects the player's fields, the scene's
 * objects and the animators' recorded triggers. Time moves 0.125 s per frame and the player's
 * speed is 4, so one frame of walking covers 0.5 units and six frames cover the 3 units between
 * neighbouring objects of the row. The stub engine moves bodies before it runs Update, so a
 * velocity set in one frame only takes effect in the next, and the expected positions account for
 * that.
 */
using UnityEngine;
using Xunit;

// Each test builds the example's scene and plays it a line of held input at a time, as a player does.
public class GameTests
{
    /// <summary>
    /// xUnit makes a new instance for every test, so each test starts from a scene rebuilt by
    /// Build, whose Engine.Clear also resets time, held input and the static object list.
    /// </summary>
    readonly PlayerScript p = Scene.Build();

    static void Play(params string[] lines)
    {
        foreach (var line in lines)
            Scene.Play(line);
    }

    // Past the menu, walks up into Despertador (the first of the row) or on along the row.
    void StartAndWalkTo(int objectIndex) => Play("Fire1", "Vertical=1*6", $"Horizontal=1*{6 * objectIndex}");

    // Uses the objects of the row in the ritual order, closing each dialog and waiting out each memory.
    void Ritual(int count)
    {
        Play("Fire1");
        // Each step walks 6 frames to the next object and uses it with Jump, then waits four empty
        // frames before a Jump closes the dialog; after every third step, 24 frames (3 s of
        // MemoryClip's length at 0.125 s) let the memory finish.
        for (int i = 0; i < count; i++)
            Play(i == 0 ? "Vertical=1*6" : "Horizontal=1*6", "Jump", "*4", "Jump", i % 3 == 2 ? "*24" : "");
    }

    [Fact]
    public void MenuHoldsThePlayerUntilFire1StartsPlay()
    {
        Play("Vertical=1*4");
        Assert.True(p.menuCamera.enabled);
        Assert.False(p.mainCamera.enabled || p.dialogText.enabled || p.dialogImage.enabled || p.memoryText.enabled || p.imageCamera.enabled);
        Assert.False(p.memory1.activeSelf || p.memory2.activeSelf || p.memory3.activeSelf || p.memory4.activeSelf);
        Assert.Equal(0, p.transform.position.z);

        Play("Fire1", "Vertical=1*3");
        Assert.Equal(new[] { "camGoAway" }, p.menuController.triggers);
        Assert.True(p.mainCamera.enabled);
        Assert.False(p.menuCamera.enabled || p.logo.activeSelf || p.creditsText.enabled);
        // The first Vertical frame's velocity only moves the body in the second frame, so three
        // frames take two steps of 0.5 and z is 1.
        Assert.Equal(1, p.transform.position.z);
    }

    [Fact]
    public void WalkingSetsVelocityFacingAndAnimationAndLettingGoKeepsTheFacing()
    {
        Play("Fire1", "Horizontal=1");
        Assert.Equal(4, p.rb.velocity.x);
        Assert.True(p.playerController.GetBool("isMoving"));
        Play("");
        Assert.Equal(0, p.rb.velocity.x);
        Assert.False(p.playerController.GetBool("isMoving"));
        var facing = p.transform.rotation * Vector3.forward;
        Assert.Equal(1, facing.x, 4);
        Assert.Equal(0, facing.z, 4);
    }

    [Fact]
    public void WalkingIntoAnObjectSelectsItAndWalkingOutClearsIt()
    {
        // With index 0 the Horizontal line asks for zero frames, so the walk ends at z = 2.5, half
        // a unit from Despertador at z = 3, which is inside the reach of 1.
        StartAndWalkTo(0);
        Assert.Equal("Despertador", p.objName);
        // The first frame still carries the +z velocity, to z = 3; the other three frames bring z
        // to 1.5, out of reach.
        Play("Vertical=-1*4");
        Assert.Equal("", p.objName);
    }

    [Fact]
    public void UsingAnObjectShowsItsLineFreezesThePlayerAndMarksTheObject()
    {
        // Five frames bring z to 2. The last line's frame moves the player to 2.5 and finds the
        // contact before its Update reads Jump.
        Play("Fire1", "Vertical=1*5", "Vertical=1 Jump");
        Assert.Equal("Another Day. Another chance \n to fill this void in my soul.", p.dialogText.text);
        Assert.True(p.dialogText.enabled && p.dialogImage.enabled);
        var despertador = GameObject.Find("Despertador");
        Assert.False(despertador.GetComponent<ObjectScript>().canAct);
        Assert.True(despertador.GetComponent<ShakeScript>().canShake);
        Assert.Same(p.cinzaMat, despertador.GetComponent<MeshRenderer>().material);

        var frozenAt = p.transform.position;
        Play("Vertical=1*3");
        Assert.Equal(frozenAt.z, p.transform.position.z);
        Assert.False(p.playerController.GetBool("isMoving"));
    }

    [Fact]
    public void AWrongStepShowsItsWrongLineAndNoMemoryFollows()
    {
        StartAndWalkTo(3);
        Play("Jump");
        Assert.Equal("I hate having to wear a suit \n to work, but I can't cook in pajamas.", p.dialogText.text);
        Assert.True(p.playerSuit.activeSelf);
        Assert.False(p.playerPajamas.activeSelf);

        Play("*4", "Jump");
        Assert.False(p.dialogText.enabled || p.memoryText.enabled || p.imageCamera.enabled);
        Play("Horizontal=1*2");
        // Walking ends near x = 9 at the fourth object. The first Horizontal frame moves with the
        // velocity left by the empty frame before it, which is 0, so only the second frame adds
        // 0.5.
        Assert.Equal(9.5f, p.transform.position.x);
    }

    [Fact]
    public void JumpWithNothingSelectedDoesNothing()
    {
        Play("Fire1", "Jump");
        Assert.False(p.dialogText.enabled);
        Assert.All(Scene.objectNames, name => Assert.True(GameObject.Find(name).GetComponent<ObjectScript>().canAct));
    }

    [Fact]
    public void AUsedObjectIsNotSelectedAgain()
    {
        StartAndWalkTo(0);
        Play("Jump", "*4", "Jump", "Vertical=-1*4", "*16", "Vertical=1*4");
        Assert.Equal("", p.objName);
    }

    [Fact]
    public void JumpClosesTheDialogOnlyAfterHalfASecond()
    {
        StartAndWalkTo(0);
        // Four more Jump frames, half a second at 0.125 s each, leave the dialog open; the frame
        // after them closes it.
        Play("Jump", "Jump*4");
        Assert.True(p.dialogText.enabled);
        Play("Jump");
        Assert.False(p.dialogText.enabled);
    }

    [Fact]
    public void EveryThirdRightStepShowsTheNextMemoryAndFreezesThePlayer()
    {
        Ritual(2);
        Play("Horizontal=1*6", "Jump", "*4", "Jump");
        Assert.True(p.memory1.activeSelf && p.memoryText.enabled && p.imageCamera.enabled);
        Assert.False(p.dialogText.enabled);
        Assert.StartsWith("I don't like being alone.", p.memoryText.text);
        Play("Horizontal=1*2");
        // The player stays at the third object, x = 6.
        Assert.Equal(6, p.transform.position.x);
    }

    [Fact]
    public void TheRitualInOrderEndsWithTheFourthMemory()
    {
        Ritual(12);
        Assert.False(p.memory4.activeSelf || p.memoryText.enabled || p.imageCamera.enabled);
        Assert.Equal("And once again, I go to work \n hoping to come back home for them.", p.dialogText.text);
        // Animator keeps every SetTrigger call, so each list holding a single entry shows that the
        // trigger fired once in the whole ritual.
        Assert.Equal(new[] { "mainCamEnd" }, p.cameraAnimController.triggers);
        Assert.Equal(new[] { "canvasAnimTrigger" }, p.canvasAnimController.triggers);
    }

    [Fact]
    public void AUsedObjectShakesAroundItsStartThenRestsThereWithItsColliderOn()
    {
        StartAndWalkTo(0);
        Play("Jump", "*2");
        var despertador = GameObject.Find("Despertador");
        var at = despertador.transform.position;
        // The ±0.2 bounds around (0, 0, 3) are the xMin, xMax, zMin and zMax values that Scene
        // gives every object.
        Assert.InRange(at.x, -0.2f, 0.2f);
        Assert.InRange(at.z, 2.8f, 3.2f);
        Assert.Equal(0, at.y);
        Assert.False(despertador.GetComponent<BoxCollider>().enabled);

        Play("*12");
        Assert.Equal((0f, 3f), (despertador.transform.position.x, despertador.transform.position.z));
        Assert.True(despertador.GetComponent<BoxCollider>().enabled);
    }

    [Fact]
    public void TheMainCameraKeepsItsOffsetToThePlayer()
    {
        Play("Fire1", "Vertical=1*3", "Horizontal=-1*3");
        var offset = p.mainCamera.transform.position - p.transform.position;
        // Scene places the camera at (0, 6, -6) while the player is at the origin, so this offset
        // is the one it started with.
        Assert.Equal((0f, 6f, -6f), (offset.x, offset.y, offset.z));
    }

    [Fact]
    public void TheCanvasFacesTheWayTheMainCameraFaces()
    {
        Play("");
        var canvas = GameObject.Find("Canvas").transform.rotation;
        var camera = p.mainCamera.transform.rotation;
        foreach (var axis in new[] { Vector3.forward, Vector3.up })
        {
            Vector3 a = canvas * axis, b = camera * axis;
            // The rotations are built in floats, so the rotated axes are compared within 1e-4
            // rather than exactly.
            Assert.Equal(new[] { b.x, b.y, b.z }, new[] { a.x, a.y, a.z }, (x, y) => System.Math.Abs(x - y) < 1e-4);
        }
    }

    [Fact]
    public void TheGameManagerTakesThePlayersScript()
    {
        Play("");
        Assert.Same(p, GameObject.Find("GameManager").GetComponent<GameManagerScript>().playerScript);
    }
}
