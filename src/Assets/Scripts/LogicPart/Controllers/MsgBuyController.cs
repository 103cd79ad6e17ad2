/*
 * Holds one lazily created controller that keeps the good's id, a starting count and two
 * delegates. The caller sets them with SetContent before InitUI, because UIMsgBuy reads the
 * starting count while it builds. The window then keeps its own count, and its buttons hand that
 * count to ClickOK or call ClickClose; either one closes the dialog.
 */
using UnityEngine;

/// <summary>
/// The buy-quantity dialog: a count with plus and minus; confirm hands the good's id and the count to the caller's
/// delegate, cancel calls its cancel delegate, and either closes the dialog.
/// </summary>
public class MsgBuyController : IController
{
    static MsgBuyController _self = null;
    private int mId;
    private int mNum;
    private IntIntDelegate mConfirm;
    private VoidDelegate mCancel;

    public static MsgBuyController getInstance()
    {
        if (_self == null)
        {
            _self = new MsgBuyController();
        }
        return _self;
    }

    public override bool GetPop()
    {
        return true;
    }

    public override string GetUIPath()
    {
        return "force/ui/msgboxui/buyui";
    }

    /// <summary>The good, the count to start from (at least one), and what confirm and cancel call.</summary>
    public void SetContent(int id, int num, IntIntDelegate confirm, VoidDelegate cancel)
    {
        mId = id;
        // Stored as given; GetNum lifts it, so a 0 or -2 starts the counter at 1.
        mNum = num;
        mConfirm = confirm;
        mCancel = cancel;
    }

    public int GetNum()
    {
        return Mathf.Max(1, mNum);
    }

    public void ClickOK(int num)
    {
        if (mConfirm != null)
        {
            // The count comes from the window, not from mNum, and the dialog still closes when
            // confirm is null.
            mConfirm(mId, num);
        }
        DestroyUI();
    }

    public void ClickClose()
    {
        if (mCancel != null)
        {
            mCancel();
        }
        DestroyUI();
    }

    public void InitUI()
    {
        if (GetUIInited)
        {
            return;
        }
        base.InitUI(new UIMsgBuy());
    }
}

public class UIMsgBuy : UIBase
{
    private UILabel mNum;
    /// <summary>
    /// The count the buttons change; the label only displays it.
    /// </summary>
    private int mCount;

    public override void OnInit()
    {
        base.OnInit();
        mNum = transform.FindChild("content/CC/num").GetComponent<UILabel>();
        UIEventListener.Get(transform.FindChild("content/CC/add").gameObject).onClick = OnClickAdd;
        UIEventListener.Get(transform.FindChild("content/CC/reduce").gameObject).onClick = OnClickReduce;
        UIEventListener.Get(transform.FindChild("content/CC/btncontinue").gameObject).onClick = OnClickContinue;
        UIEventListener.Get(transform.FindChild("content/CC/btnclose").gameObject).onClick = OnClickClose;
        ShowCount(MsgBuyController.getInstance().GetNum());
    }

    void ShowCount(int count)
    {
        mCount = count;
        mNum.text = count.ToString();
    }

    void OnClickAdd(GameObject go)
    {
        // There is no upper bound: each tap adds one.
        ShowCount(mCount + 1);
    }

    void OnClickReduce(GameObject go)
    {
        // The floor is 1, so a tap at 1 leaves 1, since Max(1, 0) is 1.
        ShowCount(Mathf.Max(1, mCount - 1));
    }

    void OnClickContinue(GameObject go)
    {
        MsgBuyController.getInstance().ClickOK(mCount);
    }

    void OnClickClose(GameObject go)
    {
        MsgBuyController.getInstance().ClickClose();
    }
}
