using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Added at runtime to each pooled instance to record which pool it returns to.
/// </summary>
[System.Serializable]
public class PooledObject : MonoBehaviour
{
    public GameObject poolParent;
    public int poolKey;
}

public class PoolManager : MonoBehaviour
{
    public static PoolManager instance;
    private Dictionary<int, Stack<GameObject>> poolDictionary = new Dictionary<int, Stack<GameObject>>();

    #region Unity_Methods

    private void Awake()
    {
        instance = this;
    }

    #endregion Unity_Methods

    #region Public_Methods
    public GameObject GetObjectFromPool(GameObject prefab,int initialPoolAmount = 5)
    {
        GameObject pooledObject;
        // Keyed by the prefab's instance id, so each prefab asset gets its own stack.
        int poolKey = prefab.GetInstanceID();
        // Check if this type has never been registered, if so add a Stack for its type
        if (!poolDictionary.ContainsKey(poolKey))
        {
            poolDictionary.Add(poolKey, new Stack<GameObject>());
            // Create a parent object under which all our pooled objects will go
            GameObject poolParent = new GameObject(prefab.name + "Pool");
            poolParent.transform.SetParent(transform);

            // Total amount of objects we are allowing to be kept in pool to be returned for resuse
            for (int i = 0; i < initialPoolAmount; i++)
            {
                InstantiatePoolObject(prefab, poolKey, poolParent);
            }
        }

        // Check count of total objects in the Pool
        if (poolDictionary[poolKey].Count > 0)   // if there is something inside it then pop it out    
        {
            pooledObject = poolDictionary[poolKey].Pop();
        }
        else
        {
            // An empty pool grows by one object rather than failing.
            InstantiatePoolObject(prefab, poolKey);
            pooledObject = poolDictionary[poolKey].Pop();
        }
        
        // Detached from the pool parent and activated. The caller is responsible for positioning
        // it.
        pooledObject.transform.SetParent(null);
        pooledObject.SetActive(true);
        return pooledObject;
    }
    public void ReturnObjectToPool(GameObject toReturn)
    {
        // Grab our decorating PooledObject script to figure out where this object belongs
        PooledObject po = toReturn.GetComponent<PooledObject>();
            // If it doesnt have our script, it doesnt belong to our pooling system
        if (po != null && poolDictionary.ContainsKey(po.poolKey))
        {
                // worldPositionStays is false, so the object keeps its local transform under the
                // pool parent.
                toReturn.transform.SetParent(po.poolParent.transform, false);
            toReturn.SetActive(false);
            poolDictionary[po.poolKey].Push(toReturn);
        }
        else
            Destroy(toReturn);
    }

    protected void InstantiatePoolObject(GameObject prefab, int poolKey, GameObject parent = null)
    {
        if (!parent)
            parent = transform.Find(prefab.name + "Pool").gameObject;

        var go = Instantiate(prefab, parent.transform);
        PooledObject po = go.AddComponent<PooledObject>();
        po.poolParent = parent;
        po.poolKey = poolKey;

        go.SetActive(false);
        poolDictionary[poolKey].Push(go);
    }
    #endregion Public_Methods
}
