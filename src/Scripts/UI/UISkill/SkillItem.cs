/*
 * Backs a single skill button in the UI. A factory builds it either from an npc id, slot position
 * and icon path, or around an existing GameObject. Init looks up its child widgets and shows the
 * icon. Attack marks a slot as cooling down, and the matching Cd method, called each frame, drains
 * the shared cooldown sprite's fillAmount until it resets.
 */
using UnityEngine;

public class SkillItem : UIBase
{
    public SkillItem()
    {
    }

    int mNpcId;
    int mpos;//技能位置 分为大招，小招和被动技能
    int mSkillid;
    string mSkillPath;
    bool mSkillLock;

    public static SkillItem CreateSkill(int _Npcid, int _pos, string _icon)
    {
        return new SkillItem
        {
            mNpcId = _Npcid,
            mpos = _pos,
            mIcon = _icon
        };
    }
    /// <summary>
    /// Wraps an existing object; npc id, slot and icon stay at their defaults, so Init shows no
    /// icon.
    /// </summary>
    public static SkillItem CreateSkill(GameObject _model)
    {
        return new SkillItem
        {
            transform = _model.transform
        };
    }

    GameObject mSkill;

    string mIcon;
    AsynTexture mSkillIcon;

    UISprite mSkillCold;
    UISprite mSkillBg;
    UISprite mLockIcon;

    void Init()
    {
        mSkill = transform.FindChild("Skill").gameObject;
        mSkillIcon = transform.FindChild("Btn/Btn").GetComponent<AsynTexture>();
        mSkillCold = transform.FindChild("Btn/BtnBg").GetComponent<UISprite>();
        mSkillBg = transform.FindChild("Btn/BtnKuang").GetComponent<UISprite>();
        mLockIcon = transform.FindChild("Lock/Lock").GetComponent<UISprite>();
        // An icon is applied only when mIcon is set, as the three-argument factory does.
        if (mIcon != null)
            mSkillIcon.SetData(mIcon, Vector3.one);

        mSkill.SetActive(true);
    }

    public void OnUpdate()
    { }

    bool mIsCd1;
    bool mIsCd2;
    bool mIsCd3;
    bool mIsCd4;
    /// <summary>
    /// Cooldown lengths in seconds for slots 2 to 5.
    /// </summary>
    int mCd1 = 1;
    int mCd2 = 3;
    int mCd3 = 5;
    int mCd4 = 5;

    void Cd1()
    {
        if (mIsCd1)
        {
            // Drains 1/mCd1 of the bar per second; all four Cd methods share mSkillCold.
            mSkillCold.fillAmount -= 1f / mCd1 * Time.deltaTime;
            // The cooldown ends slightly early at 0.05 and the bar refills to 1; with mCd2 at 3
            // this takes about 2.85 seconds.
            if (mSkillCold.fillAmount <= 0.05)
            {
                mSkillCold.fillAmount = 1;
                mIsCd1 = false;
            }
        }
    }
    void Cd2()
    {
        if (mIsCd2)
        {
            mSkillCold.fillAmount -= 1f / mCd2 * Time.deltaTime;
            if (mSkillCold.fillAmount <= 0.05)
            {
                mSkillCold.fillAmount = 1;
                mIsCd2 = false;
            }
        }
    }
    void Cd3()
    {
        if (mIsCd3)
        {
            mSkillCold.fillAmount -= 1f / mCd3 * Time.deltaTime;
            if (mSkillCold.fillAmount <= 0.05)
            {
                mSkillCold.fillAmount = 1;
                mIsCd3 = false;
            }
        }
    }
    void Cd4()
    {
        if (mIsCd4)
        {
            mSkillCold.fillAmount -= 1f / mCd4 * Time.deltaTime;
            if (mSkillCold.fillAmount <= 0.05)
            {
                mSkillCold.fillAmount = 1;
                mIsCd4 = false;
            }
        }
    }

    /// <summary>
    /// Slot 1 starts no cooldown; slots 2 to 5 set flags 1 to 4, and a slot already cooling is left
    /// as it is.
    /// </summary>
    void Attack(int _pos)
    {
        mpos = _pos;
        if (_pos == 1)
        {
        }

        if (_pos == 2 && !mIsCd1)
            mIsCd1 = true;

        if (_pos == 3)
        {
            if (mIsCd2)
                return;
            mIsCd2 = true;
        }

        if (_pos == 4)
        {
            if (mIsCd3)
                return;
            mIsCd3 = true;
        }

        if (_pos == 5)
        {
            if (mIsCd4)
                return;
            mIsCd4 = true;
        }
    }

}
