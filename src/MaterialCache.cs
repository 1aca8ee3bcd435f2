/*
 * Lazily loads every Texture2D under the knives resources folder into a static list, only once. It
 * then hands out random picks or reshuffles the list in place.
 */
using UnityEngine;
using System.Collections.Generic;

public class MaterialCache  {
    private static List<Texture2D> textures = null;

    public static void LoadTextures()
    {
        if(textures != null)
            return;

        textures = new List<Texture2D>();
        var list = Resources.LoadAll("knives");
        foreach(var t in list)
        {
            if(t is Texture2D)
                textures.Add(t as Texture2D);
        }
    }

    public static Texture2D GetTexture()
    {
        LoadTextures();
        if(textures == null || textures.Count == 0)
            return null;
        // Integer Random.Range excludes its maximum, so the index falls in 0..Count-1.
        int index = Random.Range(0, textures.Count);
        if(index >= textures.Count)
            return null;
        return textures[index];
    }

    public static void Reset()
    {
        LoadTextures();
        for(int i = 0; i < textures.Count; i++)
        {
            // Fisher–Yates shuffle: slot i swaps with a random slot from i to the end. For
            // example, with three textures, slot 0 picks from 0..2.
            int index = Random.Range(i, textures.Count);
            Texture2D t = textures[i];
            textures[i] = textures[index];
            textures[index] = t;
        }
    }
}
