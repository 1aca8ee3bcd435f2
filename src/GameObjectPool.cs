/*
 * Holds deactivated components in a free list for reuse, alongside a template component.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameObjectPool<T> where T : Component
{
    public T TemplateComp;
    LinkedList<T> freeList = new LinkedList<T>();

    public GameObjectPool(T tmpl)
    {
        this.TemplateComp = tmpl;
    }

    public void Put(T comp)
    {
        comp.gameObject.SetActive(false);
        freeList.AddLast(comp);
    }
}
