/*
 * Static helpers shared across UI and networking code. They cover byte serialization into a
 * BetterList buffer, Unix timestamps, and lookups from type, quality or level codes to label keys,
 * sprite names and colors. They also hold stable counting sorts by id for equipment, heroes and
 * lottery rewards, digit and star display, recursive layer changes, and version-dependent routing
 * to shop screens or direct purchases. The methods share no state; each works only on its
 * arguments and the singletons it calls.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Linq;
using System.Text;

public class LHelp
{
    public static void Push(BetterList<byte> buffer, byte value)
    {
        buffer.Add(value);
    }

    /// <summary>
    /// Appends the value's 2 bytes in BitConverter order, which follows the platform's endianness:
    /// least significant byte first when BitConverter.IsLittleEndian is true.
    /// </summary>
    public static void Push(BetterList<byte> buffer, short value)
    {
        // value byte length
        byte[] byteArry = BitConverter.GetBytes(value);
        foreach (byte b in byteArry)
        {
            buffer.Add(b);
        }
    }

    /// <summary>
    /// Same as the short overload, but writes 4 bytes.
    /// </summary>
    public static void Push(BetterList<byte> buffer, int value)
    {
        // value byte length
        byte[] byteArry = BitConverter.GetBytes(value);
        foreach (byte b in byteArry)
        {
            buffer.Add(b);
        }
    }

    /// <summary>
    /// Same again, with 8 bytes for a ulong.
    /// </summary>
    public static void Push(BetterList<byte> buffer, ulong value)
    {
        // value byte length
        byte[] byteArry = BitConverter.GetBytes(value);
        foreach (byte b in byteArry)
        {
            buffer.Add(b);
        }
    }

    /// <summary>
    /// A char is written as its 2-byte UTF-16 code unit, so a character outside the BMP takes two
    /// calls, one per surrogate.
    /// </summary>
    public static void Push(BetterList<byte> buffer, char value)
    {
        // value byte length
        byte[] byteArry = BitConverter.GetBytes(value);
        foreach (byte b in byteArry)
        {
            buffer.Add(b);
        }
    }

    /// <summary>
    /// Writes a length-prefixed, zero-terminated UTF-16 string: a short byte count that includes
    /// the 2-byte terminator, then up to maxChar characters, then a short 0. Example: "abc" with
    /// maxChar 2 writes 6, then 'a' and 'b' (4 bytes), then two zero bytes, 8 bytes in all. Longer
    /// strings are cut, not rejected.
    /// </summary>
    public static void Push(BetterList<byte> buffer, string value, int maxChar)
    {

        char[] chars = value.ToCharArray();
        int charLen = Mathf.Min(maxChar, chars.Length);
        // The cast is unchecked, so a charLen of 16383 or more gives a count above 32767 that
        // wraps negative.
        Push(buffer, (short)(charLen * 2 + 2));// 2 bytes of '\0'
        for (int i = 0; i < charLen; ++i)
        {
            char c = chars[i];
            Push(buffer, c);
        }

        Push(buffer, (short)0);
    }

    /// <summary>
    /// Returns seconds or milliseconds since the Unix epoch in UTC as a decimal string.
    /// Convert.ToInt64 rounds to the nearest integer (ties to even) rather than truncating, so 1.5
    /// s elapsed becomes "2".
    /// </summary>
    public static string GetTimeStamp(bool inSeconds)
    {
        TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
        string uniqueId = String.Empty;
        if (inSeconds) {
            uniqueId = Convert.ToInt64(ts.TotalSeconds).ToString();
        } else {
            uniqueId = Convert.ToInt64(ts.TotalMilliseconds).ToString();
        }
        

        return uniqueId;
    }

    /// <summary>
    /// Maps 1 and 2 to label keys; any other subtype yields an empty string.
    /// </summary>
    public static string GetPartLabelName(int subtype)
    {
        string rs = string.Empty;

        switch (subtype)
        {
            case 1:
                rs = "attack";
                break;
            case 2:
                rs = "def";
                break;
        }

        return rs;
    }

    /// <summary>
    /// Covers subtypes 1 to 10, returning each string exactly as written; any other value gives an
    /// empty string.
    /// </summary>
    public static string GetPartLabelByPropType(int subtype)
    {
        string rs = string.Empty;

        switch (subtype)
        {
            case 1:
                rs = "attack";
                break;
            case 2:
                rs = "def";
                break;
            case 3:
                rs = "hp";
                break;
            case 4:
                rs = "quick";
                break;
            case 5:
                rs = "hit";
                break;
            case 6:
                rs = "miss";
                break;
            case 7:
                rs = "cicle";
                break;
            case 8:
                rs = "uncicle";
                break;
            case 9:
                rs = "adddamge";
                break;
            case 10:
                rs = "reddamee";
                break;
        }

        return rs;
    }

    /// <summary>
    /// Type 1 prints the number unchanged. Type 2 divides by 100 and appends "%", so 1250 becomes
    /// "12.5%", with float formatting following the current culture. Other types give an empty
    /// string.
    /// </summary>
    public static string GetSignByType(int num, int type)
    {
        string rs = string.Empty;

        switch (type)
        {
            case 1:
                rs = num + string.Empty;
                break;
            case 2:
                rs = num / 100f + "%";
                break;
        }
        return rs;
    }

    /// <summary>
    /// Type codes 1 to 6 map to sprite names in a non-sequential order; others give an empty
    /// string.
    /// </summary>
    public static string GetNatualSpriteName(int type)
    {
        string rs = string.Empty;

        switch (type)
        {
            case 1:
                rs = "shuxing04";
                break;
            case 2:
                rs = "shuxing03";
                break;
            case 3:
                rs = "shuxing05";
                break;
            case 4:
                rs = "shuxing02";
                break;
            case 5:
                rs = "shuxing01";
                break;
            case 6:
                rs = "shuxing06";
                break;
        }
        return rs;
    }

    /// <summary>
    /// Qualities 1 to 5 share one top sprite and only 6 differs; values outside 1 to 6 give an
    /// empty string.
    /// </summary>
    public static string GetQualityTopSpriteName(int type)
    {
        string rs = string.Empty;

        switch (type)
        {
            case 1:
                rs = "top01";
                break;
            case 2:
                rs = "top01";
                break;
            case 3:
                rs = "top01";
                break;
            case 4:
                rs = "top01";
                break;
            case 5:
                rs = "top01";
                break;
            case 6:
                rs = "top02";
                break;
        }
        return rs;
    }

    /// <summary>
    /// One background sprite per quality from 1 to 6; others give an empty string.
    /// </summary>
    public static string GetQualityCentreSpriteName(int type)
    {
        string rs = string.Empty;

        switch (type)
        {
            case 1:
                rs = "graybg";
                break;
            case 2:
                rs = "greenbg";
                break;
            case 3:
                rs = "bluebg";
                break;
            case 4:
                rs = "purplebg";
                break;
            case 5:
                rs = "orangebg";
                break;
            case 6:
                rs = "redbg";
                break;
        }
        return rs;
    }

    /// <summary>
    /// Qualities 1 to 5 share one bottom sprite and only 6 differs; others give an empty string.
    /// </summary>
    public static string GetQualityBtmSpriteName(int type)
    {
        string rs = string.Empty;

        switch (type)
        {
            case 1:
                rs = "btm01";
                break;
            case 2:
                rs = "btm01";
                break;
            case 3:
                rs = "btm01";
                break;
            case 4:
                rs = "btm01";
                break;
            case 5:
                rs = "btm01";
                break;
            case 6:
                rs = "btm02";
                break;
        }
        return rs;
    }

    /// <summary>
    /// Unlike the lookups above, an unknown level falls back to the level-1 frame rather than an
    /// empty string, so the caller always gets a sprite name.
    /// </summary>
    public static string GetFrameSpriteNameByQuality(int level)
    {
        string rs = "frame01";

        switch (level)
        {
            case 1:
                rs = "frame01";
                break;
            case 2:
                rs = "frame02";
                break;
            case 3:
                rs = "frame03";
                break;
            case 4:
                rs = "frame04";
                break;
            case 5:
                rs = "frame05";
                break;
            case 6:
                rs = "frame06";
                break;
        }

        return rs;
    }


    /// <summary>
    /// Levels 1 to 3, and any unknown level, share one piece frame; 4 has its own; 5 and 6 share
    /// another.
    /// </summary>
    public static string GetPieceFrameSpriteNameByQuality(int level)
    {
        string rs = "pieceframe03";

        switch (level)
        {
            case 1:
                rs = "pieceframe03";
                break;
            case 2:
                rs = "pieceframe03";
                break;
            case 3:
                rs = "pieceframe03";
                break;
            case 4:
                rs = "pieceframe04";
                break;
            case 5:
                rs = "pieceframe05";
                break;
            case 6:
                rs = "pieceframe05";
                break;
        }

        return rs;
    }

    /// <summary>
    /// Unknown levels fall back to the level-1 back sprite.
    /// </summary>
    public static string GetFrameBackSpriteNameByQuality(int level)
    {
        string rs = "back01";

        switch (level)
        {
            case 1:
                rs = "back01";
                break;
            case 2:
                rs = "back02";
                break;
            case 3:
                rs = "back03";
                break;
            case 4:
                rs = "back04";
                break;
            case 5:
                rs = "back05";
                break;
            case 6:
                rs = "back06";
                break;
        }

        return rs;
    }

    /// <summary>
    /// Components are 0–1 floats built from 0–255 values. Qualities outside 1 to 6 get white, the
    /// same as quality 1.
    /// </summary>
    public static Color GetNameColorByQuality(int level)
    {
        //白1，绿2，蓝3，紫4，橙5，红6

        switch (level)
        {
            case 1:
                return new Color(1f, 1f, 1f);
            case 2:
                return new Color(162 / 255f, 1f, 0f);
            case 3:
                return new Color(51 / 255f, 204 / 255f, 1f);
            case 4:
                return new Color(1f, 0f, 252 / 255f);
            case 5:
                return new Color(1f, 162 / 255f, 0);
            case 6:
                return new Color(1f, 30 / 255f, 0);
        }
        return Color.white;
    }

    /// <summary>
    /// Types 1 to 6 map to gem sprite names; others give an empty string.
    /// </summary>
    public static string GetGemSpriteName(int type)
    {
        string rs = string.Empty;

        switch (type)
        {
            case 1:
                rs = "r03";
                break;
            case 2:
                rs = "r02";
                break;
            case 3:
                rs = "r01";
                break;
            case 4:
                rs = "y03";
                break;
            case 5:
                rs = "y02";
                break;
            case 6:
                rs = "y01";
                break;
        }
        return rs;
    }

    //    attack: #Attack# * 10 + #HP# * 1
    public static int GetHeroPower(int attack, int hp)
    {
        // Example: attack 50 and hp 300 give 800. The sum is computed in float and truncated
        // toward zero by the cast.
        return (int)(attack * 10f + hp * 1f);
    }

    /// <summary>
    /// Stable ascending counting sort by itemid. It allocates one counter per id between the
    /// smallest and largest id, so memory grows with that span, not with the list length. An empty
    /// list comes back as the same instance; otherwise a new list is built and the input is left
    /// unchanged.
    /// </summary>
    public static List<ItemObject> mFastEquipCountSort(List<ItemObject> arrylist)
    {
        if (arrylist.Count == 0)
        {
            return arrylist;
        }
        if (arrylist == null || arrylist.Count == 0)
        {
            return new List<ItemObject>();
        }
        ItemObject[] arry = arrylist.ToArray();
        ItemObject[] arry2 = new ItemObject[arry.Length];
        int max = arry[0].itemid;
        int min = arry[0].itemid;
        foreach (var item in arry)
        {
            if (item.itemid > max)
            {
                max = item.itemid;
            }
            if (item.itemid < min)
            {
                min = item.itemid;
            }
        }
        Debug.Log("max :" + max + "min :" + min);
        // Example: ids [5, 3, 5] give min 3, max 5, len 3 and counts [1, 0, 2].
        int len = max - min + 1;
        int[] cArry = new int[len];
        for (int i = 0; i < arry.Length; i++)
        {
            cArry[arry[i].itemid - min]++;
        }
        // Prefix sums turn counts into end positions: [1, 0, 2] becomes [1, 1, 3], so id 3 ends
        // before index 1 and id 5 before index 3.
        for (int j = 1; j < cArry.Length; j++)
        {
            cArry[j] = cArry[j] + cArry[j - 1];
        }
        // Walking backwards and pre-decrementing each slot keeps equal ids in input order: the
        // last 5 lands at index 2, the 3 at index 0, and the first 5 at index 1.
        for (int k = arry.Length - 1; k >= 0; k--)
        {
            arry2[--cArry[arry[k].itemid - min]] = arry[k];
        }
        return arry2.ToList();
    }

    /// <summary>
    /// Same stable counting sort as mFastEquipCountSort, keyed on npcId.
    /// </summary>
    public static List<NpcObject> mFastHeroCountSort(List<NpcObject> arrylist)
    {
        if (arrylist.Count == 0)
        {
            return arrylist;
        }
        NpcObject[] arry = arrylist.ToArray();
        NpcObject[] arry2 = new NpcObject[arry.Length];
        int max = arry[0].npcId;
        int min = arry[0].npcId;
        foreach (var item in arry)
        {
            if (item.npcId > max)
            {
                max = item.npcId;
            }
            if (item.npcId < min)
            {
                min = item.npcId;
            }
        }
        Debug.Log("max :" + max + "min :" + min);
        int len = max - min + 1;
        int[] cArry = new int[len];
        for (int i = 0; i < arry.Length; i++)
        {
            cArry[arry[i].npcId - min]++;
        }
        for (int j = 1; j < cArry.Length; j++)
        {
            cArry[j] = cArry[j] + cArry[j - 1];
        }
        for (int k = arry.Length - 1; k >= 0; k--)
        {
            arry2[--cArry[arry[k].npcId - min]] = arry[k];
        }
        return arry2.ToList();
    }

    /// <summary>
    /// Reorders a lottery result and returns the same object. Heroes come first by ascending
    /// itemid, then equipment and pieces by descending itemid, then other items ascending, then
    /// gold in arrival order. Entries of any other type are dropped.
    /// </summary>
    public static LotteryListData mLotteryCountSort(LotteryListData arrylist)
    {
        LotteryListData retData = arrylist;
        List<LotteryItemData> ItemList = arrylist.itemlist;

        // Item and gold entries share one seen-id list, so a gold entry whose itemid matches an
        // earlier item is dropped too, and the reverse. Hero entries are never deduplicated.
        List<int> idcheck = new List<int>();

        List<LotteryItemData> heroList = new List<LotteryItemData>();
        List<LotteryItemData> equipList = new List<LotteryItemData>();
        List<LotteryItemData> pieceList = new List<LotteryItemData>();
        List<LotteryItemData> itemList = new List<LotteryItemData>();
        List<LotteryItemData> goldList = new List<LotteryItemData>();

        Debug.Log("lottery items count:" + ItemList.Count);
        for (int i = 0; i < ItemList.Count; i++)
        {
            if (ItemList[i].type == 4)//hero
            {
                heroList.Add(ItemList[i]);
            }
            else if (ItemList[i].type == 3)//item
            {
                ItemsData item = ConfigManager.Instance.ItemsConfigClass.GetItemData(ItemList[i].itemid);

                bool bCheck = false;

                for (int j = 0; j < idcheck.Count; j++)
                {
                    if (idcheck.Contains(ItemList[i].itemid))
                    {
                        bCheck = true;
                        break;
                    }
                }

                if (bCheck)
                {
                    continue;
                }

                // The id is recorded before the config check, so a later duplicate of an id
                // missing from config is also skipped.
                idcheck.Add(ItemList[i].itemid);

                if (item == null)
                {
                    Debug.Log(ItemList[i].id);
                    continue;
                }

                // Config types 3 and 4 go to pieces, 1 and 5 to items, and 2 to equipment; any
                // other config type is dropped.
                if (item.type == 3 || item.type == 4)//pieces
                {
                    pieceList.Add(ItemList[i]);
                }
                else if (item.type == 1 || item.type == 5)
                {
                    itemList.Add(ItemList[i]);
                }
                else if (item.type == 2)
                {

                    equipList.Add(ItemList[i]);
                }
            }
            else if (ItemList[i].type == 2)
            {


                bool bCheckGold = false;

                for (int j = 0; j < idcheck.Count; j++)
                {
                    if (idcheck.Contains(ItemList[i].itemid))
                    {
                        bCheckGold = true;
                        break;
                    }
                }

                if (bCheckGold)
                {
                    continue;
                }

                idcheck.Add(ItemList[i].itemid);

                goldList.Add(ItemList[i]);
            }
        }

        Debug.Log("hero count :" + heroList.Count);
        Debug.Log("piece count :" + pieceList.Count);
        Debug.Log("item count :" + itemList.Count);
        Debug.Log("equip count :" + equipList.Count);
        Debug.Log("gold count :" + goldList.Count);

        // Gold is left in arrival order, unsorted.
        heroList = LotteryItemSortCount(heroList);
        equipList = LotteryItemSortCount(equipList);
        pieceList = LotteryItemSortCount(pieceList);
        itemList = LotteryItemSortCount(itemList);

        // A fresh list replaces itemlist; the previous list object is not modified.
        retData.itemlist = new List<LotteryItemData>();

        for (int i = 0; i < heroList.Count; i++)
        {
            retData.itemlist.Add(heroList[i]);
        }

        // Equipment and pieces are appended back to front, which reverses their ascending sort.
        for (int i = equipList.Count - 1; i >= 0; i--)
        {
            retData.itemlist.Add(equipList[i]);
        }

        for (int i = pieceList.Count - 1; i >= 0; i--)
        {

            retData.itemlist.Add(pieceList[i]);
        }

        for (int i = 0; i < itemList.Count; i++)
        {

            retData.itemlist.Add(itemList[i]);
        }

        for (int i = 0; i < goldList.Count; i++)
        {
            retData.itemlist.Add(goldList[i]);
        }

        return retData;
    }

    /// <summary>
    /// Same stable counting sort, keyed on itemid, applied to each lottery group.
    /// </summary>
    private static List<LotteryItemData> LotteryItemSortCount(List<LotteryItemData> arrylist)
    {
        if (arrylist.Count == 0)
        {
            return arrylist;
        }
        LotteryItemData[] arry = arrylist.ToArray();
        LotteryItemData[] arry2 = new LotteryItemData[arry.Length];
        int max = arry[0].itemid;
        int min = arry[0].itemid;
        foreach (var item in arry)
        {
            if (item.itemid > max)
            {
                max = item.itemid;
            }
            if (item.itemid < min)
            {
                min = item.itemid;
            }
        }
        Debug.Log("max :" + max + "min :" + min);
        int len = max - min + 1;
        int[] cArry = new int[len];
        for (int i = 0; i < arry.Length; i++)
        {
            cArry[arry[i].itemid - min]++;
        }
        for (int j = 1; j < cArry.Length; j++)
        {
            cArry[j] = cArry[j] + cArry[j - 1];
        }
        for (int k = arry.Length - 1; k >= 0; k--)
        {
            arry2[--cArry[arry[k].itemid - min]] = arry[k];
        }
        return arry2.ToList<LotteryItemData>();
    }

    /// <summary>
    /// Shows a number with one sprite per digit: mNumPic[i] shows num.nums[i], and index 0 is the
    /// units digit, as ParseNum fills it. All sprites are reactivated first, then leading zero
    /// digits are hidden from the highest index down until a nonzero digit; a value of 0 therefore
    /// hides every sprite. Example: 1205 with 7 sprites hides indices 6 to 4 and sets the rest to
    /// head plus "1", "2", "0", "5". nums needs at least as many entries as mNumPic.
    /// </summary>
    public static void SetFightPowerNum(string head, NumHelp num, UISprite[] mNumPic)
    {
        for (int i = mNumPic.Length - 1; i >= 0; i--)
        {
            mNumPic[i].gameObject.SetActive(true);
        }

        for (int i = mNumPic.Length - 1; i >= 0; i--)
        {
            if (int.Parse(num.nums[i]) == 0)
            {
                mNumPic[i].gameObject.SetActive(false);
            }
            else
            {
                break;
            }
        }

        for (int i = 0; i <= mNumPic.Length - 1; i++)
        {
            if (mNumPic[i].gameObject.activeSelf)
            {
                mNumPic[i].spriteName = head + num.nums[i];
            }
        }
    }

    /// <summary>
    /// Shows the first quality children of mStarTran (named "0", "1", ...) and hides the rest up to
    /// starnum. Each child name below starnum must exist. It then sets the local x to -(starnum -
    /// quality) * distance, discarding the previous x. Example: 5 stars, quality 3, distance 10
    /// gives x = -20.
    /// </summary>
    public static void SetStarPosition(int quality, Transform mStarTran, int starnum, float distance = 10)
    {

        for (int i = 0; i < starnum; i++)
        {
            if (quality > i)
            {
                mStarTran.FindChild(i.ToString()).gameObject.SetActive(true);
            }
            else
            {
                mStarTran.FindChild(i.ToString()).gameObject.SetActive(false);
            }
        }

        Vector3 curTranPos = mStarTran.localPosition;
        curTranPos.x = 0;
        curTranPos.x -= (starnum - quality) * distance;
        mStarTran.localPosition = curTranPos;

        mStarTran.gameObject.SetActive(true);

    }

    /// <summary>
    /// Applies the named layer to go and to every descendant, recursively. An active object is
    /// deactivated during the change and reactivated afterwards. Objects that were inactive stay
    /// inactive.
    /// </summary>
    public static void SetLayer(GameObject go, string layerName)
    {
        bool isActive = false;
        if (go.activeSelf)
        {
            go.SetActive(false);
            isActive = true;
        }

        int layer = LayerMask.NameToLayer(layerName);
        Transform trans = go.transform;

        go.layer = layer;

        if (trans.childCount > 0)
        {
            for (int i = 0; i < trans.childCount; i++)
            {
                SetLayer(trans.GetChild(i).gameObject, layerName);
            }
        }

        if (isActive)
        {
            go.SetActive(true);
        }
    }

    /// <summary>
    /// Types 0 and 1 pick a button text sprite. Any other type keeps the current sprite, but
    /// MakePixelPerfect still resizes it.
    /// </summary>
    public static void SetWhiteBlackBtn(int type, UISprite btnsprite)
    {
        if (type == 0)
        {
            btnsprite.spriteName = "lingqutxt";
        }
        else if (type == 1)
        {
            btnsprite.spriteName = "goumaitxt";
        }

        btnsprite.MakePixelPerfect();

    }

    //该方法用来统一钻石入口
    public static void GreenVersionNotDiamondCase(int _ver, VoidDelegate _closeCallBack = null)
    {
        // Each version opens a different purchase path. The close callback is registered, and the
        // game paused, only when a callback is given and only for the two shop screens. RENBENEX
        // charges the fixed product directly and ignores the callback; any other version value
        // does nothing.
        switch (_ver)
        {
            case GreenVersions.All://免费无钻石
                if (_closeCallBack != null)
                {
                    IHelp.SetGamePause(true);
                    DiamondShopController.getInstance().SetCloseCallBack(_closeCallBack);
                }
                DiamondShopController.getInstance().InitUi();
                break;
            case GreenVersions.Macao://完整无钻石

                if (_closeCallBack != null)
                {
                    IHelp.SetGamePause(true);
                    NotDiamondshopController.getInstance().SetCloseCallBack(_closeCallBack);
                }
                NotDiamondshopController.getInstance().SetType(1);
                NotDiamondshopController.getInstance().InitUI();
                break;
            case GreenVersions.RENBENEX://直接购买
                DXIGame.Pay("Gold_300");
                break;
        }
    }

    /// <summary>
    /// Same routing for coin shortages. The shared fallback screen opens with type 2 instead of 1,
    /// and there is no close callback.
    /// </summary>
    public static void GreenVersionNotGoldCase(int _ver)
    {
        switch (_ver)
        {
            case GreenVersions.All://免费无金币
                GoldShopController.getInstance().InitUi();
                break;
            case GreenVersions.Macao://完整无金币
                NotDiamondshopController.getInstance().SetType(2);
                NotDiamondshopController.getInstance().InitUI();
                break;
            case GreenVersions.RENBENEX://直接购买
                DXIGame.Pay("Coin_300000");
                break;
        }
    }

    /// <summary>
    /// RENBENEX shows "lingqutxt" and every other version "goumaitxt"; the sprite is then resized
    /// to its native size.
    /// </summary>
    public static void GreenVersionBlackBtn(int _ver, UISprite btnsprite)
    {
        if (_ver == GreenVersions.RENBENEX)
        {
            btnsprite.spriteName = "lingqutxt";
        }
        else
        {
            btnsprite.spriteName = "goumaitxt";
        }

        btnsprite.MakePixelPerfect();
    }

    /// <summary>
    /// Like the two-argument overload, but RENBENEX also scales trans to 0.6. Other versions leave
    /// its scale unchanged, so a reused button keeps any earlier 0.6 scale.
    /// </summary>
    public static void GreenVersionBlackBtn(int _ver, UISprite btnsprite, Transform trans)
    {
        if (_ver == GreenVersions.RENBENEX)
        {
            btnsprite.spriteName = "lingqutxt";
            trans.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
        }
        else
        {
            btnsprite.spriteName = "goumaitxt";
        }

        btnsprite.MakePixelPerfect();
    }
}
