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
    private static Queue<GameObject> listBao = new Queue<GameObject>();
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
        if (listBao.Count == 0)
        {
            // Crit pop-ups come from the showHPcost prefab and keep a queue of their own, so
            // PopBao never returns a showHPcostN instance.
            listBao.Enqueue(Util.InstantiateLayer(MountainCtr.instance.showHPcost, root));
        }
        GameObject go = listBao.Dequeue();
        go.name = "HPBaoshow";
        return go;
    }


    public static void Push(GameObject hp)
    {
        Count--;
        // Returned objects go back to the queue of their prefab, deactivated and renamed so a
        // later Pop sees them as unused.
        Queue<GameObject> queue = hp.name == "HPBaoshow" ? listBao : list;
        hp.SetActive(false);
        hp.name = "HPunuse";
        queue.Enqueue(hp);
    }
}
