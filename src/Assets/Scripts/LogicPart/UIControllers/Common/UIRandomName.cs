/// <summary>
/// Name-entry dialog: on init it finds the name label and two buttons, shows the localized
/// "inputname" placeholder and wires the clicks. The random button replaces the label text with a
/// name from RandomNameManager. Confirm does nothing while the label is empty or still shows the
/// placeholder, so the dialog stays open. Otherwise it sets the main role's name, dispatches
/// "Event_ChangeName" on the client dispatcher, closes the "randomnameui" screen and sends
/// "event_005" through CSharpRoot, in that order. Destroy unhooks both handlers before clearing the
/// fields, because the removal reads them.
/// </summary>
public class UIRandomName : UIBase
{
    UILabel mLabel; // 输入名字
    UnityEngine.GameObject mRandomNameBtn; // 随机姓名
    UnityEngine.GameObject mConfirmBtn; // 确认按钮

    public UIRandomName()
        : base()
    {
      
    }

    public override void OnInit() 
    {
        base.OnInit();
        InitUI();
    }

    private void InitUI() 
    {
        mLabel = transform.FindChild("content/CC/content/Name").GetComponent<UILabel>();
        mRandomNameBtn = transform.FindChild("content/CC/content/randombtn/bg").gameObject;
        mConfirmBtn = transform.FindChild("content/CC/content/btn").gameObject;
        mLabel.text = TextItemManager.getInstance().GetText("inputname");

        RisEventListener();
    }

    void RisEventListener()
    {
        UIEventListener.Get(mRandomNameBtn).onClick = RandomOnClick;
        UIEventListener.Get(mConfirmBtn).onClick = ConfirmOnClick;
    }

    void RemoveListener()
    {
        UIEventListener.Get(mRandomNameBtn).onClick = null;
        UIEventListener.Get(mConfirmBtn).onClick = null;
    }

    void RandomOnClick(UnityEngine.GameObject go) 
    {
        mLabel.text = RandomNameManager.getInstance().GetName();
    }

    void ConfirmOnClick(UnityEngine.GameObject go)
    {
        if (mLabel.text != string.Empty && mLabel.text != TextItemManager.getInstance().GetText("inputname"))
        {
            ServiceManager.ServiceScene.GetMainRole().SetName(mLabel.text);
            IClientEventManager.ClientDispatcher.DispatchEvent("Event_ChangeName", null);
            CloseOnClick(null);
            CSharpRoot.Instance.SendEvent("event_005");
        }
    }

    void CloseOnClick(UnityEngine.GameObject go)
    {
        UIManager.CloseUI("force/ui/randomnameui/randomnameui");
    }

    public override void Destroy()
    {
        base.Destroy();
        RemoveListener();
        mLabel = null;
        mConfirmBtn = null;
        mRandomNameBtn = null;
    }
}
