using UnityEngine;

public class MyItems : MonoBehaviour {
	
	public GameObject itemPrefab;
	public Transform ad;
	// Use this for initialization
	void Start () {
		Redraw();
	}
	
	public void Redraw(){
		// Cells per row at a 130-unit pitch with a 20-unit margin; more centres the row, assuming
		// 110-wide items with 20 gaps.
		int every = (Util.Width - 20) / 130;
		int more =((Util.Width -  every*110 - (every-1)* 20)) / 2 +110/2;
		int i = 0;
		float y = 0;
		// Item ids 0 to 399 are scanned; ids not present or with zero count are skipped and take
		// no grid slot.
		for (int idx = 0; idx < 400; idx++) {
			if (!Factory.items.ContainsKey(idx) || Factory.items[idx].count == 0)
				continue;
			var go = Util.InstantiateLayer(itemPrefab, transform);
			ItemCtr item = go.GetComponent<ItemCtr>();
			item.item = Factory.items[idx];
			
			var a = -Util.Width/2+ more + 130 * (i % every);
			var b = (int)(go.transform.localPosition.y - 130 * (i / every));
			go.transform.localPosition = new Vector3(a, b, 0);
			y = b;
		    go.GetComponent<UIDragScrollView>().scrollView = NGUITools.FindInParents<UIScrollView> (gameObject);
			i++;
		}
		// Anchors ad 100 units below the last row placed; with no items y stays 0.
		ad.localPosition = new Vector3(ad.localPosition.x, transform.localPosition.y + y - 100, ad.localPosition.z);
	}
}
