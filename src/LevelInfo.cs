/*
 * Draws one building row that the player can buy: its add button, count and rate labels, a row of
 * item sprites and some wandering people. A click on the button runs tutorial step checks and
 * unlock gates, then opens BuyDialog with OnBuy as the callback. OnBuy raises level.amount,
 * updates the Factory totals and calls Redraw, which rebuilds the visuals from level.amount. Level
 * index 10 uses a scattered layout (DrawItems2) in place of the stretched sprite lines, and
 * GameUI.HighFrame limits how much is drawn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelInfo : MonoBehaviour {
    public Level level;
    public GameObject mask;
    public UILabel totalLabel;
    public UILabel speedLabel;
    public Button addBtn;
    public UISprite background;

    public GameObject itemPrefab;
    public Transform itemRoot;

    public GameObject personPrefab;
    public Transform personRoot;
    public GameObject bar;
    public UISprite[] lines;
    public UIAtlas atlas;

    public GameObject arraw;
    public UILabel arrawDesc;
    
    public Rect rect;
    public int minY = -135;
    public int maxY = -30;

    void Awake() {
        // Tutorial steps move on only when the matching level's button is clicked: index 1 for the
        // first add step, index 2 for the second.
        addBtn.eClick += delegate(GameObject target)
        {
            if (NewBie.step == NewBieStep.CLICK_ADD)
            {
                if (level.index == 1)
                    NewBie.step = NewBieStep.EMPTY1;
            }
            if (NewBie.step == NewBieStep.CLICK_ADD2)
            {
                if (level.index == 2)
                    NewBie.step = NewBieStep.END;
            }
            // Not built yet: the purchase passes each gate in turn, and any failed gate returns
            // before BuyDialog opens.
            if (level.amount == 0)
            {
                if (Factory.IsLevelLimit(level.index)) // 屏蔽单位数量购买
                {
                    if (level.index < 9)
                        LevelLimitBox.Show();
                    return;
                }
                if (level.index >= 9 && !level.isOpen)
                {
                    // Picks the mountain that unlocks this building: index 9 needs mountain 6,
                    // index 10 needs mountain 10, and any higher index needs mountain 20.
                    int mountainIndex = level.index == 9 ? 6 : (level.index == 10 ? 10 : 20);
                    if (!Factory.mountains[mountainIndex].passed)
                    {
                        string msg = string.Format("移除第{0}座山可开启此建筑。", mountainIndex);
                        MessageBox.Show(string.Empty, "解锁关卡", msg, string.Empty, null);
                        return;
                    }
                    else
                    {
                        level.isOpen = true;
                    }
                }
                if (level.index >= 2) {
                    // Every building from index 2 on needs at least 10 units of level 1 before its
                    // first purchase.
                    if (Factory.levels[1].amount < 10) {
                        MessageBox.Show(string.Empty, "提示", TxtReader.LocalString("levelinfo_grass"), string.Empty, null);
                        return;
                    }                    
                }
                // The first purchase uses the item sprite with a "_D" suffix, fixed name and
                // description strings, and zero as the owned count.
                BuyDialog.Show(level.itemSprite + "_D", "?????", level.Cost, 0, "??????????????????????", new OnBuyCallback(OnBuy));
            }
            else
            {
                BuyDialog.Show(level.itemSprite, level.itemName, level.Cost, level.amount, level.desc, new OnBuyCallback(OnBuy));
            }
        };
        mask.GetComponent<UISprite>().width = Util.Width + 2;
    }

    void Start()
    {
        // Dragging across the add button scrolls the enclosing scroll view, so the button does not
        // swallow the drag.
        addBtn.GetComponent<UIDragScrollView>().scrollView =NGUITools.FindInParents<UIScrollView>(gameObject);
    }

    void OnBuy()
    {
        // Cost is read before amount increments, so it matches the value the open dialog showed.
        Factory.HistoryCost += (ulong)level.Cost;
        level.amount++;
        Factory.UpdateSpeed();
        Operate.UpdateStoreFlag();

        Factory.CheckAchievement();
        
        Redraw();
        // From the second unit on, the dialog reopens with fresh values so buying can go on. The
        // tenth unit of level 1 closes it instead and moves the tutorial to the store step.
        if (level.amount > 1) {
            if (level.index == 1 && level.amount == 10)
            {
                MessageBox.Show(string.Empty, string.Empty, "好马配好鞍，拥有牛逼的道具才是提高“嘿咻”生产力的王道。（前往商店购买印度草）", string.Empty, null);
                NewBie.step = NewBieStep.CLICK_STORE;
                BuyDialog.Hide();
            }
            else
            {
                BuyDialog.Show(level.itemSprite, level.itemName, level.Cost, level.amount, level.desc, new OnBuyCallback(OnBuy));
            }
        }
        else {
            // The first unit closes the dialog; for levels 1 and 2 a tutorial message follows two
            // seconds later.
            BuyDialog.Hide();
            if (level.index == 1 && level.amount == 1) {
                DelayShowMessage(2, "好棒，会自动生产儿孙了，可是10秒才1个儿孙，好慢啊！让我们再多建几个草丛吧。（请继续建造9个草丛）");
            }
            else if (level.index == 2 && level.amount == 1) {
                GameUI.instance.arraw.SetActive(false);
                DelayShowMessage(2, "当你把子孙生产速度提升至每秒300时，就可以开启伟大的移山工程！撸力吧，骚年！！");
            }
        }
    }

    public void DelayShowMessage(int time, string msg) {
        // The coroutine runs on this component, so the message is dropped if the object is
        // disabled or destroyed before the delay ends.
        StartCoroutine(_DelayShowMessage(time, msg));
    }

    IEnumerator _DelayShowMessage(int time, string msg) {
        yield return new WaitForSeconds(time);
        MessageBox.Show(string.Empty, string.Empty, msg, string.Empty, null);
    }
    
    public void Redraw()
    {   
            if (level == null)
                return;
            if (level.amount == 0)
            {
                mask.SetActive(true);
                bar.SetActive(false);
                totalLabel.text = string.Empty;
                speedLabel.text = string.Empty;
                background.enabled = false; 
                return;
            }
            
            GetComponent<UISprite>().spriteName = level.background;
            background.enabled = true;
            mask.SetActive(false);
            bar.SetActive(true);
            totalLabel.text = string.Format("{0}X{1}", level.itemName, Util.StrNumber(level.amount));
            if (level.index == 11)
            {
                // Level 11 shows a percentage at 10 per unit, so 3 units display 30%.
                speedLabel.text = string.Format("{0}% /秒", level.amount * 10);
            }
            else
            {
                speedLabel.text = string.Format("{0} /秒", Util.StrNumber(level.Speed));
            }
            
            if (level.index == 10)
            {
                DrawItems2();
            }
            else
            {
                DrawItems();
            }
            // People are only added up to MaxPerson; extra children left over from a higher count
            // are not removed here.
            int count = MaxPerson;
            for (int i = count - personRoot.childCount; i > 0; --i)
            {
                GameObject person = Util.InstantiateLayer(GameUI.instance.personPrefab, personRoot);
                person.GetComponent<Man>().ownerType = Man.OwnerType.Level;
                person.GetComponent<Man>().Init(new Vector3(Random.Range(-Util.Width / 2, Util.Width / 2), Random.Range(minY, maxY), 0), new Rect(-Util.Width / 2, rect.y, Util.Width / 2, rect.height),Man.STATUS.正常出来,-1);
                person.name = level.index.ToString();
                person.SetActive(true);
            }
    }

    void DrawItems() {
        int width = atlas.GetSprite(level.itemSprite).width;
        int height = atlas.GetSprite(level.itemSprite).height;
        foreach (UISprite sprite in lines) {
            sprite.transform.localPosition = new Vector3(-Util.Width / 2, sprite.transform.localPosition.y, sprite.transform.localPosition.z);
            sprite.spriteName = level.itemSprite;
        }
        List<int> fitCounts = new List<int>();
        foreach (UISprite sprite in lines) {
            // Counts how many items fit across the screen on this line, rounded to nearest: screen
            // width 640, scale 1 and item width 60 give 10.67 + .5, which becomes 11.
            int count = (int)(Util.Width / sprite.transform.localScale.x / width + .5f);
            fitCounts.Add(count);
        }
        // Lines fill in order: with 25 units and 10 per line, the widths are 10, 10 and 5 items
        // and any later lines are hidden. Without HighFrame only the first line is shown.
        int total = level.amount;
        for (int i = 0; i < lines.Length; ++i) {
            UISprite sprite = lines[i];
            if (total > 0 && (GameUI.HighFrame || i<=0))
            {
                sprite.gameObject.SetActive(true);
                if (total > fitCounts[i]) {
                    sprite.width = fitCounts[i] * width;
                    total -= fitCounts[i];
                }
                else {
                    sprite.width = total * width;
                    total = 0;
                }
            }
            else
            {
                sprite.gameObject.SetActive(false);
            }
        }
        
    }

    void DrawItems2() {

        // This layout does not use the sprite lines, so they are destroyed; on later calls Unity's
        // overloaded null check skips the destroyed entries.
        foreach (UISprite sprite in lines)
        {
            if (sprite != null)
            {
                DestroyImmediate(sprite.gameObject);
            }
        }
        
        int minX = -Util.Width / 2;
        int row = 0;
        int column = 0;
        int offsetY = 0;
        // At most MaxItems units are drawn; higher amounts still count but add no more sprites.
        int count = MaxItems;

        for (int i = 0; i < level.amount; ++i)
        {
            if (i >= count) {
                break;
            }
            GameObject item = null; string spriteName = null;
            // New items get a random sprite name from 21000 to 21020 in steps of 5. Existing
            // children keep theirs, so the look stays the same across redraws.
            if (itemRoot.childCount <= i )
            {
                item = Util.InstantiateLayer(itemPrefab, itemRoot);
                spriteName = (21000 + 5 * Random.Range(0, 5)).ToString();
            }
            else
            {
                item = itemRoot.GetChild(i).gameObject;
                spriteName = item.GetComponent<UISprite>().spriteName;
            }
            UISprite sprite = item.GetComponent<UISprite>();
            sprite.spriteName = spriteName;
            sprite.MakePixelPerfect();
            // Each row further back is scaled by 0.9 and packed tighter: row 0 uses gap 50, row 1
            // gap 40, and low frame rate adds 10. The gap never goes below minus half the item
            // width.
            int width = (int)(sprite.width * Mathf.Pow(.9f, row));
            int height = (int)(sprite.height * Mathf.Pow(.9f, row));
            int gap = 50 - row * 10;
            if (FrameControl.IsLow) {
                gap += 10;
            }
            // Row spacing shrinks by 7 per row with a floor of 5: 18, then 11, then 5.
            int rowStep = Mathf.Max(5, 25-(row+1)*7);
            gap = Mathf.Max(gap, -width/2);
            // Items per row: screen width 640, item width 100 and gap 50 give 690/150 = 4, plus 1
            // = 5.
            int perRow = (Util.Width + gap) / (width + gap) + 1;
            int posX = minX + column * (width + gap);
            item.transform.localPosition = new Vector3(posX, minY+offsetY, 0);
            // Rows further up get lower depth, so they draw behind lower rows; row 0 at minY -135
            // gets depth 215.
            sprite.depth = -(minY + offsetY) + 80;
            sprite.width = width;
            sprite.height = height;
            item.name = string.Format("{0}_{1}", row, column);
            column++;
            if (column >= perRow)
            {
                row++;
                column = 0;
                offsetY += rowStep;
            }
        }
    }

    /// <summary>
    /// 最大子孙数量
    /// </summary>
    int MaxPerson {
        // Without HighFrame one person is shown; otherwise the count grows with amount: 1 to 3
        // units give 1, 7 to 12 give 3, and 100 or more give 6.
        get {
            int count = 0;
            if (!GameUI.HighFrame){
                count = 1;
            }
            else if (level.amount > 0 && level.amount <= 3) {
                count = 1;
            }
            else if (level.amount <= 6){
                count = 2;
            }
            else if (level.amount <= 12){
                count = 3;
            }
            else if (level.amount <= 19){
                count = 4;
            }
            else if (level.amount <= 99){
                count = 5;
            }
            else {
                count = 6;
            }
            return count;
        }
    }

    /// <summary>
    /// 最大显示道具数量
    /// </summary>
    int MaxItems {
        get {
            // Low frame rate caps the scattered items at 20 instead of 50.
            int count = 50;
            if (!GameUI.HighFrame)
            {
                count = 20;
            }
            return count;
        }
    }
	
}
