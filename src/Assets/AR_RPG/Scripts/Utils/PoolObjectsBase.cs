/*
 * Generic, non-component version of the same stack pool for any MonoBehaviour type: instances come
 * from Object.Instantiate of prefab, GetObject returns them detached and active, and ReturnObject
 * parks them inactive under rootPool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Utils
{
public class PoolObjectsBase<T> where T : MonoBehaviour
{
    public T prefab;
    public int initPoolSize;
    public Transform rootPool;

    public Stack<T> stackObjects = new Stack<T>();

    public void InitPool()
    {
        for (int i = 0; i < initPoolSize; i++)
        {
            ReturnObject(Create());
        }
    }

    private T Create()
    {
        T marker = Object.Instantiate(prefab);
        return marker;
    }
    public void ReturnObject(T retObject)
    {
        // If no root was assigned, the first return creates a scene object to hold pooled
        // instances, so InitPool also creates it when initPoolSize is above zero.
        if (rootPool == null)
        {
            var go = new GameObject("Pool/PoolObjects");
            rootPool = go.transform;
        }
        retObject.transform.SetParent(rootPool);
        retObject.gameObject.SetActive(false);
        stackObjects.Push(retObject);
    }
    public T GetObject()
    {
        T marker = null;
        if (stackObjects.Count > 0)
        {
            marker = stackObjects.Pop();
        }
        else
        {
            marker = Create();
        }
        marker.transform.SetParent(null);
        marker.gameObject.SetActive(true); 
        
        return marker;
    }
}
}
