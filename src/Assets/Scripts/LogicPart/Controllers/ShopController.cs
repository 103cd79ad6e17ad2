/*
 * The shop controller is a singleton. It remembers which page the shop should open on and passes
 * purchase sounds to the window it built. When UIShop initialises, it wires tab buttons named 1 to
 * 6 and the close button, then fills its grid for the stored page. Each page switch destroys the
 * current cards and builds new ones from the page's shop ids in config. GetShopIds and CreateItem
 * must map the same tab number to the same kind of goods.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The shop window (UIShop): SetTab chooses the page it opens on (1 recommended, 2 heroes, 3 equipment,
/// 4 partners, 5 gems, 6 props); the cards bought from call PlayBuySuccessedSound.
/// </summary>
public class ShopController : IController
{
    /// <summary>
    /// Created on the first getInstance call and reused after that.
    /// </summary>
    static ShopController _self = null;
    /// <summary>
    /// Read only by UIShop.OnInit. Clicking tabs inside the window does not change this value, so
    /// the shop reopens on the page last set through SetTab.
    /// </summary>
    private int mTab = 1;
    /// <summary>
    /// Null until InitUI runs, which is why PlayBuySuccessedSound checks GetUIInited before using
    /// it.
    /// </summary>
    private UIShop mShop;

    public static ShopController getInstance()
    {
        if (_self == null)
        {
            _self = new ShopController();
        }
        return _self;
    }

    public override string GetUIPath()
    {
        return "force/ui/shopui/shopui";
    }

    public void SetTab(int tab)
    {
        mTab = tab;
    }

    public int GetTab()
    {
        return mTab;
    }

    public void PlayBuySuccessedSound()
    {
        // A purchase made while the window is not built plays no sound.
        if (GetUIInited)
        {
            mShop.PlayBuySuccessedSound();
        }
    }

    public void InitUI()
    {
        if (GetUIInited)
        {
            return;
        }
        // Kept in the field so that later buy sounds can reach this same window.
        mShop = new UIShop();
        base.InitUI(mShop);
    }
}

/// <summary>A tab a page; a page lists its goods of shop_conf as cards cloned from the page's card template.</summary>
public class UIShop : UIBase
{
    // the card template of each page, as named in the view
    private static readonly string[] TEMPLATES = { "", "recommend", "hero", "equipment", "partner", "gem", "prop" };
    /// <summary>
    /// The parent that every card of the current page is placed under.
    /// </summary>
    private Transform mGrid;
    /// <summary>
    /// The cards now shown. ClearItems destroys them on each page switch and on Destroy.
    /// </summary>
    private List<UIDragItem> mItems = new List<UIDragItem>();

    public override void OnInit()
    {
        base.OnInit();
        mGrid = transform.FindChild("content/CC/content/ItemList/uiGrid");
        // Starts at 1 because entry 0 of TEMPLATES is empty. The buttons are named "1" to "6", and
        // OnClickTab parses that name back into the tab number.
        for (int i = 1; i < TEMPLATES.Length; i++)
        {
            UIEventListener.Get(transform.FindChild("content/CC/content/tab/" + i).gameObject).onClick = OnClickTab;
        }
        UIEventListener.Get(transform.FindChild("content/CC/content/btn/closebtn").gameObject).onClick = OnClickClose;
        // The page comes from the controller, so SetTab must be called before the window is built.
        ShowTab(ShopController.getInstance().GetTab());
    }

    private void OnClickTab(GameObject go)
    {
        // The clicked button's name is the tab number. A button with a non-numeric name would make
        // int.Parse throw.
        ShowTab(int.Parse(go.name));
    }

    /// <summary>The page's cards anew, so that what was bought on another page shows as bought.</summary>
    private void ShowTab(int tab)
    {
        // The old cards go first, so the grid never mixes cards from two pages.
        ClearItems();
        // The page's template is found by its TEMPLATES name, so tab must be between 1 and 6.
        GameObject template = transform.FindChild("content/CC/content/" + TEMPLATES[tab]).gameObject;
        List<int> ids = GetShopIds(tab);
        for (int i = 0; i < ids.Count; i++)
        {
            DragItemData itemData = new DragItemData();
            // Cards sit 250 units apart along x. For example, the third id (i = 2) goes at x =
            // 500.
            itemData.position = new Vector3(i * 250, 0, 0);
            itemData.parent = mGrid;
            itemData.root = template;
            // The card's index holds the shop id, not its place in the list.
            itemData.index = ids[i];
            mItems.Add(CreateItem(tab, ids[i], itemData));
        }
    }

    private static List<int> GetShopIds(int tab)
    {
        ShopConfigVO config = ConfigManager.Instance.ShopConfigClass;
        // its lists, unlike getShopsData, do not parse the table at first use
        config.Config();
        switch (tab)
        {
            case 2: return config.GetAllHeroShopId();
            case 3: return config.GetAllEquipmentShopId();
            case 4: return config.GetAllPartnerShopId();
            case 5: return config.GetAllGemShopId();
            case 6: return config.GetAllPropShopId();
            // Tab 1, and any number not listed above, gets the recommended (hot) list.
            default: return config.GetAllHotShopId();
        }
    }

    private static UIDragItem CreateItem(int tab, int id, DragItemData itemData)
    {
        switch (tab)
        {
            case 2: return ShopHero.CreateHeroItem(id, itemData);
            case 3: return ShopEquipment.CreateEquipmentItem(id, itemData);
            case 4: return ShopPartner.CreatePartnerItem(id, itemData);
            case 5: return ShopGem.CreateGemItem(id, itemData);
            case 6: return ShopProp.CreatePropItem(id, itemData);
            // This default matches GetShopIds: every tab not listed above gets recommend cards.
            default: return ShopRecommend.CreateRecommend(id, itemData);
        }
    }

    public void PlayBuySuccessedSound()
    {
        // The AudioSource sits on content/CC. It plays 0.2 seconds late, and only when the sound
        // setting is 1.
        AudioSource source = transform.FindChild("content/CC").GetComponent<AudioSource>();
        if (source != null && IHelp.GetSound() == 1)
        {
            source.PlayDelayed(0.2f);
        }
    }

    private void OnClickClose(GameObject go)
    {
        // Closes through the controller's path, which is the key UIManager knows this window by.
        UIManager.CloseUI(ShopController.getInstance().GetUIPath());
    }

    private void ClearItems()
    {
        for (int i = 0; i < mItems.Count; i++)
        {
            // Each card is destroyed before the list is emptied, so no card object outlives its
            // entry.
            mItems[i].OnDestroy();
        }
        mItems.Clear();
    }

    public override void Destroy()
    {
        // Cards are cleared before the base class tears down the window.
        ClearItems();
        base.Destroy();
    }
}
