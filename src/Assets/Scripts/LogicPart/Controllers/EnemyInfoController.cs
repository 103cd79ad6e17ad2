using UnityEngine;

/// <summary>
/// The enemy's introduction (UIEnemyInfo), shown before the wave it comes with: its name, text and model; the fight
/// stands still until continue.
/// </summary>
public class EnemyInfoController : IController
{
    private int mNpcId;
    static EnemyInfoController _self = null;

    public static EnemyInfoController getInstance()
    {
        if (_self == null)
        {
            _self = new EnemyInfoController();
        }
        return _self;
    }

    public override bool GetPop()
    {
        return true;
    }

    public override string GetUIPath()
    {
        return "force/ui/newenemyinfo/enemyinfo";
    }

    public void SetNpcId(int npcId)
    {
        mNpcId = npcId;
    }

    public int GetNpcId()
    {
        return mNpcId;
    }

    /// <summary>The enemy's model (loaded with the fight) shown on the picture, standing still; it goes with the window.</summary>
    public void InitModel(GameObject pic)
    {
        string model = ConfigManager.Instance.NpcConfigClass.GetNpcData(mNpcId).model;
        // The asset bundle name is derived from the model's path.
        GameObject go = GameObjectTool.Instantiate(IResManager.Instance.GetRes(model, ComTool.GetABNameByPath(model)));
        // The model needs both components or this throws. They are disabled so it neither acts nor
        // is moved by navigation.
        go.GetComponent<RoleController>().enabled = false;
        go.GetComponent<NavMeshAgent>().enabled = false;
        // False keeps the prefab's local place and scale under the picture.
        go.transform.SetParent(pic.transform, false);
    }

    public void InitUI()
    {
        if (GetUIInited)
        {
            return;
        }
        base.InitUI(new UIEnemyInfo());
    }
}

public partial class MEnemyInfoData
{
    /// <summary>Opens the introduction of this round's enemy.</summary>
    public void ShowEnemyInfo()
    {
        // Set before InitUI so the window reads it on init. If the window is already open, InitUI
        // returns and only the id is stored.
        EnemyInfoController.getInstance().SetNpcId(npcid);
        EnemyInfoController.getInstance().InitUI();
    }
}
