/*
 * Keeps one GameObjectPool per name, each built from a template component.
 */
using System.Collections.Generic;
using UnityEngine;

public class NamedPools<T> where T: Component {
	private Dictionary<string, GameObjectPool<T>> m_pools = new Dictionary<string, GameObjectPool<T>>();

	public NamedPools() {}

	public GameObjectPool<T> GetPool(string name) {
		GameObjectPool<T> pool;
		// An unknown name returns null rather than throwing.
		if(m_pools.TryGetValue(name, out pool))
			return pool;
		return null;
	}

	public void AddPool(string name, T tmpl) {
		// Dictionary.Add throws if the name already exists.
		m_pools.Add(name, new GameObjectPool<T>(tmpl));
	}
}
