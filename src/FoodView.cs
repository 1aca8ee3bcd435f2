/*
 * Gives each food object a circular mesh made of ten triangle wedges and a random pastel colour.
 */
using UnityEngine;

public class FoodView : MonoBehaviour {

    const int SEGS = 10;
    const float RADIUS = 0.5f;

    private Vector3[] v = new Vector3[SEGS * 3];
    private static Mesh mesh;
    
    private void CreateMesh()
    {
        MeshFilter mf = GetComponent<MeshFilter>();
        // The mesh is static. The first instance builds or adopts it, and every later instance
        // reuses it, adding a MeshFilter if it has none.
        if(mesh != null)
        {
            (mf != null ? mf : gameObject.AddComponent<MeshFilter>()).mesh = mesh;
            return;
        }
        if(mf != null)
        {
            mesh = mf.mesh;
            return;
        }

        mesh = new Mesh();
        int[] t = new int[v.Length];

        for (int i = 0; i < SEGS; i++)
        {
            // Each wedge spans one tenth of a turn (36 degrees). Using sin for x and cos for y
            // starts the rim at the top.
            float r1 = i * Mathf.PI * 2.0f / SEGS;
            float r2 = (i + 1) * Mathf.PI * 2.0f / SEGS;
            v[i * 3] = Vector3.zero;
            v[i * 3 + 1] = new Vector3(Mathf.Sin(r1) * RADIUS, Mathf.Cos(r1) * RADIUS, 0.0f);
            v[i * 3 + 2] = new Vector3(Mathf.Sin(r2) * RADIUS, Mathf.Cos(r2) * RADIUS, 0.0f);
        }
        // Indices run 0..29 in order, so every three consecutive vertices form one triangle.
        for (int j = 0; j < t.Length; j++)
        {
            t[j] = j;
        }

        mesh.MarkDynamic();
        mesh.vertices = v;
        mesh.triangles = t;

        gameObject.AddComponent<MeshFilter>().mesh = mesh;
    }
	void Start () {
        CreateMesh();
        MeshRenderer renderer = GetComponent<MeshRenderer>();
        if(renderer != null)
        {
            // Picks a random hue at saturation 0.5 and full value.
            renderer.material.color = Color.HSVToRGB(Random.value, 0.5f, 1.0f);
        }
	}
}
