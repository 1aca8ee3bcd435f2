/*
 * Records scale steps with ScaleTo and plays them in order as a coroutine on GameRuntime's
 * instance, each step lerping from whatever scale the object has when the step begins. A static
 * map from object to its one current compositor lets a newer Apply, or StopTweens, end an older
 * run at that run's next frame, before it writes again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A chain of tween steps played on one object over game time. A later Apply on the object, or
/// StopTweens, ends the one running there.
/// </summary>
public class TweenCompositor {

    private static Dictionary<GameObject, TweenCompositor> s_running = new Dictionary<GameObject, TweenCompositor>();

    private List<float> m_durations = new List<float>();
    private List<Vector3> m_scales = new List<Vector3>();

    public void ScaleTo(float duration, Vector3 scale) {
        m_durations.Add(duration);
        m_scales.Add(scale);
    }

    public void Apply(GameObject target) {
        s_running[target] = this;
        Singleton<GameRuntime>.Instance.StartCoroutine(Play(target));
    }

    public static void StopTweens(GameObject target) {
        s_running.Remove(target);
    }

    private IEnumerator Play(GameObject target) {
        for (int i = 0; i < m_scales.Count; i++) {
            Vector3 from = target.transform.localScale;
            float elapsed = 0.0f;
            // A step of zero or negative duration changes nothing.
            while (elapsed < m_durations[i]) {
                yield return null;
                TweenCompositor current;
                if (!s_running.TryGetValue(target, out current) || current != this) {
                    yield break;
                }
                elapsed += Time.deltaTime;
                target.transform.localScale = Vector3.Lerp(from, m_scales[i], elapsed / m_durations[i]);
            }
        }
        s_running.Remove(target);
    }
}
