/*
 * Cycles through count segments whose durations come from a callback. It tracks the current index,
 * the next index and the fraction of the current segment that has elapsed.
 */
using UnityEngine;

public class SegmentUpdater {
	public delegate float GetTimeFunc(int index);
	private int m_segCount;
	private GetTimeFunc m_getTime;

	private int m_curIndex;
	private int m_nextIndex;
	private float m_lerpFactor;

	private float m_curDeltaTime;

	public SegmentUpdater(int count, GetTimeFunc getTime)
	{
		if(count < 2)
		{
			Debug.LogError("Too few count for segment updater!");
		}
		m_segCount = count;
		m_getTime = getTime;
		Reset();
	}

	public void Reset()
	{
		m_curDeltaTime = 0;
		m_curIndex = 0;
		m_nextIndex = 1;
		m_lerpFactor = 0;
	}

	private int getNext(int index)
	{
		// The last index wraps to 0, so with a count of 3 the order is 0, 1, 2, 0.
		return index >= m_segCount - 1 ? 0 : index + 1;
	}

	public void Update(float dt)
	{
		m_curDeltaTime += dt;
		float curTime = m_getTime(m_curIndex);
		// A large dt can skip several segments. With every duration 1, leftover time 0.5 plus dt
		// 1.7 gives 2.2, so the index advances two and the lerp factor becomes 0.2.
		while(m_curDeltaTime >= curTime)
		{
			m_curDeltaTime -= curTime;
			m_curIndex = getNext(m_curIndex);
			curTime = m_getTime(m_curIndex);
		}
		m_nextIndex = getNext(m_curIndex);
		m_lerpFactor = m_curDeltaTime / curTime;
	}

	public int GetCurIndex() { return m_curIndex; }
	public int GetNextIndex() { return m_nextIndex; }
	public float GetLerpFactor() { return m_lerpFactor; }
}
