/// <summary>
/// Each Update call runs every callback added through SetDelegate, in the order added, then the
/// base Update. DelDelegate removes a callback that was added before.
/// </summary>
public class LotteryGetCardMono : IMonoBase {

    public VoidDelegate mUpdateDelegate;

    public LotteryGetCardMono()
       : base() {

    }
    public void SetDelegate(VoidDelegate callback) {

        mUpdateDelegate += callback;
    }

    public void DelDelegate(VoidDelegate callback) {
        mUpdateDelegate -= callback;
    }
    public override void Update() {
        if (mUpdateDelegate != null) {
            mUpdateDelegate();
        }
        base.Update();
    }
}
