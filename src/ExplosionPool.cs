/*
 * Keeps a list of reusable copies of one prefab, created inactive under this object. GetObject
 * hands out the first inactive copy, or, if willGrow is set, instantiates and adds a new one;
 * otherwise it returns null. ResetPool deactivates every copy that is active. The list exists only
 * after InstantiatePooledObjects has run, either in Awake or by a caller.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExplosionPool : MonoBehaviour {

    public GameObject pooledObject;

    [Header("POOL")]
    public int poolAmount = 1;
    [Tooltip("Opcion de incrementar el tamaño de la Pool")]
    public bool willGrow = true;

    [Header("ON AWAKE")]
    [Tooltip("Opcion de instanciar los objectos en el awake")]
    public bool instantiateOnWake = true;

    private bool _arePooledObjectsInstantiated = false;


    private List<GameObject> pool;
    private Transform _myTransform;
    private GameObject _objGO;

    // Called from instance obj
    void Awake()
    {
        if (instantiateOnWake)
            InstantiatePooledObjects();
    }

    /// <summary>
    /// Instantiate the pooled objects and stores inside the pool gameObject
    /// so the editor is not growing uselessly
    /// </summary>
    public void InstantiatePooledObjects()
    {
        // Guards repeated calls so the copies are created once.
        if (_arePooledObjectsInstantiated)
            return;

        _myTransform = transform;

        pool = new List<GameObject>();

        for (int i = 0; i < poolAmount; i++)
        {
            _objGO = Instantiate(pooledObject);
            _objGO.transform.parent = _myTransform;
            _objGO.SetActive(false);
            pool.Add(_objGO);
        }

        _arePooledObjectsInstantiated = true;
    }


    public GameObject GetObject()
    {
        for (int i = 0; i < poolAmount; i++)
        {
            if (pool[i] != null)
            {
                if (!pool[i].activeInHierarchy)
                {
                    return pool[i];
                }

            }
        }

        // A new copy is returned without a SetActive call, so its active state is the prefab's.
        if (willGrow)
        {
            _objGO = Instantiate(pooledObject);
            _objGO.transform.parent = _myTransform;

            pool.Add(_objGO);
            // poolAmount tracks the list size, since GetObject and ResetPool loop up to it rather
            // than to pool.Count.
            poolAmount++;

            return _objGO;
        }

        return null;
    }

    public void ResetPool() {

        for (var i = 0; i < poolAmount; i++)
        {
            if (pool[i].activeSelf)
                pool[i].SetActive(false);

        }
    }
}
