/*
 * Exercises the library's file, scene, timing, maths, pooling, segment and texture helpers through
 * xunit facts, each driving the engine itself and checking results with worked numbers. Tests that
 * inspect the scene or a camera call Engine.Reset first, and the timing test advances a GameHost
 * by set amounts so callbacks can be checked between steps. Child builds small hierarchies for the
 * lookup and icon-placement checks.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The library's public calls, on a fresh engine where they need one.
public class LibraryTests
{
    /// <summary>
    /// Creates a named object and parents it under the given one, so nested hierarchies can be
    /// built in a single expression.
    /// </summary>
    static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    [Fact]
    public void FileUtilsWritesReadsAndDeletes()
    {
        FileUtils.WriteTextFile("note.txt", "first");
        // The second write replaces the first, so only "kept" should be read back.
        FileUtils.WriteTextFile("note.txt", "kept");
        Assert.Equal("kept", FileUtils.ReadWritableTextFile("note.txt"));
        string path = Application.persistentDataPath + "/note.txt";
        Assert.True(FileUtils.DeleteFile(path));
        Assert.False(File.Exists(path));

        // Standard error is redirected so the message from the failed read can be checked.
        StringWriter errors = new StringWriter();
        System.Console.SetError(errors);
        // With the file deleted, the read yields an empty string rather than throwing.
        Assert.Equal("", FileUtils.ReadWritableTextFile("note.txt"));
        Assert.Contains("error reading file", errors.ToString());

        // The asset is written under Resources beside the test binary and read back by name
        // without its extension.
        File.WriteAllText(Path.Combine(System.AppContext.BaseDirectory, "Resources", "greeting.txt"), "hello");
        Assert.Equal("hello", FileUtils.ReadTextAsset("greeting"));
    }

    [Fact]
    public void GameUtilsFindsRemovesAndPlacesChildren()
    {
        Engine.Reset();
        GameObject root = new GameObject("root");
        GameObject target = Child(Child(root, "a"), "target");
        GameObject icon = Child(Child(root, "icons"), "icon");
        Assert.Equal(target.transform, GameUtils.FindChildRecursive(root.transform, "target"));
        Assert.Null(GameUtils.FindChildRecursive(root.transform, "none"));

        Transform icons = icon.transform.parent;
        // Only active children are counted, so icons left over from an earlier, larger placement
        // don't show up.
        System.Func<float[]> xs = () => icons.Cast<Transform>().Where(t => t.gameObject.activeInHierarchy)
            .Select(t => t.localPosition.x).ToArray();
        // Right alignment ends the row at x 0: four icons spaced 1 apart sit at -3, -2, -1 and 0,
        // all taking y 5 from the offset.
        GameUtils.PlaceIcons(icon, new Vector3(0, 5, 0), 4, 1f, TextAlignment.Right);
        Assert.Equal(new[] { -3f, -2f, -1f, 0f }, xs());
        Assert.Equal(5f, icons.GetChild(3).localPosition.y);
        // Centred, three icons spaced 2 give -2, 0 and 2.
        GameUtils.PlaceIcons(icon, Vector3.zero, 3, 2f, TextAlignment.Center);
        Assert.Equal(new[] { -2f, 0f, 2f }, xs());
        GameUtils.PlaceIcons(icon, Vector3.zero, 2, 1f, TextAlignment.Left);
        Assert.Equal(new[] { 0f, 1f }, xs());
        // Placing two icons after four leaves four children, so the extras are deactivated rather
        // than destroyed.
        Assert.Equal(4, icons.childCount);

        GameUtils.RemoveAllChildren(root.transform);
        // The frame lets the pending removals take effect before the counts are checked.
        Engine.Frame(0.1f);
        Assert.Equal(0, root.transform.childCount);
        // Unity's overloaded equality reports a destroyed object as null.
        Assert.True(target == null);
        // Each zero digit comes back as the letter O.
        Assert.Equal("1O5O", GameUtils.NumWithO(1050));
    }

    [Fact]
    public void GameUtilsDelaysAndAnimationsCallBackInTime()
    {
        GameHost host = new GameHost();
        host.Run(GameHost.FrameTime);
        List<string> calls = new List<string>();
        // A zero delay runs the callback at once, without advancing time.
        GameUtils.Delay(0, () => calls.Add("now"));
        Assert.Equal(new[] { "now" }, calls);
        GameUtils.Delay(0.5f, () => calls.Add("delay"));
        FileUtils owner = new GameObject("owner", typeof(FileUtils)).GetComponent<FileUtils>();
        GameUtils.Delay(0.1f, owner, () => calls.Add("stopped"));
        // Deactivating the owner keeps its delayed callback from ever running.
        owner.gameObject.SetActive(false);
        Animation anim = host.Camera.gameObject.AddComponent<Animation>();
        anim.AddClip(new AnimationClip { length = 1f }, "show");
        GameUtils.PlayAnimAndExec(anim, "show", () => calls.Add("show"));
        Assert.True(anim.IsPlaying("show"));
        GameUtils.PlayAnimAndExec(anim, "missing", () => calls.Add("missing"));

        // After 0.45 s only the missing clip's callback has run; the 0.5 s delay and the 1 s clip
        // are still pending.
        host.Run(0.45f);
        Assert.Equal(new[] { "now", "missing" }, calls);
        // At 0.55 s the delay fires; the clip's callback follows once 1 s has passed.
        host.Run(0.1f);
        Assert.Equal(new[] { "now", "missing", "delay" }, calls);
        host.Run(0.5f);
        Assert.Equal(new[] { "now", "missing", "delay", "show" }, calls);
    }

    [Fact]
    public void GameUtilsMaths()
    {
        Vector3 hit = Vector3.zero;
        // The direction isn't unit length; the ray from z -10 still meets the radius-2 sphere
        // first at z -2.
        Assert.True(GameUtils.RayShpereIntersection(new Ray(new Vector3(0, 0, -10), new Vector3(0, 0, 3)), Vector3.zero, 2f, ref hit));
        Assert.Equal(-2f, hit.z, 0.001f);
        // On a miss the hit point keeps its previous value.
        Assert.False(GameUtils.RayShpereIntersection(new Ray(new Vector3(5, 0, -10), new Vector3(0, 0, 1)), Vector3.zero, 2f, ref hit));
        Assert.Equal(-2f, hit.z, 0.001f);

        Engine.Reset();
        Camera camera = new GameObject("camera", typeof(Camera)).GetComponent<Camera>();
        camera.transform.position = new Vector3(0, 0, -10);
        camera.aspect = 2;
        // Aspect 2 widens the view, so a box at x 10.5 is seen while one at y 6.5 is not.
        Assert.True(GameUtils.IsVisibleByCamera(new Bounds(new Vector3(10.5f, 0, 0), Vector3.one * 2), camera));
        Assert.False(GameUtils.IsVisibleByCamera(new Bounds(new Vector3(0, 6.5f, 0), Vector3.one * 2), camera));

        Quaternion q = GameUtils.DirToQuat(0, 1);
        // A direction along y gives a 90° turn about z, whose z component is sin 45°, about
        // 0.7071.
        Assert.Equal(0.7071f, q.z, 0.001f);
        Assert.Equal(q.z, GameUtils.DirToQuat(1, 0, 90).z, 0.001f);
        Assert.Equal(3f, GameUtils.ConvertToV3(new Vector4(1, 2, 3, 4)).z);
        Assert.Equal(new Vector2(1, 2), GameUtils.ConvertToV2(new Vector3(1, 2, 3)));
        // Only x and y count: (3,0) to (0,4) gives 9 + 16 = 25.
        Assert.Equal(25f, GameUtils.DistSqVector2(new Vector3(3, 0, 9), new Vector3(0, 4, 0)));
        Assert.Equal(7, GameUtils.RandomElement(new[] { 7 }));
        Assert.Contains(GameUtils.RandomElement(new List<int> { 1, 2 }), new[] { 1, 2 });
    }

    [Fact]
    public void PoolsKeepDeactivatedObjectsByName()
    {
        Engine.Reset();
        Transform item = new GameObject("item").transform;
        NamedPools<Transform> pools = new NamedPools<Transform>();
        pools.AddPool("items", item);
        Assert.Same(item, pools.GetPool("items").TemplateComp);
        // An unknown name returns null, while a repeated name throws.
        Assert.Null(pools.GetPool("other"));
        Assert.Throws<System.ArgumentException>(() => pools.AddPool("items", item));
        pools.GetPool("items").Put(item);
        Assert.False(item.gameObject.activeInHierarchy);
    }

    [Fact]
    public void SegmentUpdaterWalksCarriesOverAndWraps()
    {
        float[] times = { 1f, 2f, 0.5f };
        // Segments last 1, 2 and 0.5; leftover time carries into the next segment.
        SegmentUpdater updater = new SegmentUpdater(3, i => times[i]);
        System.Action<int, int, float, float> step = (cur, next, factor, dt) =>
        {
            updater.Update(dt);
            Assert.Equal(new[] { cur, next }, new[] { updater.GetCurIndex(), updater.GetNextIndex() });
            Assert.Equal(factor, updater.GetLerpFactor(), 0.001f);
        };
        step(0, 1, 0.25f, 0.25f);
        // Time 2.25 is 1.25 into segment 1 of length 2, a factor of 0.625.
        step(1, 2, 0.625f, 2f);
        // Adding 1 overruns segment 1 by 0.25, which is half of segment 2's 0.5.
        step(2, 0, 0.5f, 1f);
        // Another 0.5 reaches 0.75 in a 0.5-long segment, wrapping to 0.25 into segment 0.
        step(0, 1, 0.25f, 0.5f);
    }

    [Fact]
    public void MaterialCacheGivesAndShufflesTheKnives()
    {
        HashSet<string> names = new HashSet<string>();
        // A hundred draws are expected to hit all three textures.
        for (int i = 0; i < 100; i++) names.Add(MaterialCache.GetTexture().name);
        Assert.Equal(new[] { "knife1", "knife2", "knife3" }, names.OrderBy(n => n));
        MaterialCache.Reset();
        Assert.StartsWith("knife", MaterialCache.GetTexture().name);
    }
}
