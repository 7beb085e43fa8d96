using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Collects its children's world positions as the wander points for MoveEnemy.
/// </summary>
public class TestSize : MonoBehaviour
{
    private static TestSize instance;

    public GameObject parent;

    public List<Vector3> list_vec;
    public static TestSize GetInstance()
    {
        return instance;
    }
    private void Awake()
    {
        instance = this;

    }
    // Start is called before the first frame update
    void Start()
    {
        parent = gameObject;
        // Points are appended after any entries set in the Inspector, in child order.
        for (int i = 0; i < parent.transform.childCount; i++)
        {
            Transform child = parent.transform.GetChild(i);
            list_vec.Add(child.position);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
