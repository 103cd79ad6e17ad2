/*
 * Drives a boss health display made of stacked bars. A sprite's width shrinks from 410 to 28
 * pixels for each bar, a sprite named "h"+n shows how many bars are left below it, and an
 * under-layer is hidden when none are left. CreatBossHp finds the widgets and fills them from the
 * NPC config. ChangeHp turns raw HP into a target bar count and width. OnUpdate, called each
 * frame, slides the width toward that target across bars until it lands.
 */
using UnityEngine;

public class BossHpData
{
    public int BarHpMax ; // 每滴血量最大值
    public int HpMax ; // 加载有多少血
    public int PreHp ; // 目前血量
    public int BarNumMax ; // hp总条数
    public int PreBarNum ; // 现在有多少根hp条

    public int TarBarNum;
    public int TarPreHp; // 预设值
    public int TarHpDegree; // 预制值所对应血条长度


    const int HpWith = 410 ;
    const int HpWithDisMin = 28 ;

    bool Change = false ;
    const float time = 1f ;
    float passtime = time;
    float speed ;


    GameObject root ;
    UISprite mHpBar ;
    GameObject mHpBarShader ;
    UISprite mBarNumLabel;
    AsynTexture mBossIcon ;
    UILabel mBossLabel ;

    int NpcId ;
    NpcData npcdata ;

    public static BossHpData CreatBossHp(GameObject _root , int _id , int _maxHp)
    {
        BossHpData data = new BossHpData();

        data.root = _root ;
        data.NpcId = _id ;
        data.HpMax = _maxHp ;
        data.Init();

        return data ;
    }

    public void ReSetBoss(int _id , int _maxHp)
    {
        NpcId = _id ;
        HpMax = _maxHp ;

        SetData();
    }
    void SetData ()
    {
        npcdata = ConfigManager.Instance.NpcConfigClass.GetNpcData(NpcId);
        mHpBar.width = HpWith;
        mBossLabel.text = npcdata.name;
        mBossIcon.ClearData();
        mBossIcon.SetData (npcdata.icon, Vector3.one);

        Change = false;
        SetHpData();
        mHpBarShader.SetActive (true);
        root.SetActive(true);
    }

    void Init()
    {
        mHpBar = root.transform.FindChild ("power/hp/power").GetComponent<UISprite> ();
        mHpBarShader = root.transform.FindChild ("power/hp/power2").gameObject;
        mBarNumLabel = root.transform.FindChild ("power/hp/barnum/num").GetComponent<UISprite> ();
        mBossLabel = root.transform.FindChild ("name").GetComponent<UILabel> ();
        mBossIcon = root.transform.FindChild ("hero/rolepic").GetComponent<AsynTexture>();

        SetData();
    }

    public void OnUpdate()
    {
        if (Change)
        {
            CheckSpeed();
            int degree = mHpBar.width;
            degree -= (int)speed;
            // Above the target bar, reaching the empty mark drops one bar and refills the width to
            // 410. At zero bars the under-layer is hidden.
            if (PreBarNum > TarBarNum)
            {
                if (degree <= HpWithDisMin)
                {
                    PreBarNum--;
                    degree = HpWith ;

                    mBarNumLabel.spriteName = "h"+PreBarNum;
                    if (PreBarNum == 0)
                    {
                        mHpBarShader.SetActive (false);
                    }
                }
            }
            else if (PreBarNum == TarBarNum)
            {
                if (degree <= TarHpDegree)
                {
                    degree = TarHpDegree;
                    Change = false;
                }
            }
            else if (degree >= HpWith)
            {
                // This branch is reached when the target bar is above the current one, as after HP
                // rises. The pixel distance and speed are then negative, so the width grows, and
                // at full width the count moves up a bar and restarts from the empty mark.
                PreBarNum++;
                degree = HpWithDisMin;

                mBarNumLabel.spriteName = "h"+PreBarNum;
                mHpBarShader.SetActive (true);
            }

            mHpBar.width = degree;
        }
    }




    public void SetHpData()
    {
        PreHp = HpMax ;
        // HP is split into hpbarnum + 1 equal parts: the bars below plus the one on display. With
        // HpMax 1000 and hpbarnum 4, each bar holds 200.
        BarHpMax = HpMax / (npcdata.hpbarnum + 1) ;
        BarNumMax = npcdata.hpbarnum ;
        TarPreHp = BarHpMax ;
        PreBarNum = npcdata.hpbarnum;
        TarBarNum = npcdata.hpbarnum ;
        Debug.Log ("set hp data : HpMax " + HpMax + " BarHpMax " + BarHpMax + " TarPreHp " + TarPreHp + " PreBarNum" + PreBarNum);

        mBarNumLabel.spriteName = "h" + BarNumMax;
    }

    public void ChangeHp(int currentHp)
    {
        if (currentHp <= 0)
        {
            currentHp = 0;
        }

        PreHp = currentHp;

        // With 200 per bar, HP 650 gives 3 bars below and 50 left in the top bar. The width is 28
        // + 50/200 × 382 = 123 after truncation. Negative HP is clamped to 0 first, which gives
        // width 28.
        TarBarNum = currentHp / BarHpMax;
        TarPreHp = currentHp % BarHpMax;
        TarHpDegree = HpWithDisMin + (int)((float)TarPreHp / BarHpMax * (HpWith - HpWithDisMin));
        passtime = time;
        Change = true;
    }

    void CheckSpeed()
    {
        // Pixels left to travel: the rest of the current bar plus 410 for each further bar.
        // Dividing by the frames left in the one-second countdown spreads this out. For example,
        // 697 pixels with 1 s left and 0.02 s frames gives about 13.9 pixels a frame. Once the
        // countdown reaches 0, a fixed 6.8 is used.
        int length = mHpBar.width - TarHpDegree + (PreBarNum - TarBarNum) * HpWith ;
        float div = passtime / Time.deltaTime;
        passtime -= Time.deltaTime;
        if (passtime <= 0)
        {
            passtime = 0;
        }
        if (div == 0)
        {
            speed = 6.8f;
        }
        else
        {
            speed = length / div;
        }
    }

    public void OnDestroy()
    {
        mHpBar= null ;
        mHpBarShader = null;
        mBarNumLabel = null;
        mBossLabel = null;
        mBossIcon= null;
        npcdata= null;
    }


}
