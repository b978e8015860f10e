/*
 * Tests for mode 2, where dragging aims a hose target at a house whose four sides carry blots
 * tagged "Blot_Face1" to "Blot_Face4". Dragging moves the target, and spraying lowers a blot's
 * Dirty, or an electricity box's Touch, once per frame. Washing a side clean turns the house, and
 * cleaning all four sides wins the level. The helpers read HouseScript.instance and the
 * HoseControl target, and WashSide sweeps the aim until the house turns or the game ends.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class Mode2Tests : GameTest
{
    static HouseScript House => HouseScript.instance;
    static Vector3 Target => Find<HoseControl>().target.position;
    static bool Water => HoseControl.Water.isPlaying;

    static Bounds Bounds(string name) => House.transform.Find(name).GetComponent<Collider>().bounds;

    /// <summary>
    /// Overlap is true only when the boxes overlap strictly on x, y and z, so boxes that just touch
    /// do not count.
    /// </summary>
    static bool Overlap(Bounds a, Bounds b) =>
        Enumerable.Range(0, 3).All(i => a.min[i] < b.max[i] && b.min[i] < a.max[i]);

    // Sweeps the aim over the side facing the hose, row by row, until the house turns.
    static void WashSide(int side)
    {
        // Each of up to five sweeps first drags far down and left, which clamps the aim at its low
        // corner (-7, 1). It then runs six rows, alternating 700 px right and left over 2 seconds
        // and stepping up 52 px after each row, and returns as soon as the face changes or play
        // ends.
        for (int sweep = 0; sweep < 5; sweep++)
        {
            Run("drag 540 960 -1000 -1000 0.05");
            for (int row = 0; row < 6; row++)
            {
                Run($"drag 540 960 {(row % 2 == 0 ? 700 : -700)} 0 2", "drag 540 960 0 52 0.05");
                if (House.currentFace != side || !M2_GameManager.instance.gaming) return;
            }
        }
    }

    [Fact]
    public void BlotsAreSpreadFortyASideOutsideTheWindowAndBoxWithDirtFromTheLevel()
    {
        PlayerPrefs.SetInt("M2_Level", 3);
        Run("mode2", "wait 0.1");
        foreach (int side in new[] { 2, 3, 4 })
            Assert.Equal(40, Count("Blot_Face" + side));
        var front = GameObject.FindGameObjectsWithTag("Blot_Face1");
        // The front side keeps between 1 and 39 blots, and none of them overlaps the window or the
        // electricity box.
        Assert.InRange(front.Length, 1, 39);
        Assert.Equal(front, House.currentFaceBlotsList);
        Assert.DoesNotContain(front, b => Overlap(b.GetComponent<Collider>().bounds, Bounds("Window")) || Overlap(b.GetComponent<Collider>().bounds, Bounds("ElectricityBox")));
        var blots = Enumerable.Range(1, 4).SelectMany(s => GameObject.FindGameObjectsWithTag("Blot_Face" + s)).Select(b => b.GetComponent<BlotTrigger>()).ToList();
        // At level 3 every blot's dirt is between 3 and 5, and all three values occur.
        Assert.All(blots, b => Assert.InRange(b.Dirty, 3, 5));
        Assert.Equal(3, blots.Select(b => b.Dirty).Distinct().Count());
    }

    [Fact]
    public void DragAimsTheHoseWithinItsRangeAndSpraysUntilReleasedExceptOnTheUi()
    {
        Run("mode2", "wait 0.1");
        // A drag that starts at (100, 1850) leaves the target at its rest point (0, 4, 0) and
        // starts no water.
        Run("drag 100 1850 300 200 0.2");
        Near(new Vector3(0, 4, 0), Target);
        Assert.False(Water);
        // Moving from (540, 960) to (640, 995) moves the target by (2, 1), which gives 50 px per
        // unit on x and 35 px per unit on y.
        Host.Frame(1 / 60f, true, new Vector3(540, 960));
        Host.Frame(1 / 60f, true, new Vector3(640, 995));
        Near(new Vector3(2, 5, 0), Target);
        Assert.True(Water);
        Assert.Contains("AudioSource.Play water", log.ToString());
        Host.Frame(1 / 60f, false, new Vector3(640, 995));
        Assert.False(Water);
        // The target is clamped between (-7, 1) and (7, 25).
        Run("drag 540 960 2000 2000 0.2");
        Near(new Vector3(7, 25, 0), Target);
        Run("drag 540 960 -2000 -2000 0.2");
        Near(new Vector3(-7, 1, 0), Target);
        Run("key up 0.1");
        Assert.True(Water);
        Run("wait 0.05");
        Assert.False(Water);
    }

    [Fact]
    public void WaterWashesBlotsAndEachCleanSideTurnsTheHouseUntilTheLevelIsWon()
    {
        PlayerPrefs.SetInt("M2_Level", 3);
        Run("mode2", "wait 0.1");
        // Aim at a blot the target can reach: the hose stands at (0, 0, -40), the target on z = 0.
        Vector3 blot = House.currentFaceBlotsList.First(b => b.transform.position.y > 1.5f).transform.position, aim = blot * (40 / (blot.z + 40));
        // The aim point is turned into pixels from the rest point (0, 4) at 50 and 35 px per unit,
        // formatted with invariant culture.
        Run(FormattableString.Invariant($"drag 540 960 {aim.x * 50} {(aim.y - 4) * 35} 0.01"));
        var dirt = UnityEngine.Object.FindObjectsOfType(typeof(BlotTrigger)).Cast<BlotTrigger>().ToDictionary(b => b.gameObject, b => b.Dirty);
        Host.Frame(1 / 60f, true, new Vector3(540, 960));
        // Exactly one blot loses dirt in that frame, and it loses exactly one.
        var hit = dirt.Keys.Single(b => b.GetComponent<BlotTrigger>().Dirty != dirt[b]).GetComponent<BlotTrigger>();
        Assert.Equal(dirt[hit.gameObject] - 1, hit.Dirty);
        // Alpha runs from 0.2 when clean to 1 when fully dirty. For example, 4 dirt out of 5 gives
        // 0.84.
        Assert.Equal((float)hit.Dirty / hit.dirtyRaw * 0.8f + 0.2f, hit.GetComponent<MeshRenderer>().material.color.a, 4);
        // One frame per remaining dirt destroys the blot, and Unity's equality makes the destroyed
        // component compare false.
        for (int i = hit.Dirty; i > 0; i--) Host.Frame(1 / 60f, true, new Vector3(540, 960));
        Assert.False(hit);
        Assert.DoesNotContain(hit.gameObject, House.currentFaceBlotsList);

        for (int side = 1; side <= 4; side++)
        {
            WashSide(side);
            if (side == 4) break;
            Assert.Equal(side + 1, House.currentFace);
            Assert.Equal(GameObject.FindGameObjectsWithTag("Blot_Face" + (side + 1)), House.currentFaceBlotsList);
            // After each of the first three sides, the next side's blots become the current list
            // and sit at z = -4.05.
            Assert.All(House.currentFaceBlotsList, b => Assert.Equal(-4.05f, b.transform.position.z, 2));
        }
        // Washing side 4 ends play, shows the success panel, raises the saved level from 3 to 4
        // and sets the escape type to SucceedPanel.
        Assert.False(M2_GameManager.instance.gaming);
        Assert.True(EventCenter.instance.gameSucceed.activeSelf);
        Assert.Equal(4, PlayerPrefs.GetInt("M2_Level", 1));
        Assert.Equal(EscapeType.SucceedPanel, GameSettings.instance.escapeType);
    }

    [Fact]
    public void WaterOnTheElectricityBoxCountsTouchesOffWithASpark()
    {
        // The box's starting Touch depends on the level: 10 at level 1 and 9 at level 7.
        foreach (var (level, expected) in new[] { (1, 10), (7, 9) })
        {
            PlayerPrefs.SetInt("M2_Level", level);
            Run("mode2", "wait 0.1");
            Assert.Equal(expected, Find<ElectricityBox>().Touch);
        }
        var box = Find<ElectricityBox>();
        // Aims through the middle of the box's front, at (2, 2, -4.5).
        Run("drag 540 960 112 -61 0.05");
        int touches = box.Touch, sparks = UnityEngine.Object.FindObjectsOfType(typeof(ParticleSystem)).Length;
        // Each frame of spraying at the point where the drag ended lowers Touch by one and adds
        // one spark particle system.
        for (int i = 0; i < 3; i++) Host.Frame(1 / 60f, true, new Vector3(652, 899));
        Assert.Equal(touches - 3, box.Touch);
        Assert.Equal(sparks + 3, UnityEngine.Object.FindObjectsOfType(typeof(ParticleSystem)).Length);
    }
}
