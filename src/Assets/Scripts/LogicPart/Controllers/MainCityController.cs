using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The main city (UIMainCity) and its heroes: the formation's heroes (at most three) stand on the carousel
/// Scene/center/center, one at each of three places 120° apart, place 0 in front; an empty place holds a placeholder
/// named "left", where the main city shows its hint. The window turns the carousel and tells the front place (SetIndex).
/// </summary>
public class MainCityController : IController
{
    // true until the main city has been entered once after the game started
    public static bool isfirstToMain = true;

    // the places stand this far from the carousel's center, place 0 towards the camera
    private const float Radius = 2f;

    private UIMainCity mMainCity;
    private Dictionary<int, GameObject> mHeros = new Dictionary<int, GameObject>();
    private int mIndex;
    static MainCityController _self = null;

    public static MainCityController getInstance()
    {
        if (_self == null)
        {
            _self = new MainCityController();
        }
        return _self;
    }

    public override string GetUIPath()
    {
        return "force/ui/maincity/uimaincity";
    }

    public void InitUI()
    {
        if (GetUIInited)
        {
            return;
        }
        mMainCity = new UIMainCity();
        base.InitUI(mMainCity);
        LoadHeros();
    }

    private void LoadHeros()
    {
        Transform center = GameObjectTool.Find("Scene/center/center").transform;
        List<NpcObject> npcs = ServiceManager.ServiceScene.GetMainRole().GetFormationNpc();
        List<Transform> heros = new List<Transform>();
        mHeros.Clear();
        mIndex = 0;
        for (int i = 0; i < 3; i++)
        {
            GameObject go;
            if (i < npcs.Count)
            {
                HeroData heroData = ConfigManager.Instance.HeroConfigClass.GetHeroData(npcs[i].npcId);
                UnityEngine.Object obj = IResManager.Instance.GetRes(heroData.model, ComTool.GetABNameByPath(heroData.model));
                go = GameObjectTool.Instantiate(obj);
                go.name = "role_" + npcs[i].id;
                go.AddComponent<TeamRolePose>();
                heros.Add(go.transform);
            }
            else
            {
                go = new GameObject("left" + i);
            }
            Quaternion place = Quaternion.Euler(0, -120 * i, 0);
            go.transform.SetParent(center, false);
            go.transform.localPosition = place * new Vector3(0, 0, -Radius);
            go.transform.localRotation = place * Quaternion.Euler(0, 180, 0);
            mHeros.Add(i, go);
        }
        IClientEventManager.ClientDispatcher.DispatchEvent("Event_MainCityRoleLoadOver", null);
        mMainCity.ShowLevel(heros);
    }

    /// <summary>The carousel's places 0..2: a hero, or the placeholder of an empty place.</summary>
    public Dictionary<int, GameObject> GetHeros()
    {
        return mHeros;
    }

    /// <summary>The place now in front.</summary>
    public void SetIndex(int index)
    {
        mIndex = index;
    }

    /// <summary>Leaving the main scene: the window closes and the heroes go.</summary>
    public void UnLoad()
    {
        DestroyUI();
        foreach (GameObject go in mHeros.Values)
        {
            GameObjectTool.Destroy(go);
        }
        mHeros.Clear();
    }
}
