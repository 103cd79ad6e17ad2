/*
 * Runs one gift-pack entry in a charge shop screen. It reads the pack's shop record and charge
 * record from config, picks one of three prefab layouts by charge type, and fills that layout with
 * prices and reward slots parsed from the charge record's item string. A purchase-limit counter
 * comes from the main role's list of bought shop ids and can grey out and disable the buy button.
 * The button starts a payment through DXIGame.Pay, and when a matching Event_PayCallBack arrives
 * the purchase is recorded, the limit is rechecked, rewards are granted and staggered hints are
 * shown. Callers build the item with CreateItem, show it with Activetrue, and call Destroy to drop
 * the pay listener.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A plain class with no base type: it holds references into a prefab instance (mRoot) and finds
/// children by fixed path names such as "type1/btn" or "xiangouxia/astrict/num". If a child is
/// renamed in the prefab, the matching FindChild returns null and the chained GetComponent call
/// throws.
/// </summary>
public class GiftInfoItem
{
    private GameObject mRoot;
    /// <summary>
    /// Charge shop id of this entry; SetData and Confirm both pass it to GetChargeShopData.
    /// </summary>
    public int mData;

    /// <summary>
    /// Layout roots for charge types 1, 2 and 3; SetData activates the one that matches chargetype
    /// and deactivates the other two.
    /// </summary>
    private Transform mType1;
    /// <summary>
    /// Large header picture used only by the type 1 layout; SetData sets it only for a fixed set of
    /// shop ids.
    /// </summary>
    private AsynTexture mType1Icon;
    

    private Transform mType2;

    private Transform mType3;
   

    /// <summary>
    /// Holds chargetype, Ipurchnum, payid and id; chargedata is fetched with the same id and
    /// supplies the prices and the reward string.
    /// </summary>
    private ChargeShopData chargeshopdata;
    private ChargeData chargedata;

  
    /// <summary>
    /// Scratch holder for the slot being filled; each loop pass in SetData overwrites it with an
    /// element of mGifts, replacing the empty instance made in Init.
    /// </summary>
    private CarbonReward mReward;
    /// <summary>
    /// Rewards parsed from chargedata.items in string order. Slot k of the active layout and
    /// ClickIconEvent both read index k, so the order in the string sets which reward appears in
    /// which slot.
    /// </summary>
    private List<CarbonReward> mGifts;
    /// <summary>
    /// Raw reward string; mArr holds its ';'-separated entries, and Confirm loops over mArr.Length
    /// while indexing mGifts, so the two must have the same length.
    /// </summary>
    private string mStr;//奖励的
    private string[] mArr;

    /// <summary>
    /// Text-table format strings, each filled with a price through string.Format.
    /// </summary>
    private string mbeforTxt;
    private string mnowTxt;

    /// <summary>
    /// Filled in SetData with all gift shop ids; in this class it is otherwise only cleared and
    /// released in Destroy.
    /// </summary>
    List<int> mIdList;
    /// <summary>
    /// Shop ids as strings, one entry per completed purchase; BtnOnOff counts how often this
    /// entry's id repeats and compares that with Ipurchnum. SetData replaces it with the main
    /// role's list, so the empty list made in Init only serves until then.
    /// </summary>
    private List<string> mAstrictshopsList;
    public GiftInfoItem()
    {

    }

    /// <summary>
    /// Root and id must be set before Init, because Init and SetData read both right away. The
    /// returned item is hidden, since SetData deactivates the root, and stays hidden until
    /// Activetrue.
    /// </summary>
    public static GiftInfoItem CreateItem(int _data,GameObject _root)
    {
        GiftInfoItem item = new GiftInfoItem();
        item.mRoot = _root;
        item.mData = _data;
        item.Init();
        return item;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {

        // All three layouts are looked up whatever the charge type, so the prefab must contain
        // type1, type2 and type3 children even though only one is shown.
        mType1 = mRoot.transform.FindChild("type1");
        mType1Icon = mType1.FindChild("head/icon").GetComponent<AsynTexture>();

        mType2 = mRoot.transform.FindChild("type2");
        
        mType3 = mRoot.transform.FindChild("type3");
        

        // Applied to every layout's button sprite and price panel before the active layout is
        // chosen, so all three get the same treatment.
        LHelp.GreenVersionBlackBtn(GameConfig.GetGreenVersions(), mType1.transform.FindChild("btn/Sprite").GetComponent<UISprite>(), mType1.transform.FindChild("xiangouxia").transform);
        LHelp.GreenVersionBlackBtn(GameConfig.GetGreenVersions(), mType2.transform.FindChild("btn/Sprite").GetComponent<UISprite>(), mType2.transform.FindChild("xiangouxia").transform);
        LHelp.GreenVersionBlackBtn(GameConfig.GetGreenVersions(), mType3.transform.FindChild("btn/Sprite").GetComponent<UISprite>(), mType3.transform.FindChild("xiangouxia").transform);

        // Created before SetData, which clears and refills mGifts.
        mReward = new CarbonReward();
        mGifts = new List<CarbonReward>();

        mAstrictshopsList= new List<string>(); 

        mbeforTxt = TextItemManager.getInstance().GetText("beforeprice");
        mnowTxt = TextItemManager.getInstance().GetText("nowprice");

        // SetData runs before RisEventListener, so chargeshopdata and chargedata are already
        // loaded when OnPayCallBack can first be called.
        SetData();
       
        RisEventListener();
    }

   

    /// <summary>
    /// Loads the records, hides the root, applies the limit state, then fills the layout for
    /// chargetype 1, 2 or 3. Any other type fills nothing and leaves each layout root in its prefab
    /// state. The slot loops index mGifts from 0, so items must list at least three entries for
    /// types 1 and 3 and at least two for type 2, otherwise the list index throws.
    /// </summary>
    private void SetData()
    {
        
        mIdList = ConfigManager.Instance.ChargeShopConfigClass.GetAllGiftShopId();
        chargeshopdata = ConfigManager.Instance.ChargeShopConfigClass.GetChargeShopData(mData);
        // The charge table is keyed by the same id as the shop record, not by a separate field.
        chargedata = ConfigManager.Instance.ChargeConfigClass.GetChargeData(chargeshopdata.id);

        // Read once here; OnPayCallBack later records new purchases on the role through
        // SetAstrictshop.
        mAstrictshopsList = ServiceManager.ServiceScene.GetMainRole().GetAstrictshops();

        mRoot.SetActive(false);
        // BtnOnOff only touches children of the layout that matches chargetype, so it can run
        // before that layout is activated.
        BtnOnOff();
        if (chargeshopdata.chargetype==1)
        {
            mType1.gameObject.SetActive(true);
            mType2.gameObject.SetActive(false);
            mType3.gameObject.SetActive(false);

            UILabel name = mType1.transform.FindChild("kuangbg/name").GetComponent<UILabel>();
            name.text = chargeshopdata.name;
            name.text = TextItemManager.getInstance().GetText("miushi");

            UILabel before = mType1.transform.FindChild("xiangouxia/sprite/before").GetComponent<UILabel>();
            UILabel now = mType1.transform.FindChild("xiangouxia/sprite/now").GetComponent<UILabel>();
            // Each label is its format string with the price in place of {0}; saleorig goes to the
            // "before" label and sale to the "now" label.
            before.text = string.Format(mbeforTxt,chargedata.saleorig);
            now.text = string.Format(mnowTxt, chargedata.sale);

            mStr = null;
            if (mArr != null)
            {
                mArr = new string[0];
            }
            if (mGifts != null)
            {
                mGifts.Clear();
            }
            mStr = chargedata.items;
            // items is expected as "type,id,num" groups joined by ';', for example
            // "t1,i1,n1;t2,i2,n2;t3,i3,n3" with each field an integer. An empty entry, such as one
            // left by a trailing ';', or a group with fewer than three fields, makes int.Parse or
            // the array index throw.
            mArr = mStr.Split(';');

            foreach (string item in mArr)
            {
                CarbonReward reward = new CarbonReward();
                string[] alls = item.Split(',');
                reward.type = int.Parse(alls[0]);
                reward.id = int.Parse(alls[1]);
                reward.num = int.Parse(alls[2]);

                mGifts.Add(reward);
            }

            // Cleared first so that shop ids outside the four handled cases show no header
            // picture.
            mType1Icon.ClearData();
            if (chargeshopdata.id == 1024)
            {
                mType1Icon.SetData("force/modelicons/suit/suit3", Vector3.one);
            }
            else if (chargeshopdata.id == 1025)
            {
                mType1Icon.SetData("force/modelicons/suit/suit1", Vector3.one);
            }
            else if (chargeshopdata.id == 1026)
            {
                mType1Icon.SetData("force/modelicons/suit/suit2", Vector3.one);
            }
            else if (chargeshopdata.id == 1029)
            {
                mType1Icon.SetData("force/modelicons/suit/suit4", Vector3.one);
            }


            // Type 1 has three slots, and only item and fighter rewards get a frame, background
            // and icon here; a reward of any other type leaves that slot's visuals unchanged.
            // Assigning onClick replaces the earlier delegate, so the shared button ends with one
            // ShopBtn handler.
            for (int k = 0; k < 3; k++)
            {
                Transform go = mType1.transform.FindChild(k.ToString());
                AsynTexture icon = go.transform.FindChild("headpic").GetComponent<AsynTexture>();
                UISprite kuang = go.transform.FindChild("kuang").GetComponent<UISprite>();
                UISprite back = go.transform.FindChild("back").GetComponent<UISprite>();
                GameObject btn = mType1.transform.FindChild("btn").gameObject;
                mReward = mGifts[k];
                if (mReward.type == (int)EResourceType.rtItem)
                {
                    ItemsData item=ConfigManager.Instance.ItemsConfigClass.GetItemData(mReward.id);
                    kuang.spriteName = LHelp.GetFrameSpriteNameByQuality(item.quality);
                    back.spriteName = LHelp.GetFrameBackSpriteNameByQuality(item.quality);

                    icon.SetData(item.icon, Vector3.one);

                }
                else if (mReward.type == (int)EResourceType.rtFighter)
                {
                    HeroData hero = ConfigManager.Instance.HeroConfigClass.GetHeroData(mReward.id);
                    kuang.spriteName = LHelp.GetFrameSpriteNameByQuality(hero.quality);
                    back.spriteName = LHelp.GetFrameBackSpriteNameByQuality(hero.quality);

                    icon.SetData(hero.icon, Vector3.one);
                }

                // The click target is "headpic", whose parent is the slot named k; ClickIconEvent
                // turns that parent name back into index k.
                UIEventListener.Get(icon.gameObject).onClick = ClickIconEvent;

                UIEventListener.Get(btn).onClick = ShopBtn;
            }
        }
        else if (chargeshopdata.chargetype == 2)
        {
            mType1.gameObject.SetActive(false);
            mType2.gameObject.SetActive(true);
            mType3.gameObject.SetActive(false);
            
            UILabel before = mType2.transform.FindChild("xiangouxia/sprite/before").GetComponent<UILabel>();
            UILabel now = mType2.transform.FindChild("xiangouxia/sprite/now").GetComponent<UILabel>();
            before.text = string.Format(mbeforTxt,chargedata.saleorig);
            now.text = string.Format(mnowTxt, chargedata.sale);

            mStr = null;
            if (mArr != null)
            {
                mArr = new string[0];
            }
            if (mGifts != null)
            {
                mGifts.Clear();
            }
            mStr = chargedata.items;
            mArr = mStr.Split(';');

            foreach (string item in mArr)
            {
                CarbonReward reward = new CarbonReward();
                string[] alls = item.Split(',');
                reward.type = int.Parse(alls[0]);
                reward.id = int.Parse(alls[1]);
                reward.num = int.Parse(alls[2]);

                mGifts.Add(reward);
            }
            // Type 2 has two slots. Each has an icon, a frame child named after the slot index, a
            // background, a star row and a num label.
            for (int k = 0; k < 2; k++)
            {
                Transform go = mType2.transform.FindChild(k.ToString());
                AsynTexture icon = go.transform.FindChild("icon").GetComponent<AsynTexture>();
                UISprite kuang = go.transform.FindChild(k.ToString()).GetComponent<UISprite>();
                UISprite kuangBg = go.transform.FindChild("kuangbg").GetComponent<UISprite>();
                Transform star = go.transform.FindChild("star");
                GameObject effect = go.transform.FindChild("effect").gameObject;
                UILabel num = go.transform.FindChild("num").GetComponent<UILabel>();
                GameObject btn = mType2.transform.FindChild("btn").gameObject;
               
                mReward = mGifts[k];
                // Coin and gold use fixed frame qualities 3 and 6, and their label is a text-table
                // prefix followed by the amount, for example prefix + 500.
                if (mReward.type == (int)EResourceType.rtCoin)
                {    icon.SetData("force/icons/item/coin", Vector3.one);
                    kuang.spriteName = LHelp.GetFrameSpriteNameByQuality(3);
                    kuangBg.spriteName = LHelp.GetFrameBackSpriteNameByQuality(3);
                    star.gameObject.SetActive(false);
                    num.color = LHelp.GetNameColorByQuality(3);
                    num.text = TextItemManager.getInstance().GetText("gold")+mReward.num;
                }
                else if (mReward.type == (int)EResourceType.rtGold)
                {
                    icon.SetData("force/icons/item/gold", Vector3.one);
                    kuang.spriteName = LHelp.GetFrameSpriteNameByQuality(6);
                    kuangBg.spriteName = LHelp.GetFrameBackSpriteNameByQuality(6);
                    star.gameObject.SetActive(false);
                    num.color = LHelp.GetNameColorByQuality(6);
                    num.text = TextItemManager.getInstance().GetText("diamond")+mReward.num;
                }
                else if (mReward.type == (int)EResourceType.rtItem)
                {
                    ItemsData item = ConfigManager.Instance.ItemsConfigClass.GetItemData(mReward.id);
                    icon.SetData(item.icon, Vector3.one);
                    kuang.spriteName = LHelp.GetFrameSpriteNameByQuality(item.quality);
                    kuangBg.spriteName = LHelp.GetFrameBackSpriteNameByQuality(item.quality);
                    num.color = LHelp.GetNameColorByQuality(item.quality);
                    // A non-zero count is added after the name with "x", so a name followed by 5
                    // reads as name + "x5"; a count of 0 shows only the name.
                    if (mReward.num != 0)
                    {
                        num.text = item.name + "x" + mReward.num;
                    }
                    else
                    {
                        num.text = item.name;
                    }

                    // Only items whose item type is 2 show stars, and the item's quality gives the
                    // star count.
                    if (item.type == 2)
                    {
                        int hightIndex = item.quality;
                        // Activates star children "0" to "q-1", up to five, where q is the
                        // quality; children from index q on are not touched here. For q = 3,
                        // children 0, 1 and 2 turn on and the row's x drops by (5-3)*10 = 20. The
                        // shift subtracts from the current position, so each run of this code
                        // moves the row further.
                        for (int x = 0; x < 5; x++)
                        {
                            if (hightIndex > x)
                            {
                                star.FindChild(x.ToString()).gameObject.SetActive(true);
                            }
                        }
                        Vector3 pos = star.localPosition;
                        pos.x -= (5 - hightIndex) * 10;
                        star.localPosition = pos;
                        star.gameObject.SetActive(true);
                    }
                    else
                    {
                        star.gameObject.SetActive(false);
                    }

                }
                else if (mReward.type == (int)EResourceType.rtFighter)
                {
                    HeroData hero = ConfigManager.Instance.HeroConfigClass.GetHeroData(mReward.id);
                    icon.SetData(hero.icon, Vector3.one);
                    kuang.spriteName = LHelp.GetFrameSpriteNameByQuality(hero.quality);
                    kuangBg.spriteName = LHelp.GetFrameBackSpriteNameByQuality(hero.quality);
                    num.color = LHelp.GetNameColorByQuality(hero.quality);
                    num.text = hero.name;
                    // Fighters always show stars; the count and shift work as for equipment items,
                    // with the hero's quality as q.
                    int hightIndex = hero.quality;
                    for (int x = 0; x < 5; x++)
                    {
                        if (hightIndex > x)
                        {
                            star.FindChild(x.ToString()).gameObject.SetActive(true);
                        }
                    }
                    Vector3 pos = star.localPosition;
                    pos.x -= (5 - hightIndex) * 10;
                    star.localPosition = pos;
                    star.gameObject.SetActive(true);
                }

                // The listener sits on the slot's frame child, which is named k, so its parent is
                // slot k and ClickIconEvent reads back index k.
                UIEventListener.Get(go.transform.FindChild(k.ToString()).gameObject).onClick = ClickIconEvent;
                UIEventListener.Get(btn).onClick = ShopBtn;
            }
        }
        else if (chargeshopdata.chargetype == 3)
        {
            mType1.gameObject.SetActive(false);
            mType2.gameObject.SetActive(false);
            mType3.gameObject.SetActive(true);

            UILabel before = mType3.transform.FindChild("xiangouxia/sprite/before").GetComponent<UILabel>();
            UILabel now = mType3.transform.FindChild("xiangouxia/sprite/now").GetComponent<UILabel>();
            before.text = string.Format(mbeforTxt,chargedata.saleorig);
            now.text = string.Format(mnowTxt, chargedata.sale);

            mStr = null;
            if (mArr != null)
            {
                mArr = new string[0];
            }
            if (mGifts != null)
            {
                mGifts.Clear();
            }
            mStr = chargedata.items;
            mArr = mStr.Split(';');

            foreach (string item in mArr)
            {
                CarbonReward reward = new CarbonReward();
                string[] alls = item.Split(',');
                reward.type = int.Parse(alls[0]);
                reward.id = int.Parse(alls[1]);
                reward.num = int.Parse(alls[2]);

                mGifts.Add(reward);
            }
            // Type 3 fills three slots with the same rules as type 2.
            for (int k = 0; k < 3; k++)
            {
                Transform go = mType3.transform.FindChild(k.ToString());
                AsynTexture icon = go.transform.FindChild("icon").GetComponent<AsynTexture>();
                UISprite kuang = go.transform.FindChild(k.ToString()).GetComponent<UISprite>();
                UISprite kuangBg = go.transform.FindChild("kuangbg").GetComponent<UISprite>();
                Transform star = go.transform.FindChild("star");
                GameObject effect = go.transform.FindChild("effect").gameObject;
                UILabel num = go.transform.FindChild("num").GetComponent<UILabel>();
                GameObject btn = mType3.transform.FindChild("btn").gameObject;

                mReward = mGifts[k];
                if (mReward.type == (int)EResourceType.rtCoin)
                {
                    icon.SetData("force/icons/item/coin", Vector3.one);
                    kuang.spriteName = LHelp.GetFrameSpriteNameByQuality(3);
                    kuangBg.spriteName = LHelp.GetFrameBackSpriteNameByQuality(3);
                    star.gameObject.SetActive(false);
                    num.color = LHelp.GetNameColorByQuality(3);
                    num.text = TextItemManager.getInstance().GetText("gold") + mReward.num;
                }
                else if (mReward.type == (int)EResourceType.rtGold)
                {
                    icon.SetData("force/icons/item/gold", Vector3.one);
                    kuang.spriteName = LHelp.GetFrameSpriteNameByQuality(6);
                    kuangBg.spriteName = LHelp.GetFrameBackSpriteNameByQuality(6);
                    star.gameObject.SetActive(false);
                    num.color = LHelp.GetNameColorByQuality(6);
                    num.text = TextItemManager.getInstance().GetText("diamond") + mReward.num;
                }
                else if (mReward.type == (int)EResourceType.rtItem)
                {
                    ItemsData item = ConfigManager.Instance.ItemsConfigClass.GetItemData(mReward.id);
                    icon.SetData(item.icon, Vector3.one);
                  
                    kuang.spriteName = LHelp.GetFrameSpriteNameByQuality(item.quality);
                    kuangBg.spriteName = LHelp.GetFrameBackSpriteNameByQuality(item.quality);
                    num.color = LHelp.GetNameColorByQuality(item.quality);
                    if (mReward.num != 0)
                    {
                        num.text = item.name + "x" + mReward.num;
                    }
                    else
                    {
                        num.text = item.name;
                    }
                    if (item.type == 2)
                    {
                        int hightIndex = item.quality;
                        for (int x = 0; x < 5; x++)
                        {
                            if (hightIndex > x)
                            {
                                star.FindChild(x.ToString()).gameObject.SetActive(true);
                            }
                        }
                        Vector3 pos = star.localPosition;
                        pos.x -= (5 - hightIndex) * 10;
                        star.localPosition = pos;
                        star.gameObject.SetActive(true);
                    }
                    else
                    {
                        star.gameObject.SetActive(false);
                    }
                }
                else if (mReward.type == (int)EResourceType.rtFighter)
                {
                    HeroData hero = ConfigManager.Instance.HeroConfigClass.GetHeroData(mReward.id);
                    icon.SetData(hero.icon, Vector3.one);
                    
                    kuang.spriteName = LHelp.GetFrameSpriteNameByQuality(hero.quality);
                    kuangBg.spriteName = LHelp.GetFrameBackSpriteNameByQuality(hero.quality);
                    num.color = LHelp.GetNameColorByQuality(hero.quality);
                    num.text = hero.name;
                    int hightIndex = hero.quality;
                    for (int x = 0; x < 5; x++)
                    {
                        if (hightIndex > x)
                        {
                            star.FindChild(x.ToString()).gameObject.SetActive(true);
                        }
                    }
                    Vector3 pos = star.localPosition;
                    pos.x -= (5 - hightIndex) * 10;
                    star.localPosition = pos;
                    star.gameObject.SetActive(true);
                }

                UIEventListener.Get(go.transform.FindChild(k.ToString()).gameObject).onClick = ClickIconEvent;
                UIEventListener.Get(btn).onClick = ShopBtn;
            }
        }

       


    }

    private void ChangeBtnSprite()
    {
        foreach (string item in mAstrictshopsList)
        {
            if (item != chargeshopdata.id + "")
            {
               
            }
        }
    }

    /// <summary>
    /// Applies the purchase limit to the active layout's button and counter. An Ipurchnum of 0
    /// means no limit, so nothing changes. Otherwise, for each entry in mAstrictshopsList equal to
    /// this id, count goes up by one. Once count reaches Ipurchnum, the button and its sprite are
    /// tinted black, its collider is disabled and the counter panel is hidden. Until then, the
    /// counter sprite is named "h" plus the remaining number.
    /// </summary>
    private void BtnOnOff()
    {
        if (chargeshopdata.chargetype==1)
        {
          
            int num = chargeshopdata.Ipurchnum;
            if (num!=0)
            {
                int count = 0;

                // With no recorded purchases at all, the loop below does not run, so the counter
                // shows the full limit here.
                if (mAstrictshopsList.Count == 0)
                {
                    mType1.transform.FindChild("xiangouxia/astrict/num").GetComponent<UISprite>().spriteName = "h" + num;
                }
                // Every entry rewrites the counter, including entries for other shop ids, which
                // write the current num - count. With num 3, id 1024 and the list
                // "900","1024","1024", the counter goes h3, h2, h1. A third "1024" makes count 3,
                // and the button is then blocked.
                foreach (string item in mAstrictshopsList)
                {
                    
                    if (item == chargeshopdata.id + "")//满足购买条件
                    {
                        count++;
                        if (count >= num)//买完了
                        {
                            // Turning off the BoxCollider stops the button from taking clicks, so
                            // ShopBtn cannot fire again.
                            mType1.transform.FindChild("btn").GetComponent<UISprite>().color = new Color(0, 0, 0);
                            mType1.transform.FindChild("btn/Sprite").GetComponent<UISprite>().color = new Color(0, 0, 0);
                            mType1.transform.FindChild("btn").GetComponent<BoxCollider>().enabled = false;
                            mType1.transform.FindChild("xiangouxia/astrict").gameObject.SetActive(false);
                        }
                        else
                        {
                            mType1.transform.FindChild("xiangouxia/astrict/num").GetComponent<UISprite>().spriteName = "h" + (num - count);
                        }
                    }
                    else
                    {
                        mType1.transform.FindChild("xiangouxia/astrict/num").GetComponent<UISprite>().spriteName = "h" + (num - count);
                    }
                }

            }
        }
        else if (chargeshopdata.chargetype == 2)
        {
           
            int num = chargeshopdata.Ipurchnum;
            if (num!=0)
            {
                int count = 0;

                if (mAstrictshopsList.Count == 0)
                {
                    mType2.transform.FindChild("xiangouxia/astrict/num").GetComponent<UISprite>().spriteName = "h" + num;
                }
                foreach (string item in mAstrictshopsList)
                {
                    
                    if (item == chargeshopdata.id + "")//满足购买条件
                    {
                        count++;
                        if (count >= num)//买完了
                        {
                            mType2.transform.FindChild("btn").GetComponent<UISprite>().color = new Color(0,0,0);
                            mType2.transform.FindChild("btn/Sprite").GetComponent<UISprite>().color = new Color(0,0,0);
                            mType2.transform.FindChild("btn").GetComponent<BoxCollider>().enabled = false;
                            mType2.transform.FindChild("xiangouxia/astrict").gameObject.SetActive(false);
                        }
                        else
                        {
                            mType2.transform.FindChild("xiangouxia/astrict/num").GetComponent<UISprite>().spriteName = "h" + (num - count);
                        }
                    }
                    else
                    {
                        mType2.transform.FindChild("xiangouxia/astrict/num").GetComponent<UISprite>().spriteName = "h" + (num - count);
                    }
                }

            }
        }
        else if (chargeshopdata.chargetype == 3)
        {
            int num = chargeshopdata.Ipurchnum;
            if (num !=0)
            {
                int count = 0;

                if (mAstrictshopsList.Count == 0)
                {
                    mType3.transform.FindChild("xiangouxia/astrict/num").GetComponent<UISprite>().spriteName = "h" + num;
                }
                foreach (string item in mAstrictshopsList)
                {
                    if (item == chargeshopdata.id + "")//满足购买条件
                    {
                        count++;
                        if (count >= num)//买完了
                        {
                            mType3.transform.FindChild("btn").GetComponent<UISprite>().color = new Color(0, 0, 0);
                            mType3.transform.FindChild("btn/Sprite").GetComponent<UISprite>().color = new Color(0, 0, 0);
                            mType3.transform.FindChild("btn").GetComponent<BoxCollider>().enabled = false;
                            mType3.transform.FindChild("xiangouxia/astrict").gameObject.SetActive(false);
                        }
                        else
                        {
                            mType3.transform.FindChild("xiangouxia/astrict/num").GetComponent<UISprite>().spriteName = "h" + (num - count);
                        }
                    }
                    else
                    {
                        mType3.transform.FindChild("xiangouxia/astrict/num").GetComponent<UISprite>().spriteName = "h" + (num - count);
                    }
                }

            }
        }

    }
    /// <summary>
    /// Required to show the item, because SetData leaves the root inactive.
    /// </summary>
    public void Activetrue()
    {
        mRoot.SetActive(true);
    }
    public void Activefalse()
    {
        mRoot.SetActive(false);
    }

    /// <summary>
    /// Slot objects are named "0", "1", "2", and the parent name gives the index into mGifts. Coin
    /// and gold open the prop detail panel with the amount. An item whose type is 2 opens the
    /// equipment detail panel with the item id, and any other item opens the prop detail panel.
    /// Fighters open the hero detail panel. Each panel gets its type, then data, then InitUi, in
    /// that order.
    /// </summary>
    private void ClickIconEvent( GameObject go)
    {
        int index = int.Parse(go.transform.parent.name);
        CarbonReward reward=mGifts[index];
        if (reward.type==(int)EResourceType.rtCoin)
        {
            PropDetailController.getInstance().SetType(2);
            PropDetailController.getInstance().SetData(reward.num);
            PropDetailController.getInstance().InitUi();
        }
        else if (reward.type == (int)EResourceType.rtGold)
        {
            PropDetailController.getInstance().SetType(3);
            PropDetailController.getInstance().SetData(reward.num);
            PropDetailController.getInstance().InitUi();
        }
        else if (reward.type == (int)EResourceType.rtItem)
        {
            ItemsData item=ConfigManager.Instance.ItemsConfigClass.GetItemData(reward.id);
            if (item.type==2)
            {
                EquitmentDetailController.getInstance().SetType(4);
                EquitmentDetailController.getInstance().SetData(item.id);
                EquitmentDetailController.getInstance().InitUi();
            }
            else
            {
                PropDetailController.getInstance().SetType(1);
                PropDetailController.getInstance().SetData(item.id);
                PropDetailController.getInstance().InitUi();
            }
        }
        else if (reward.type == (int)EResourceType.rtFighter)
        {
            HeroData hero = ConfigManager.Instance.HeroConfigClass.GetHeroData(reward.id);
            HeroDetailController.getInstance().SetType(4);
            HeroDetailController.getInstance().SetData(hero.id);
            HeroDetailController.getInstance().InitUi();
        }
    }
    /// <summary>
    /// Sends this root's name as GiftShopChangeTab through GiftShoppingController, then subscribes
    /// OnPayCallBack. Every created item subscribes, so each one receives every pay callback and
    /// reacts only when the id matches its own payid.
    /// </summary>
    private void RisEventListener()
    {
        GiftShoppingController.getInstance().DispatchEvent("GiftShopChangeTab", mRoot.name);
        IClientEventManager.ClientDispatcher.AddEventListener("Event_PayCallBack", OnPayCallBack);
    }
    private void RemoveListener()
    {
        IClientEventManager.ClientDispatcher.RemoveEventListener("Event_PayCallBack", OnPayCallBack);
    }
    /// <summary>
    /// The event argument is cast straight to string, so any other payload throws. A match is
    /// decided by IAPPropID.IDContrains against this pack's payid.
    /// </summary>
    private void OnPayCallBack(object obj)
    {
        string id = (string)obj;
        if (IAPPropID.IDContrains(chargeshopdata.payid, id))
        {
            // The purchase is recorded on the role first, then BtnOnOff recounts the limit, then
            // Confirm grants the rewards, and only after that are the two notification events
            // dispatched.
            ServiceManager.ServiceScene.GetMainRole().SetAstrictshop(chargeshopdata.id + "");
            BtnOnOff();
            Confirm();
           IClientEventManager.ClientDispatcher.DispatchEvent("Event_UserUserBuyGift",null);
            IClientEventManager.ClientDispatcher.DispatchEvent("Event_ChangeBtnText", null);
        }
    }
    /// <summary>
    /// Only starts the payment. Nothing is granted here; granting happens in OnPayCallBack when a
    /// matching id comes back.
    /// </summary>
    private void ShopBtn(GameObject go)
    {
        DXIGame.Pay(chargeshopdata.payid);
    }
    
    /// <summary>
    /// Reloads the shop record and parses chargedata.items into mGifts again; chargedata itself is
    /// not reloaded. Each reward is then added to the player through ServiceManager, and a hint
    /// naming it is queued.
    /// </summary>
    private void Confirm()
    {
        chargeshopdata=ConfigManager.Instance.ChargeShopConfigClass.GetChargeShopData(mData);

        mStr = null;
        if (mArr != null)
        {
            mArr = new string[0];
        }
        if (mGifts != null)
        {
            mGifts.Clear();
        }

        mStr = chargedata.items;
       
        mArr = mStr.Split(';');

        foreach (string item in mArr)
        {
            CarbonReward reward = new CarbonReward();
            string[] alls = item.Split(',');
            reward.type = int.Parse(alls[0]);
            reward.id = int.Parse(alls[1]);
            reward.num = int.Parse(alls[2]);

            mGifts.Add(reward);
        }

        // text is declared outside the loop and set only for the four handled reward types, so
        // another type reuses the previous reward's text.
        string text = string.Empty;
        for (int i = 0; i < mArr.Length; i++)
        {
            CarbonReward temp = mGifts[i];
            if (temp.type == (int)EResourceType.rtCoin)
            {
                ServiceManager.AddCoin(temp.num);
                text = string.Format(TextItemManager.getInstance().GetText("coin_formation"), temp.num);
            }
            else if (temp.type == (int)EResourceType.rtGold)
            {
                ServiceManager.AddGold(temp.num);
                text = string.Format(TextItemManager.getInstance().GetText("gold_formation"), temp.num);
            }
            else if (temp.type == (int)EResourceType.rtItem)
            {
                ServiceManager.AddItem(temp.id, temp.num);
                ItemsData item = ConfigManager.Instance.ItemsConfigClass.GetItemData(temp.id);
                text = item.name;
            }
            else if (temp.type == (int)EResourceType.rtFighter)
            {
                ServiceManager.AddNPC(temp.id);
                HeroData hero = ConfigManager.Instance.HeroConfigClass.GetHeroData(temp.id);
                text = hero.name;
            }
            string str = TextItemManager.getInstance().GetText("lottery_hint_get_hint");
            str = string.Format(str, text);
            
            // Delay is 0.4 seconds times the index: 0, 0.4 and 0.8 seconds for three rewards, so
            // the hints appear one after another instead of all at once.
            MsgHintController.getInstance().DelayHint(str, 0.4f * i);
        }


    }

    /// <summary>
    /// Must be called when the item is discarded; otherwise the pay listener stays registered, and
    /// OnPayCallBack would keep recording purchases and granting rewards on matching payments.
    /// After this, mGifts and mIdList are null, so icon clicks or Confirm on this instance would
    /// throw.
    /// </summary>
    public void Destroy()
    {
        RemoveListener();
        mGifts.Clear();
        mGifts = null;
        mStr = null;
        mArr = new string[0];
        mArr = null;
        
        mIdList.Clear();
        mIdList = null;
       
      
    }
}
