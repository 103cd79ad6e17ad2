using UnityEngine;

/// <summary>
/// The paid relive (UIRelive2), opened when every hero is dead and no relive ticket is left: taps fill the heart and
/// the tenth starts the purchase. Until then a countdown (Time seconds) runs on the bar; when it runs out the dialog
/// closes and the fight is lost. A pending purchase stops it, the payment's answer decides.
/// </summary>
public class FightReliveController : IController
{
    private const int ReliveTime = 10;
    // taps left before the purchase starts
    public int ClickNum;
    // the purchase was started: the countdown waits for its answer
    public bool IsShowPay;
    // the dialog is gone: nothing counts down
    public bool IsNoUi;
    private FightReliveMono mMono;
    static FightReliveController _self = null;

    public static FightReliveController getInstance()
    {
        if (_self == null)
        {
            _self = new FightReliveController();
        }
        return _self;
    }

    public override bool GetPop()
    {
        return true;
    }

    public override string GetUIPath()
    {
        return "force/ui/fightherosui/reliveui2";
    }

    /// <summary>The countdown's seconds.</summary>
    public int Time
    {
        get { return ReliveTime; }
    }

    public void InitUI()
    {
        if (GetUIInited)
        {
            return;
        }
        base.InitUI(new UIRelive2());
    }

    /// <summary>Starts the countdown on the dialog's bar and label.</summary>
    public void InitMono(UISlider bar, UILabel label)
    {
        mMono = new FightReliveMono(bar, label, Time);
        mMono.ClassName = "FightReliveMono";
        SceneScriptManager.Reg(mMono);
    }

    public void CloseUi()
    {
        IsNoUi = true;
        DestroyUI();
    }

    public override void DestroyUI()
    {
        SceneScriptManager.UnReg(mMono);
        mMono = null;
        base.DestroyUI();
    }
}

public class FightReliveMono : IMonoBase
{
    private UISlider mBar;
    private UILabel mLabel;
    private float mTime;
    private float mLeftTime;

    public FightReliveMono(UISlider bar, UILabel label, int time)
    {
        mBar = bar;
        mLabel = label;
        mTime = time;
        mLeftTime = time;
        Show();
    }

    void Show()
    {
        mBar.value = mLeftTime / mTime;
        mLabel.text = ((int)mLeftTime).ToString();
    }

    public override void Update()
    {
        base.Update();
        FightReliveController ctrl = FightReliveController.getInstance();
        if (ctrl.IsShowPay || ctrl.IsNoUi)
        {
            return;
        }
        mLeftTime -= Time.deltaTime;
        if (mLeftTime <= 0)
        {
            ctrl.CloseUi();
            FightManager.GetInstance().FightLose();
            return;
        }
        Show();
    }

    public override void OnDestroy()
    {
        mBar = null;
        mLabel = null;
    }
}
