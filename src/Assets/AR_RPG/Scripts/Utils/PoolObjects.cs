/*
 * Pools instances of one prefab Transform in a stack: GetObject pops an idle instance or
 * instantiates a new one, detaches it and activates it, and ReturnObject deactivates an instance
 * and either parks it under rootPool or destroys it when isDestory is true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Utils
{
public class PoolObjects : MonoBehaviour
{
    public Transform prefab;
    public int initPoolSize;
    public Transform rootPool;

    public Stack<Transform> stackObjects = new Stack<Transform>();

    /// <summary>
    /// Not called by this class itself; until it is, the stack is empty and GetObject instantiates
    /// on demand.
    /// </summary>
    public void InitPool()
    {
        for (int i = 0; i < initPoolSize; i++)
        {
           ReturnObject(Create());
        }
    }

    private Transform Create()
    {
        Transform marker = Instantiate(prefab);
        return marker;
    }
    public void ReturnObject(Transform retObject,bool isDestory =false)
    {
        retObject.gameObject.SetActive(false);
        if (isDestory == false)
        {
            if (rootPool == null)
            {
                var go =new GameObject("Pool/PoolObjects");
                rootPool = go.transform;
            }
            retObject.transform.SetParent(rootPool);
            stackObjects.Push(retObject);
        }
        else
        {
            Destroy(retObject.gameObject);
        }
        
    }
    public Transform GetObject()
    {
        Transform marker = null;
        if (stackObjects.Count > 0)
        {
            marker = stackObjects.Pop();
        }
        else
        {
            marker=Create();
        }
        marker.transform.SetParent(null);
        marker.gameObject.SetActive(true);
        return marker;
    }
}
}
