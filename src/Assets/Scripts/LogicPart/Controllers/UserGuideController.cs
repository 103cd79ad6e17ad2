using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The new player's guide: the steps of userguide_conf, guide after guide, each passed or not in the role's guide
/// records ("index,state|", state 1 when passed), saved as they change. The first two steps are the guide's two
/// fights (the fight scene plays the first at step 0, the second at step 1, and the guide brings their first wave);
/// the other steps are the guide's own screens, which are not in this assembly, so the guide's next check after the
/// fights passes them.
/// </summary>
public class UserGuideController
{
    private const int FightSteps = 2;
    static UserGuideController _self = null;

    public static UserGuideController getInstance()
    {
        if (_self == null)
        {
            _self = new UserGuideController();
        }
        return _self;
    }

    private static List<UserGuidesInfo> GetGuides()
    {
        return ServiceManager.ServiceScene.GetMainRole().GetUserAllGuideSteps();
    }

    private static string[] GetSteps(UserGuidesInfo guide)
    {
        return guide.stepstate.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
    }

    /// <summary>The place of the first step not passed, counting the steps of all guides in turn; all of them when the guide is over.</summary>
    public int GetStep()
    {
        int step = 0;
        foreach (UserGuidesInfo guide in GetGuides())
        {
            foreach (string s in GetSteps(guide))
            {
                if (s.Split(',')[1] != "1")
                {
                    return step;
                }
                step++;
            }
        }
        return step;
    }

    public bool CheckOver()
    {
        return GetGuides().TrueForAll(guide => guide.ispass == 1);
    }

    /// <summary>The next fight is one of the guide's fights.</summary>
    public bool StartCheckFirstFight()
    {
        return GetStep() < FightSteps;
    }

    /// <summary>A new player: the guide starts from its first step.</summary>
    public void SetFirst()
    {
        SetSteps(0, int.MaxValue, 0);
    }

    /// <summary>
    /// The guide looks where it stands: once its fights are played, its screens' steps are passed; at the end of its
    /// first fight its screens (not in this assembly) lead back to the main city.
    /// </summary>
    public void StartCheck()
    {
        if (GetStep() >= FightSteps)
        {
            SetSteps(FightSteps, int.MaxValue, 1);
        }
        else if (Application.loadedLevelName.Contains("Fight"))
        {
            SwitchLevel.LoadLevel("Main");
        }
    }

    /// <summary>The guide's first fight starts: its step is passed and its first wave comes.</summary>
    public void FirstFightStart()
    {
        SetSteps(0, 1, 1);
        FightManager.GetInstance().TakeNextWave();
    }

    public void SecondFightStart()
    {
        SetSteps(1, 2, 1);
        FightManager.GetInstance().TakeNextWave();
    }

    /// <summary>Sets the state of the steps at places from..to-1 and saves each guide that changes.</summary>
    private void SetSteps(int from, int to, int state)
    {
        int place = 0;
        foreach (UserGuidesInfo guide in GetGuides())
        {
            string stepstate = string.Empty;
            int ispass = 1;
            foreach (string s in GetSteps(guide))
            {
                string[] step = s.Split(',');
                string value = place >= from && place < to ? state.ToString() : step[1];
                stepstate += step[0] + "," + value + "|";
                if (value != "1")
                {
                    ispass = 0;
                }
                place++;
            }
            if (stepstate != guide.stepstate || ispass != guide.ispass)
            {
                guide.stepstate = stepstate;
                guide.ispass = ispass;
                ServiceManager.UpdateGuideStepInfo(guide.id, ispass, stepstate);
            }
        }
    }
}
