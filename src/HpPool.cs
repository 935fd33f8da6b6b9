using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Static pool of HP popup objects shared by every mountain; Count tracks how many are handed out,
/// so Pop and Push must stay paired.
/// </summary>
public class HpPool
{
    private static Queue<GameObject> list = new Queue<GameObject>();
    public static int Count = 0;

    public static void Init(Transform root)
    {
        for (int i = 0; i < 60; i++)
        {
            list.Enqueue(Util.InstantiateLayer(MountainCtr.instance.showHPcostN, root));
        }
        foreach (GameObject one in list)
        {
            one.name = "HPunuse";
            one.SetActive(false);
        }
    }

    public static GameObject Pop(Transform root)
    {
        // When the queue is empty a new instance is made on demand, so Pop never fails but the
        // pool can grow past 60.
        Count++;
        if (list.Count == 0)
        {
            list.Enqueue(Util.InstantiateLayer(MountainCtr.instance.showHPcostN, root));
        }
        GameObject go = list.Dequeue();
        go.name = "HPshow";
        return go;
    }
    public static GameObject PopBao(Transform root)
    {
        Count++;
        if (list.Count == 0)
        {
            // The refill here uses the showHPcost prefab, but the queue mixes objects from both
            // prefabs, so PopBao may return a showHPcostN instance.
            list.Enqueue(Util.InstantiateLayer(MountainCtr.instance.showHPcost, root));
        }
        GameObject go = list.Dequeue();
        go.name = "HPBaoshow";
        return go;
    }


    public static void Push(GameObject hp)
    {
        Count--;
        // Returned objects are deactivated and renamed so a later Pop sees them as unused.
        hp.SetActive(false);
        hp.name = "HPunuse";
        list.Enqueue(hp);
    }
}
