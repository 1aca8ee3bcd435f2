/*
 * Derives the map's size from its transform scale and keeps actors, and random spawn points,
 * within the rectangle centred on the origin.
 */
using UnityEngine;

public class GameMap : Singleton<GameMap> {
    public int Width;
    public int Height;

    public Rect WorldRect {
        get {
            return rect;
        }
    }

    Rect rect;

    void Start () {
        Transform tf = this.transform;
        Width = Mathf.RoundToInt(tf.localScale.x);
        Height = Mathf.RoundToInt(tf.localScale.y);

        // Width 20 and Height 10 give a rect from (-10,-5) to (10,5).
        rect = new Rect(-Width * 0.5f, -Height * 0.5f, Width, Height);
    }

    /// <summary>
    /// Clamps the centre so the actor's whole circle stays inside. With Width 20 and radius 1, x is
    /// limited to [-9, 9].
    /// </summary>
    public void LimitActor(Actor actor) {
        Vector3 pos = actor.transform.localPosition;
        float r = actor.Radius;
        float xmin = rect.xMin + r;
        float xmax = rect.xMax - r;
        float ymin = rect.yMin + r;
        float ymax = rect.yMax - r;

        pos.x = Mathf.Clamp(pos.x, xmin, xmax);
        pos.y = Mathf.Clamp(pos.y, ymin, ymax);

        actor.transform.localPosition = pos;
    }

    public Vector2 GetRandomPosInsideMap(float radius) {
        // Width / 2 is integer division, so Width 21 with radius 1 gives xMax = 9.
        float xMax = Width / 2 - radius;
        float yMax = Height / 2 - radius;

        return new Vector2(Random.Range(-xMax, xMax), Random.Range(-yMax, yMax));
    }
}
