/*
 * Pools person objects. Init pre-creates 30 inactive ones, and Pop hands one out, instantiating a
 * new one when the queue is empty. Push deactivates a person, requeues it and removes it from
 * Man.mans. Count, the number handed out, rises in Pop and falls in Push.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PersonPool
{
    public static int Count = 0;
    static private Queue<GameObject> idle = new Queue<GameObject>(); 
    public static void Init(Transform root)
    {
        for (int i = 0; i < 30; ++i)
        {
            idle.Enqueue(Util.InstantiateLayer(GameUI.instance.personPrefab, root));
        }
        foreach (GameObject go in idle)
        {
            go.name = "unuse";
            go.SetActive(false);
        }
    }

    public static GameObject Pop(Transform root)
    {
        ++Count;
        if (idle.Count == 0)
        {
            idle.Enqueue(Util.InstantiateLayer(GameUI.instance.personPrefab, root));
        }
        GameObject go = idle.Dequeue();
        go.name = "man";
        return go;
    }

    public static void Push(GameObject person)
    {
         --Count;
         person.SetActive(false);
         person.name = "unuse";
         idle.Enqueue(person);

        if (Man.mans.Contains(person.GetComponent<Man>()))
        {
            Man.mans.Remove(person.GetComponent<Man>());
        }
    }
}
