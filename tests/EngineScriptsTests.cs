/*
 * Tests the game's standalone engine components one after another on the shared engine world: rank
 * lookup, audio pooling, float serialisation, profiling, rotation, scale and random effects, wheel
 * meshes, texture loading and a few settings objects. Each test builds its own GameObjects, sets
 * public fields and then advances time with Host.Frame, whose argument is the seconds the frame
 * moves the clock on. The tests then read back transforms, materials or returned values. The world
 * and its clock are shared, so one test clears a static pool by reflection and another checks
 * against the running Time.time instead of its own elapsed frames.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

// The engine stand-in is one world with one clock, so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class EngineScriptsTests
{
    [Fact]
    public void RankDatabaseGetRank()
    {
        // The two configured ranks cost 5 and then 10 medals; past the list, the results below
        // show each further rank costing 8 medals.
        var db = new GameObject().AddComponent<RankDatabase>();
        db.ranks = new List<RankDatabase.Rank> { new RankDatabase.Rank { medals = 5 }, new RankDatabase.Rank { medals = 10 } };

        // 7 medals: the first 5 reach rank 1, leaving 2 medals across toward rank 2, which needs
        // 10.
        RankDatabase.Result r = db.GetRank(7);
        Assert.Equal((1, 2, 10, 2), (r.rank, r.nextRank, r.medalsInRank, r.medalsAcross));
        // 15 = 5 + 10 lands exactly on rank 2 with nothing across, and rank 3 needs 8 more.
        r = db.GetRank(15);
        Assert.Equal((2, 3, 8, 0), (r.rank, r.nextRank, r.medalsInRank, r.medalsAcross));
        // 40 medals: ranks 3, 4 and 5 are reached at 23, 31 and 39, so 1 medal is across into rank
        // 5.
        r = db.GetRank(40);
        Assert.Equal((5, 6, 8, 1), (r.rank, r.nextRank, r.medalsInRank, r.medalsAcross));

        // 1000 medals stop at rank 49 with 1 medal across, and the test expects this result not to
        // count as maxed out.
        r = db.GetRank(1000);
        Assert.Equal((49, 50, 1), (r.rank, r.nextRank, r.medalsAcross));
        Assert.False(db.IsRankResultMaxedOut(r));
        // 15 + 47 * 8 = 391 medals reach rank 49 exactly (rank 2 plus 47 steps of 8), the result
        // the test expects to count as maxed out.
        Assert.True(db.IsRankResultMaxedOut(db.GetRank(15 + 47 * 8)));
    }

    [Fact]
    public void AudioPoolGetAudioSource()
    {
        ((IList)typeof(AudioPool).GetField("sounds", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
        // The line above empties the pool's private static sounds list by reflection, because
        // static state outlives each test; the pool then holds two sources.
        AudioPool.InitializePool(2);
        // A 10-second clip keeps both sources playing through the frames below until b runs past
        // its end.
        var clip = new AudioClip { length = 10 };

        AudioSource a = AudioPool.GetAudioSource(1);
        a.clip = clip;
        a.Play();
        // Frame(3) moves the clock on 3 seconds, so a is 3 seconds into its clip before b is asked
        // for.
        Host.Frame(3);
        AudioSource b = AudioPool.GetAudioSource(2);
        Assert.NotSame(a, b);
        b.clip = clip;
        b.Play();
        Host.Frame(1);

        // No idle source: the lower priority goes first, then none below 2 is left.
        Assert.Same(a, AudioPool.GetAudioSource(2));
        Assert.Null(AudioPool.GetAudioSource(1));
        // Both sources now hold priority 2; once b's time is moved to 6 seconds, b is the one
        // handed out for another priority-2 request, so playback position decides between them.
        b.time = 6;
        Assert.Same(b, AudioPool.GetAudioSource(2));

        // Five more seconds put b at 11 seconds, past the 10-second clip, so b is idle and is
        // returned even for priority 0.
        Host.Frame(5);
        Assert.Same(b, AudioPool.GetAudioSource(0));
    }

    [Fact]
    public void SerializerHelperLoadsWhatItSaved()
    {
        // The list starts with a stray 99, so the count check below shows that BeginSave clears
        // the list before writing.
        var floats = new List<float> { 99 };
        var helper = new SerializerHelper();
        helper.SetLists(floats);
        var bounds = new Bounds(new Vector3(4, 5, 6), new Vector3(7, 8, 9));

        helper.BeginSave();
        helper.Save(1.5f);
        helper.Save(7);
        helper.Save(new Vector3(1, 2, 3));
        helper.Save(ref bounds);
        // 11 floats: one for the float, one for the int, three for the vector and six for the
        // bounds.
        Assert.Equal(11, floats.Count);

        // Loading reads the values back in saving order, so the Load calls must mirror the Save
        // sequence.
        helper.BeginLoad();
        Assert.Equal(1.5f, helper.LoadFloat());
        Assert.Equal(7, helper.LoadInt());
        Assert.Equal(new Vector3(1, 2, 3), helper.LoadVector());
        Assert.Equal(bounds, helper.LoadBounds());
        // Reading past the 11 saved values yields 0 and does not throw.
        Assert.Equal(0, helper.LoadInt());
    }

    [Fact]
    public void BasicProfilerMinMaxTotal()
    {
        // Each Begin/End pair returns the elapsed span and adds it to total; the 30 ms sleep makes
        // the first span max and the near-zero second span min.
        var profiler = new BasicProfiler("load");
        profiler.Begin();
        Thread.Sleep(30);
        TimeSpan slow = profiler.End();
        profiler.Begin();
        TimeSpan fast = profiler.End();
        Assert.Equal(slow + fast, profiler.total);

        // Builds the expected line: the label followed by min, max and total in milliseconds,
        // where total is slow + fast in both checks.
        string Format(string text, TimeSpan min, TimeSpan max) =>
            text + string.Format(" min : {0}, max : {1}, total : {2}", min.TotalMilliseconds, max.TotalMilliseconds, (slow + fast).TotalMilliseconds);
        // TestGame.Printed captures what the call logs; Print with no argument uses the name given
        // to the constructor.
        Assert.Equal(Format("load", fast, slow), TestGame.Printed(() => profiler.Print()));
        // After the first Print, min and max read TimeSpan.MaxValue and TimeSpan.MinValue while
        // total is kept, so printing resets the extremes; the argument replaces the label.
        Assert.Equal(Format("again", TimeSpan.MaxValue, TimeSpan.MinValue), TestGame.Printed(() => profiler.Print("again")));
    }

    [Fact]
    public void RotatorsTurnWithTheFrames()
    {
        // 90 degrees a second about z over the 0.2 seconds of frames below gives 18 degrees.
        var rotator = new GameObject().AddComponent<Rotator>();
        rotator.xDegreesPerSecond = 0;
        rotator.zDegreesPerSecond = 90;
        // The step rotator keeps its default settings: the test expects no turn after 0.05 s, one
        // 30-degree step by 0.1 s and still 30 degrees at 0.2 s.
        var stepper = new GameObject().AddComponent<StepRotator>();
        // Off local space, the turn is about the world's axes: a quarter turn about x rolls an
        // object that faces right.
        var world = new GameObject().AddComponent<Rotator>();
        // 450 degrees a second for 0.2 s is a quarter turn of 90 degrees.
        world.xDegreesPerSecond = 450;
        world.transform.rotation = Quaternion.Euler(0, 90, 0);

        Host.Frame(0.05f);
        Assert.Equal(0, stepper.transform.localEulerAngles.z, 3);
        Host.Frame(0.05f);
        Assert.Equal(30, stepper.transform.localEulerAngles.z, 3);
        Host.Frame(0.1f);
        Assert.Equal(30, stepper.transform.localEulerAngles.z, 3);
        Assert.Equal(18, rotator.transform.localEulerAngles.z, 3);
        Vector3 angles = world.transform.localEulerAngles;
        // The angles are rounded because Euler angles read back from a rotation carry float error.
        Assert.Equal((0, 90, 90), ((int)Math.Round(angles.x), (int)Math.Round(angles.y), (int)Math.Round(angles.z)));
    }

    [Fact]
    public void ScalePunchAnimationPunchesThenPauses()
    {
        var go = new GameObject();
        go.transform.localScale = new Vector3(2, 2, 2);
        go.AddComponent<ScalePunchAnimation>();
        var scales = new List<Vector3>();
        // Six frames of 0.15 s sample the scale at 0.15, 0.3, 0.45, 0.6, 0.75 and 0.9 seconds.
        for (int i = 0; i < 6; i++)
        {
            Host.Frame(0.15f);
            scales.Add(go.transform.localScale);
        }

        // The expected wobble 0.15 s into a punch is a sine of frequency 40 with amplitude 0.15; x
        // takes all of it, y none and z 30 percent, each applied to the base scale of 2.
        float wobble = Mathf.Sin(0.15f * 40f) * 0.15f;
        Assert.Equal(new Vector3(2, 2, 2), scales[0]);
        Assert.Equal(2 * (1 + wobble), scales[1].x, 4);
        Assert.Equal(2, scales[1].y);
        Assert.Equal(2 * (1 + 0.3f * wobble), scales[1].z, 4);
        // At 0.45 and 0.6 s the scale is back at its base, the pause between punches.
        Assert.Equal(new Vector3(2, 2, 2), scales[2]);
        Assert.Equal(new Vector3(2, 2, 2), scales[3]);
        // The 0.9 s sample repeats the 0.3 s sample, so a punch and its pause last 0.6 s together.
        Assert.Equal(scales[1], scales[5]);
    }

    [Fact]
    public void RandomComponentsDrawOnEachEnable()
    {
        // The components are added while the object is inactive, so the values checked come from
        // the enables inside Enable.
        var obj = new GameObject();
        obj.SetActive(false);
        var position = obj.AddComponent<RandomPosition>();
        position.MaxPosition = new Vector3(10, 20, 30);
        var scale = obj.AddComponent<RandomScale>();
        // One random fraction drives every scale axis, as the check 2 * (x - 1) == y - 1 relies
        // on: x spans 1 to 2 while y spans 1 to 3.
        scale.MinScale = Vector3.one;
        scale.MaxScale = new Vector3(2, 3, 4);
        var rotation = obj.AddComponent<RandomRotation>();
        rotation.MinRotation = new Vector3(0, 0, 10);
        rotation.MaxRotation = new Vector3(0, 0, 20);
        var mover = new GameObject().AddComponent<CurveMover>();
        mover.gameObject.SetActive(false);
        mover.MinOffset = new Vector3(0, 0, 4);
        mover.MaxOffset = new Vector3(0, 0, 8);
        // A fixed 1-second duration and a linear curve put the mover's halfway position at exactly
        // half its offset.
        mover.MinDuration = mover.MaxDuration = 1;
        mover.curve = AnimationCurve.Linear(0, 0, 1, 1);

        (Vector3, Vector3, Vector3, float, float) Enable()
        {
            // The position is reset before each enable because the mover offsets from wherever it
            // starts; the checks subtract this 1 again.
            mover.transform.localPosition = Vector3.one;
            obj.SetActive(true);
            mover.gameObject.SetActive(true);
            // Two half-second frames sample the move midway and at its end, before both objects
            // are disabled again.
            Host.Frame(0.5f);
            float half = mover.transform.localPosition.z;
            Host.Frame(0.5f);
            obj.SetActive(false);
            mover.gameObject.SetActive(false);
            return (obj.transform.localPosition, obj.transform.localScale, obj.transform.localEulerAngles, half, mover.transform.localPosition.z);
        }

        // Seeding makes the draws repeatable: a second Enable draws new values, and reseeding with
        // 3 reproduces the first tuple.
        UnityEngine.Random.InitState(3);
        var first = Enable();
        var (moved, scaled, turned, half, full) = first;
        Assert.InRange(moved.x, 0, 10);
        Assert.InRange(moved.z, 0, 30);
        Assert.Equal(2 * (scaled.x - 1), scaled.y - 1, 4);
        Assert.InRange(turned.z, 10, 20);
        Assert.InRange(full - 1, 4, 8);
        // With a linear curve, 0.5 s into a 1 s move the offset is half of the final one.
        Assert.Equal((full - 1) / 2, half - 1, 4);

        Assert.NotEqual(first, Enable());
        UnityEngine.Random.InitState(3);
        Assert.Equal(first, Enable());
    }

    [Fact]
    public void SpinTheWheelCenterBuildsSlicesAndEdges()
    {
        Color red = new Color(1, 0, 0, 1), green = new Color(0, 1, 0, 1), blue = new Color(0, 0, 1, 1);
        var go = new GameObject();
        var center = go.AddComponent<SpinTheWheelCenter>();
        center.centerMeshFilter = go.AddComponent<MeshFilter>();
        // There are two colour sets; the mesh is expected to choose between them by section count.
        center.segmentColors = new[]
        {
            new SpinTheWheelCenter.SegmentColors { colors = new[] { red, green, blue } },
            new SpinTheWheelCenter.SegmentColors { colors = new[] { red, green } },
        };

        // 8 sections: 8 steps a slice, 9 centre and rim pairs and two edge strips of 4 vertices.
        center.UpdateMesh(8);
        Mesh mesh = center.centerMeshFilter.mesh;
        Assert.Equal(8 * 26, mesh.vertices.Length);
        Assert.Equal(mesh.vertices.Length, mesh.colors.Length);
        Assert.Equal(mesh.vertices.Length, mesh.uv.Length);
        // Each section has 8 quads of two triangles (48 indices) across its steps, plus one quad
        // on each edge strip (12).
        Assert.Equal(8 * (8 * 6 + 12), mesh.triangles.Length);
        // The first quad joins centre 0 and rim 1 to the next pair, centre 2 and rim 3, so even
        // indices are centre points and odd indices are rim points.
        Assert.Equal(new[] { 0, 1, 3, 0, 3, 2 }, mesh.triangles[..6]);
        // Indices 48 to 53 form the first edge strip, built on vertices 18 to 21.
        Assert.Equal(new[] { 18, 19, 20, 18, 20, 21 }, mesh.triangles[48..54]);
        // The rim lies at radius 0.95, and the first section starts straight up.
        Assert.Equal(new Vector3(0, 0.95f, 0), mesh.vertices[1]);
        // Vertex 17, the ninth rim point, ends the slice at 360 / 8 = 45 degrees, so its x is 0.95
        // * sin(pi / 4).
        Assert.Equal(0.95f * Mathf.Sin(Mathf.PI / 4), mesh.vertices[17].x, 5);
        // Edge vertices sit 0.025 along -z and are tinted white at 40 percent alpha.
        Assert.Equal(new Vector3(0, 0, -0.025f), mesh.vertices[18]);
        Assert.Equal(new Color(1, 1, 1, 0.4f), mesh.colors[18]);
        // Vertices 0, 26 and 52 start sections 0, 1 and 2; with 8 sections the two-colour set is
        // used, alternating red and green.
        Assert.Equal(new[] { red, green, red }, new[] { mesh.colors[0], mesh.colors[26], mesh.colors[52] });

        // 6 sections: the first set of three colours fits.
        center.UpdateMesh(6);
        // Indices 0, 30 and 60 fall in the first three sections, which get red, green and blue.
        Assert.Equal(new[] { red, green, blue }, new[] { center.centerMeshFilter.mesh.colors[0], center.centerMeshFilter.mesh.colors[30], center.centerMeshFilter.mesh.colors[60] });
    }

    [Fact]
    public void SpinTheWheelTipFollowsThePivot()
    {
        var tip = new GameObject().AddComponent<SpinTheWheelTip>();
        tip.tip = new GameObject().transform;
        tip.rotationPivot = new GameObject().transform;

        // The tip follows the pivot's angle through its animation; the expected angles are the
        // values reached after each 0.1 s frame.
        tip.rotationPivot.localRotation = Quaternion.Euler(0, 0, -5);
        Host.Frame(0.1f);
        Assert.Equal(54.01839f, tip.tip.localEulerAngles.z, 3);
        tip.rotationPivot.localRotation = Quaternion.Euler(0, 0, -1);
        Host.Frame(0.1f);
        Assert.Equal(44.95325f, tip.tip.localEulerAngles.z, 3);

        // With animate off, the tip holds its last angle while the pivot moves on to -9 degrees.
        tip.animate = false;
        tip.rotationPivot.localRotation = Quaternion.Euler(0, 0, -9);
        Host.Frame(0.1f);
        Assert.Equal(44.95325f, tip.tip.localEulerAngles.z, 3);
    }

    [Fact]
    public void TextureLoaderLoadsWhileEnabledOrVisible()
    {
        var go = new GameObject();
        // The object starts inactive so the first load happens at the SetActive(true) below, after
        // the path is set.
        go.SetActive(false);
        var loader = go.AddComponent<TextureLoader>();
        loader.meshRenderer = go.AddComponent<MeshRenderer>();
        loader.PathToTexture = "Textures/Sky";
        // The material is read once; the later checks show the loader setting and clearing the
        // texture on this same material.
        Material material = loader.meshRenderer.material;

        go.SetActive(true);
        Texture loaded = material.mainTexture;
        // The loaded texture carries the last segment of its path as its name.
        Assert.Equal("Sky", loaded.name);
        go.SetActive(false);
        Assert.Null(material.mainTexture);
        go.SetActive(true);
        // Re-enabling loads a new texture object rather than restoring the one that was unloaded.
        Assert.NotSame(loaded, material.mainTexture);

        // Visibility messages are ignored until loadUnloadOnVisibility is set.
        go.SendMessage("OnBecameInvisible", null);
        Assert.NotNull(material.mainTexture);
        loader.loadUnloadOnVisibility = true;
        go.SendMessage("OnBecameInvisible", null);
        Assert.Null(material.mainTexture);
        go.SendMessage("OnBecameVisible", null);
        Assert.NotNull(material.mainTexture);
    }

    [Fact]
    public void WaterScrollAndRenderSettings()
    {
        var water = new GameObject().AddComponent<WaterScroll>();
        water.meshRenderer = water.gameObject.AddComponent<MeshRenderer>();
        water.ScrollSpeed = 2;
        Host.Frame(0.25f);
        // Time.time has built up across earlier tests on the shared clock, so the offset is
        // checked as Time.time * ScrollSpeed and not as 0.25 * 2.
        Assert.Equal(Time.time * 2, water.meshRenderer.material.GetFloat("_WaveOffset"), 4);

        var settings = new GameObject().AddComponent<GameRenderSettings>();
        settings.fogColor = new Color(0.1f, 0.2f, 0.3f, 1);
        settings.fogDensity = 0.5f;
        settings.fogMode = FogMode.Exponential;
        settings.fogStartDistance = 10;
        settings.fogEndDistance = 100;
        // Fog is switched on first, so the check below shows that ApplyToRenderSettings turns it
        // off while copying colour, density, mode and distances.
        RenderSettings.fog = true;
        settings.ApplyToRenderSettings();
        Assert.False(RenderSettings.fog);
        Assert.Equal((settings.fogColor, 0.5f, FogMode.Exponential, 10f, 100f),
            (RenderSettings.fogColor, RenderSettings.fogDensity, RenderSettings.fogMode, RenderSettings.fogStartDistance, RenderSettings.fogEndDistance));
    }

    [Fact]
    public void PrefabBoundingBoxDataFindsByGuid()
    {
        var data = new PrefabBoundingBoxData();
        var tree = new PrefabBoundingBoxData.Prefab { GUID = "tree" };
        data.prefabs.Add(new PrefabBoundingBoxData.Prefab { GUID = "rock" });
        data.prefabs.Add(tree);
        // Lookup matches the GUID exactly, so the differently cased "Tree" gives null.
        Assert.Same(tree, data.GetPrefabData("tree"));
        Assert.Null(data.GetPrefabData("Tree"));
    }
}
