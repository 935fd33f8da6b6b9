using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Static pool of HP popup objects shared by every mountain; Count tracks how many are handed out,
/// so Pop and Push must stay paired.
/// </summary>
public class HpPool
{
    private static Queue<GameObject> pool = new Queue<GameObject>();
    private static Queue<GameObject> poolBao = new Queue<GameObject>();
    public static int Count = 0;

    public static void Init(Transform root)
    {
        for (int i = 0; i < 60; i++)
        {
            pool.Enqueue(Util.InstantiateLayer(MountainCtr.instance.showHPcostN, root));
        }
        foreach (GameObject one in pool)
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
        if (pool.Count == 0)
        {
            pool.Enqueue(Util.InstantiateLayer(MountainCtr.instance.showHPcostN, root));
        }
        GameObject go = pool.Dequeue();
        go.name = "HPshow";
        return go;
    }
    public static GameObject PopBao(Transform root)
    {
        Count++;
        if (poolBao.Count == 0)
        {
            // Crit pop-ups come from the showHPcost prefab and keep a queue of their own, so
            // PopBao never returns a showHPcostN instance.
            poolBao.Enqueue(Util.InstantiateLayer(MountainCtr.instance.showHPcost, root));
        }
        GameObject go = poolBao.Dequeue();
        go.name = "HPBaoshow";
        return go;
    }


    public static void Push(GameObject hp)
    {
        Count--;
        // Returned objects go back to the queue of their prefab, deactivated and renamed so a
        // later Pop sees them as unused.
        Queue<GameObject> queue = hp.name == "HPBaoshow" ? poolBao : pool;
        hp.SetActive(false);
        hp.name = "HPunuse";
        queue.Enqueue(hp);
    }
}
