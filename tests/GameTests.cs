/*
 * Tests the game scene's start layout, turning by drag, bouncing on a landing, falling through a
 * ring and the long press. Each constructor sets Item.pifuid to 6 before loading "Game"; the ball
 * colour the first test expects is read with that value in place.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static TestScene;

public class GameTests
{
    /// <summary>
    /// Both properties are looked up again on every read, after each test's own Load.
    /// </summary>
    private static Transform Cylinder => Scenes.Get("Cylinder").transform;
    private static Rigidbody Body => Play.Ball.GetComponent<Rigidbody>();

    public GameTests()
    {
        Item.pifuid = 6;
        Load("Game");
    }

    [Fact]
    public void StartCutsGapsMarksBlueSegmentsAndColoursTheBall()
    {
        Assert.Equal(2, Time.timeScale);
        Assert.Equal(new Color(219 / 255f, 58 / 255f, 58 / 255f), Play.Ball.GetComponent<MeshRenderer>().material.color);
        // Eight rings at start. Ring 0 has two trigger segments and no gap is checked on it.
        Assert.Equal(8, Cylinder.childCount);
        Assert.Equal(2, Play.Segments(Cylinder.GetChild(0), s => s.GetComponent<Collider>().isTrigger).Length);
        for (int r = 1; r < 8; r++)
        {
            Transform ring = Cylinder.GetChild(r);
            // Ring r sits at y = -3r; for example ring 3 is at -9.
            Assert.Equal(-3 * r, ring.position.y);
            // A gap segment is a convex trigger MeshCollider whose renderer is off; each ring has
            // nine such segments, and the first and last gap indices are 8 apart.
            int[] gap = Play.Segments(ring, s => s.GetComponent<MeshCollider>().isTrigger && s.GetComponent<MeshCollider>().convex && !s.GetComponent<MeshRenderer>().enabled);
            Assert.Equal(9, gap.Length);
            Assert.Equal(8, gap[8] - gap[0]);
            int[] blue = Play.Segments(ring, Play.Blue);
            Assert.Equal(2, blue.Length);
            // Every ring after the first also gets two blue segments, and the first blue index
            // lies between 10 and 29.
            Assert.InRange(blue[0], 10, 29);
        }
    }

    [Fact]
    public void DragTurnsTheCylinder()
    {
        Play.Drag(50, 0);
        // A drag of 50 along x turns the cylinder to 30 degrees, compared to three decimals.
        Assert.Equal(30, Cylinder.eulerAngles.y, 3);
    }

    [Fact]
    public void LandingBouncesOnceUntilTheBallLeavesAndTheCameraFollows()
    {
        Play.Ball.position = new Vector3(0, -1, 0);
        // Segment 0 of ring 1 is the surface landed on; one contact point is given.
        Collision landing = new Collision { transform = Cylinder.GetChild(1).GetChild(0), contacts = new ContactPoint[1] };
        Send("Sphere", "OnCollisionEnter", landing);
        Assert.True(Play.Ball.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(37, Cylinder.GetChild(1).childCount);
        Assert.Equal(6, Body.velocity.y, 3);
        Body.velocity = new Vector3(0, -4, 0);
        // A second enter with no exit between leaves the velocity at -4, so the ball bounces only
        // once per touch.
        Send("Sphere", "OnCollisionEnter", landing);
        Assert.Equal(-4, Body.velocity.y);
        Send("Sphere", "OnCollisionExit", landing);
        // After the exit, the next enter bounces again with an upward speed of 6.
        Send("Sphere", "OnCollisionEnter", landing);
        Assert.Equal(6, Body.velocity.y, 3);
        Play.Wait(2);
        Assert.InRange(Camera.main.transform.position.y, 0, 0.1f);
    }

    [Fact]
    public void FallingThroughCountsTheRingOnceScattersItAndMakesRings()
    {
        Transform ring = Cylinder.GetChild(0);
        Play.Fall();
        Assert.Equal("1", Text("TotalScoreText"));
        Assert.Equal("Null", ring.tag);
        Assert.Equal(9, Cylinder.childCount);
        // Falling through turns off every collider of the ring's 36 segments and gives each one a
        // Rigidbody.
        Assert.All(Enumerable.Range(0, 36), i => Assert.False(ring.GetChild(i).GetComponent<Collider>().enabled));
        Assert.All(Enumerable.Range(0, 36), i => Assert.NotNull(ring.GetChild(i).GetComponent<Rigidbody>()));
        // A trigger from the same ring after it is tagged "Null" does not raise the score again.
        Send("Sphere", "OnTriggerEnter", ring.GetChild(Play.Segments(ring, s => s.GetComponent<Collider>().isTrigger)[1]).GetComponent<Collider>());
        Assert.Equal("1", Text("TotalScoreText"));
        Play.Wait(0.6f);
        Assert.False(ring.gameObject.activeSelf);
        Play.Hit(0);
        Assert.Equal(9, Cylinder.childCount);
        // Moving the ball far down and running one frame brings the ring count from 9 to 12, so
        // rings are made as the ball descends.
        Play.Ball.position = new Vector3(0, -100, 0);
        Host.Frame(Play.FrameSeconds);
        Assert.Equal(12, Cylinder.childCount);
    }

    [Fact]
    public void LongPressPassesThroughForAFifthOfASecondOnceTheScoreIsOverThirty()
    {
        Collider collider = Play.Ball.GetComponent<Collider>();
        // With the score still 0, a press leaves the collider solid.
        Host.SetInput(true);
        Host.Frame(Play.FrameSeconds);
        Assert.False(collider.isTrigger);
        Host.SetInput(false);
        for (int i = 0; i < 31; i++)
        {
            Play.Fall();
        }
        // After 31 falls the same press makes the ball a trigger moving down at 5, and 0.1 s later
        // it is solid again.
        Host.SetInput(true);
        Host.Frame(Play.FrameSeconds);
        Assert.True(collider.isTrigger);
        Assert.Equal(-5, Body.velocity.y);
        Play.Wait(0.1f);
        Assert.False(collider.isTrigger);
        // After Play.Hold(0), a new press passes through again.
        Play.Hold(0);
        Host.SetInput(true);
        Host.Frame(Play.FrameSeconds);
        Assert.True(collider.isTrigger);
    }
}
