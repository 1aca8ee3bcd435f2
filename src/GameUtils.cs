/*
 * Shared static helpers for transform search and cleanup, delayed callbacks through coroutines,
 * laying out icon rows, ray and sphere tests, 2D direction maths, confirmation dialogs and random
 * picks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameUtils {

    /// <summary>
    /// Searches depth-first, descending only while nothing has been found. A later direct child
    /// with the same name still replaces an earlier match.
    /// </summary>
    public static Transform FindChildRecursive(Transform parent, string childName)
    {
        Transform ret = null;
        foreach (Transform child in parent)
        {
            if(child.name == childName){
                ret = child;
            }
            if (ret == null)
            {
                ret = FindChildRecursive(child, childName);
            }
        }
        return  ret;
    }

    public static void RemoveAllChildren(Transform parent)
    {
        // Children are gathered first so that the destroy loop does not run while the hierarchy is
        // being enumerated.
        List<GameObject> children = new List<GameObject>();
        foreach (Transform child in parent)
        {
            children.Add(child.gameObject);
        }

        foreach (var child in children)
        {
            GameObject.Destroy(child);
        }
    }

    /// <summary>
    /// Each zero digit is swapped for the letter O, so 105 becomes "1O5".
    /// </summary>
    public static string NumWithO(int n){
        string s = n.ToString ();
        return s.Replace ('0', 'O');
    }


    private static System.Collections.IEnumerator DoDelay(float time, System.Action callback)
    {
        yield return new WaitForSeconds(time);
         
        if(callback != null)
            callback();
    }

    /// <summary>
    /// The coroutine runs on the GameRuntime singleton.
    /// </summary>
    public static void Delay(float time, System.Action callback){
        Delay (time, Singleton<GameRuntime>.Instance, callback);
    }

    public static void Delay(float time, MonoBehaviour owner, System.Action callback)
    {
        // A zero delay calls the callback right away, in the same frame, without starting a
        // coroutine. Any other delay depends on owner staying active so that its coroutine keeps
        // running.
        if (time == 0f)
        {
            if (callback != null)
                callback();
        }
        else
        {
            owner.StartCoroutine(DoDelay(time, callback));
        }
    }

    /// <summary>
    /// The template counts as one of the parent's children, and clones are added until the parent
    /// holds at least nCount. The first nCount children are shown and spaced fSpace apart, and the
    /// rest are hidden.
    /// </summary>
    public static void PlaceIcons(GameObject objTamplate, Vector3 centerPos, int nCount, float fSpace,
    TextAlignment align)
    {
        Transform parent = objTamplate.transform.parent;

        for (int i = parent.childCount; i < nCount; ++i)
        {
            GameObject go = GameObject.Instantiate(objTamplate);
            go.transform.parent = parent;
            go.transform.localScale = objTamplate.transform.localScale;
        }
        float fOffsetX = 0f;
        switch (align)
        {
            case TextAlignment.Left: fOffsetX = 0f; break;
            case TextAlignment.Right: fOffsetX = -(nCount - 1) * fSpace; break;
            // Centre alignment puts the middle of the row on centerPos.x. With fSpace 1, 4 icons
            // get offsets -1.5, -0.5, 0.5 and 1.5, and 3 icons get -1, 0 and 1.
            case TextAlignment.Center: fOffsetX = -(nCount % 2 == 0 ? (nCount / 2 - 0.5f) * fSpace : (nCount / 2) * fSpace); break;
        }

        for (int i = 0; i < parent.childCount; ++i)
        {
            Transform t = parent.GetChild(i);
            if (i < nCount)
            {

                t.gameObject.SetActive(true);
                t.localPosition = new Vector3(centerPos.x + fOffsetX + i * fSpace, centerPos.y, centerPos.z);
            }
            else
                t.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// The callback fires after the clip's length, measured from GameRuntime. If the clip is
    /// missing, it fires at once.
    /// </summary>
    public static void PlayAnimAndExec(Animation anim, string name, System.Action callback){
        AnimationClip clip = anim.GetClip(name);
        if(clip == null){
            if(callback != null)
                callback();
            return;
        }
        float delay = clip.length;

        anim.Play(name, PlayMode.StopAll);

        GameUtils.Delay (delay, callback);
    }



    /// <summary>
    /// Solves |origin + t·dir − center|² = r² as a quadratic in t and takes the smaller root. For
    /// origin (0,0,-5), direction (0,0,1) and radius 1 at the origin: a=1, b=-10, c=24, d=4, t=4,
    /// hit point (0,0,-1).
    /// </summary>
    public static bool RayShpereIntersection(Ray ray, Vector3 vCenter, 
                                                float fRadius, ref Vector3 vInter)
    {
        float a = ray.direction.sqrMagnitude;

        Vector3 e = ray.origin - vCenter;
        float b = 2f * Vector3.Dot(e, ray.direction);
        float c = e.sqrMagnitude - fRadius*fRadius;

        float d = b * b - 4f * a * c;
        if (d < 0f)
        {
            return false;
        }

        // A negative result means the nearer hit lies behind the ray origin; it is still returned
        // as a hit.
        float distance = (-b - Mathf.Sqrt(d)) / (2f * a);
        vInter = ray.origin + ray.direction * distance;
        return true;
    }


    public static bool IsVisibleByCamera (Bounds aabb, Camera camera) {
        Plane[] planes = GeometryUtility.CalculateFrustumPlanes( camera );
        return GeometryUtility.TestPlanesAABB( planes, aabb );
    }


    public static Vector3 ConvertToV3(Vector4 v)
    {
        return new Vector3(v.x, v.y, v.z);
    }

    public static Vector2 ConvertToV2(Vector3 v)
    {
        return new Vector2(v.x, v.y);
    }

    /// <summary>
    /// Only x and y are compared, so z differences are ignored.
    /// </summary>
    public static float DistSqVector2(Vector3 v1, Vector3 v2)
    {
        float xDist = v1.x - v2.x;
        float yDist = v1.y - v2.y;
        return xDist * xDist + yDist * yDist;
    }

    /// <summary>
    /// Returns a rotation about z pointing along (x, y). For example, (0, 1) gives 90°.
    /// </summary>
    public static Quaternion DirToQuat(float x, float y)
    {
        return Quaternion.Euler(0, 0, Mathf.Rad2Deg * Mathf.Atan2(y, x));
    }

    public static Quaternion DirToQuat(float x, float y, float addAngle)
    {
        return Quaternion.Euler(0, 0, Mathf.Rad2Deg * Mathf.Atan2(y, x) + addAngle);
    }


    private static UnityRate unityRate = new UnityRate();

    public static void RateGame() {

        DialogManager.Instance.ShowSelectDialog("Enjoying This Game?\n\nIf so, please rate this game with 5 stars!",
            (isYes) => {
                if (isYes)
                {
                    unityRate.SendToRating();
                }
            });

    }

    public static void AskForQuit(){
        DialogManager.Instance.ShowSelectDialog("Really want to quit game?",
            (isYes) => {
                if(isYes){
                    Application.Quit();
                }
            });
    }

    /// <summary>
    /// The integer Random.Range excludes its upper bound, so every index from 0 to Count-1 can be
    /// chosen.
    /// </summary>
    public static T RandomElement<T>(List<T> list) {
        int idx = Random.Range(0, list.Count);
        return list[idx];
    }

    public static T RandomElement<T>(T[] list)
    {
        int idx = Random.Range(0, list.Length);
        return list[idx];
    }
}
