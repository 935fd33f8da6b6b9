using System.Collections;
using UnityEngine;

/// <summary>
/// Floating damage number: rises and fades, then removes itself.
/// </summary>
public class DamegeCtr : MonoBehaviour
{
    public void Begin()
    {
        StartCoroutine(Float());
    }

    IEnumerator Float()
    {
        TweenPosition tp = TweenPosition.Begin(gameObject, 0.8f, transform.localPosition + new Vector3(0f, 100f, 0f));
        TweenAlpha.Begin(GetComponentInChildren<UILabel>().gameObject, 0.8f, 0f);
        while (tp.enabled)
        {
            yield return null;
        }
        Destroy(gameObject);
    }
}
