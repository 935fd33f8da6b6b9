using UnityEngine;

public class MyAchievement : MonoBehaviour {

	public GameObject itemPrefab;
	public Transform ad;
	// Use this for initialization
	void Start () {
		Redraw();
	}
	
	public void Redraw(){
		// Cells per row at a 130-unit pitch with a 20-unit margin; startX centres the row, assuming
		// 110-wide items with 20 gaps.
		int perRow = (Util.Width - 20) / 130;
		int startX =((Util.Width -  perRow*110 - (perRow-1)* 20)) / 2 +110/2;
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
			
			var cellX = -Util.Width/2+ startX + 130 * (i % perRow);
			var cellY = (int)(go.transform.localPosition.y - 130 * (i / perRow));
			go.transform.localPosition = new Vector3(cellX, cellY, 0);
			y = cellY;
			go.GetComponent<UIDragScrollView>().scrollView = NGUITools.FindInParents<UIScrollView> (gameObject);
			i++;
		}
		// Anchors ad 100 units below the last row placed; with no items y stays 0.
		ad.localPosition = new Vector3(ad.localPosition.x, transform.localPosition.y + y - 100, ad.localPosition.z);
	}
}
