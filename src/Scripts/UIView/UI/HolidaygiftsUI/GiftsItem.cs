/*
 * Shows one reward cell of a gift pack: an icon, a frame, a count label and up to five stars.
 * CreatSendChargeGift stores the reward and builds the drag item. Init looks up the child widgets
 * and then calls SetData, which fills them according to the reward type: coin, gold, item or
 * fighter.
 */
using UnityEngine;

public class GiftsItem : UIDragItem
{
    private CarbonReward m_data;

    private AsynTexture m_icon;

    private GameObject[] stars;

    private GameObject mKuangbg;
    private GameObject mKuang;

    private UILabel mNum;

    public static GiftsItem CreatSendChargeGift(CarbonReward _data, DragItemData _Parameter)
    {
        GiftsItem _item = new GiftsItem();
        // The reward is stored before CreatDragItem is called, so SetData can read it during Init.
        _item.m_data = _data;
        _item.CreatDragItem(_Parameter);
        return _item;
    }

    public override void Init()
    {
        base.Init();
        m_icon = transform.FindChild("icon").gameObject.GetComponent<AsynTexture>();
        mKuangbg = transform.FindChild("kuangbg").gameObject;
        mKuang = transform.FindChild("2").gameObject;
        mNum = transform.FindChild("num").gameObject.GetComponent<UILabel>();

        // Expects five children named "star/0" to "star/4" under the item.
        stars = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            stars[i] = transform.FindChild("star/" + i).gameObject;
        }

        SetData();

        RisEventListener();
    }

    private void RisEventListener()
    {
    }

    private void RemoveListener()
    {
    }

    private void SetData()
    {
        // Coin and gold both use a purple frame and a localized prefix followed by the amount.
        if (m_data.type == (int)EResourceType.rtCoin)
        {
            m_icon.SetData("force/icons/item/coin", Vector3.one);
            mKuang.GetComponent<UISprite>().spriteName = LHelp.GetFrameSpriteNameByQuality(EnumEquitColor.PURPLE);
            mNum.text = TextItemManager.getInstance().GetText("gold") + m_data.num;
        }
        else if (m_data.type == (int)EResourceType.rtGold)
        {
            m_icon.SetData("force/icons/item/gold", Vector3.one);
            mKuang.GetComponent<UISprite>().spriteName = LHelp.GetFrameSpriteNameByQuality(EnumEquitColor.PURPLE);
            mNum.text = TextItemManager.getInstance().GetText("diamond") + m_data.num;
        }
        else if (m_data.type == (int)EResourceType.rtItem)
        {
            // Items set no frame sprite, so the frame keeps whatever the prefab has.
            ItemsData _data = ConfigManager.Instance.ItemsConfigClass.GetItemData(m_data.id);
            m_icon.SetData(_data.icon, Vector3.one);

            mNum.text = _data.name + "x" + m_data.num;

            if (_data.type == ItemType.ITEM_PIECE)
            {
                // Pieces turn on stars 0 to quality-1, so quality 3 lights stars 0, 1 and 2.
                // Quality must be at most 5, the length of stars, and other stars are left as they
                // were.
                for (int i = _data.quality, j = 0; j < i; j++)
                {
                    stars[j].SetActive(true);
                }
            }
            else if (_data.type == ItemType.ITEM_BUFF)
            {
                // Buff items hide all five stars. Other item types leave the stars untouched.
                for (int i = 0; i < 5; i++)
                {
                    stars[i].SetActive(false);
                }
            }
        }
        else if (m_data.type == (int)EResourceType.rtFighter)
        {
            HeroData _data = ConfigManager.Instance.HeroConfigClass.GetHeroData(m_data.id);
            m_icon.SetData(_data.icon, Vector3.one);

            // The frame and the star count both follow the hero's quality.
            mKuang.GetComponent<UISprite>().spriteName = LHelp.GetFrameSpriteNameByQuality(_data.quality);

            mNum.text = _data.name;

            for (int i = _data.quality, j = 0; j < i; j++)
            {
                stars[j].SetActive(true);
            }
        }


    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        RemoveListener();
        m_data = null;
    }
}
