/*
 * Builds a message box from state held by the MsgBoxController singleton. OnInit runs InitUI,
 * which finds the child widgets, reads the controller's shop text, show flag, content and
 * IsShowCB, and wires the click handlers. IsShowCB picks one of two layouts: "content/CC" is a
 * plain message with close and continue buttons, and "content/CB" is a three-tab panel with its
 * own close button. Closing or continuing closes the "msgboxui" screen by path and then reports
 * back through ClickClose or ClickOK. Destroy unhooks every handler.
 */
using LotteryData;

public class UIMsgBox : UIBase
{
    UnityEngine.GameObject mClose;                   // 关闭按钮  
    UnityEngine.GameObject mContinue;
    UILabel mText;       //描述
    UILabel mLabel;
    private string mshopData;

    private bool isShow;
    /// <summary>
    /// cb
    /// </summary>
    private UnityEngine.GameObject mbtngengduo;
    private UnityEngine.GameObject mbtnhelp;
    private UnityEngine.GameObject mguanyu;
    private UILabel mText2;
    private UnityEngine.GameObject mClosebtn;

    public UIMsgBox()
        : base()
    {
       
    }



    public override void OnInit() 
    {  
        base.OnInit();
        InitUI();
    }

    /// <summary>
    /// Every FindChild lookup must come before ChangeBtnSprite(2) and RigEventListener, because
    /// both read the button and label fields. A child path missing from the prefab makes its lookup
    /// throw NullReferenceException, and the rest of the setup does not run.
    /// </summary>
    void InitUI() 
    {
        mLabel = transform.FindChild("content/CC/txt/Label").GetComponent<UILabel>();
        mClose = transform.FindChild("content/CC/btnclose").gameObject;
        mContinue = transform.FindChild("content/CC/btncontinue").gameObject;
        mText = transform.FindChild("content/CC/txt").GetComponent<UILabel>();
        mbtngengduo = transform.FindChild("content/CB/btns/btn1").gameObject;
        mbtnhelp = transform.FindChild("content/CB/btns/btn2").gameObject;
        mguanyu = transform.FindChild("content/CB/btns/btn3").gameObject;
        mText2 = transform.FindChild("content/CB/txt 1").GetComponent<UILabel>();
        mClosebtn = transform.FindChild("content/CB/btnclose 1").gameObject;




        // The extra label starts hidden, and only the show flag from the controller makes it
        // visible with the shop text.
        mLabel.gameObject.SetActive(false);
        
        mshopData = MsgBoxController.getInstance().GetShopsData();
        isShow = MsgBoxController.getInstance().GetIsshow();

        if (isShow)
        {
            mLabel.gameObject.SetActive(true);
            mLabel.text = mshopData;
        }
        else
	    {
            mLabel.gameObject.SetActive(false);
	    }

        // Exactly one of the two panels ends up active. CC is the layout used whenever IsShowCB is
        // false.
        if (MsgBoxController.getInstance().IsShowCB)
        {
            transform.FindChild("content/CC").gameObject.SetActive(false);
            transform.FindChild("content/CB").gameObject.SetActive(true);
        }
        else
        {
            transform.FindChild("content/CC").gameObject.SetActive(true);
            transform.FindChild("content/CB").gameObject.SetActive(false);
        }

        // The tab panel opens on the help tab. ChangeBtnSprite(2) highlights btn2 and loads the
        // "help" text into mText2.
        mText2.text = string.Empty;
        ChangeBtnSprite(2);


        RigEventListener();
        // The content is written last, to the "txt" label that is the parent of mLabel.
        mText.text = MsgBoxController.getInstance().GetContent();
    }

    /// <summary>
    /// Gives "lightbtn" to the button for tab p and "commonbtn" to the other two. Tabs 2 and 3 load
    /// their text by key. Tab 1 leaves the text to its caller, which clears it. Any other value of
    /// p changes nothing.
    /// </summary>
    private void ChangeBtnSprite(int p)
    {
        if (p == 1)
        {
            mbtngengduo.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "lightbtn";
            mbtnhelp.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "commonbtn";
            mguanyu.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "commonbtn";

        }
        else if (p == 2)
        {
            mbtngengduo.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "commonbtn";
            mbtnhelp.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "lightbtn";
            mguanyu.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "commonbtn";
            mText2.text = string.Empty;
            mText2.text = TextItemManager.getInstance().GetText("help");
            
            
        }
        else if (p == 3)
        {
            mbtngengduo.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "commonbtn";
            mbtnhelp.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "commonbtn";
            mguanyu.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "lightbtn";

            mText2.text = string.Empty;
            
            mText2.text = TextItemManager.getInstance().GetText("guanyu");


        }
      
       
    }


    void RigEventListener()
    {
        // Both close buttons share OnClickClose, so closing from either layout also resets
        // IsShowCB.
        UIEventListener.Get(mClose).onClick = OnClickClose;
        UIEventListener.Get(mContinue).onClick = OnClickContinue;

        UIEventListener.Get(mbtngengduo).onClick = OnClickGengduo;
        UIEventListener.Get(mbtnhelp).onClick = OnClickHelp;
        UIEventListener.Get(mguanyu).onClick = OnClickGuanyu;
        UIEventListener.Get(mClosebtn).onClick = OnClickClose;
    }

    private void OnClickGuanyu(UnityEngine.GameObject go)
    {
        ChangeBtnSprite(3);
    }

    private void OnClickHelp(UnityEngine.GameObject go)
    {
        ChangeBtnSprite(2);
    }

    /// <summary>
    /// Highlights tab 1 and empties the panel text, then hands off to DXIGame.Gengduoyouxi.
    /// </summary>
    private void OnClickGengduo(UnityEngine.GameObject go)
    {
        ChangeBtnSprite(1);
        mText2.text = string.Empty;
     
        DXIGame.Gengduoyouxi();
        UnityEngine.Debug.Log("更多游戏1，，，，，，，，，，，，，，，，，，，，，，，，，，，，，，，，，，");
    }


    void RemoveEventListener()
    {
        UIEventListener.Get(mClose).onClick = null;
        UIEventListener.Get(mContinue).onClick = null;
        UIEventListener.Get(mbtngengduo).onClick = null;
        UIEventListener.Get(mbtnhelp).onClick = null;
        UIEventListener.Get(mguanyu).onClick = null;
        UIEventListener.Get(mClosebtn).onClick = null;
    }



    /// <summary>
    /// IsShowCB is reset before the screen closes, so the next box opens in the CC layout unless a
    /// caller sets the flag again. ClickClose runs only after CloseUI.
    /// </summary>
    void OnClickClose(UnityEngine.GameObject go)
    {
        MsgBoxController.getInstance().IsShowCB = false;
        UIManager.CloseUI("force/ui/msgboxui/msgboxui");
        MsgBoxController.getInstance().ClickClose();
    }

    /// <summary>
    /// Unlike close, this leaves IsShowCB as it is and reports ClickOK after the screen is closed.
    /// </summary>
    void OnClickContinue(UnityEngine.GameObject go)
    {
        UIManager.CloseUI("force/ui/msgboxui/msgboxui");
        MsgBoxController.getInstance().ClickOK();
    }

    /// <summary>
    /// RemoveEventListener reads the cached button fields, so it must run before any of them is set
    /// to null.
    /// </summary>
    public override void Destroy()
    {
        base.Destroy();
        RemoveEventListener();
        mClose = null;
        mContinue = null;
        mText = null;
        mLabel = null;
    }

}
