/*
 * Watches a circle around a skill effect on the ground plane. Each frame it collects the ids of
 * the fighters in range, calls enter for ids new to the circle and exit for those that have left,
 * and keeps the current set in mInsideIds between frames.
 */
using UnityEngine;
using System.Collections.Generic;

public delegate void SkillTriggerDelegate(int id);

/// <summary>
/// 技能特效上的触发器: 每帧找出 radius 以内(地面上的距离)的战斗角色, 即战斗容器里带 RoleController 的对象,
/// 角色进入时回调 enter, 离开时回调 exit, 参数是角色的 id
/// </summary>
public class SkillMessageReceiver : MonoBehaviour
{
    public float radius = 1.5f;

    SkillTriggerDelegate mEnterCallBack;
    SkillTriggerDelegate mExitCallBack;

    //在触发器里的角色
    List<int> mInsideIds;

    void Awake()
    {
        mInsideIds = new List<int>();
    }

    public void SetCallBack(SkillTriggerDelegate enter, SkillTriggerDelegate exit)
    {
        mEnterCallBack = enter;
        mExitCallBack = exit;
    }

    void Update()
    {
        List<int> inside = new List<int>();
        // Passing false skips inactive views, so a hidden fighter counts as outside and gets an
        // exit call.
        RoleController[] roles = FightManager.GetInstance().GetContainer().GetComponentsInChildren<RoleController>(false);
        for (int i = 0; i < roles.Length; i++)
        {
            Vector3 _dis = roles[i].transform.position - transform.position;
            _dis.y = 0f;
            if (_dis.magnitude <= radius)
                inside.Add(roles[i].GetId());
        }

        for (int i = 0; i < inside.Count; i++)
        {
            // Enter fires only on a fighter's first frame inside, and its id is stored before the
            // callback.
            if (!mInsideIds.Contains(inside[i]))
            {
                mInsideIds.Add(inside[i]);
                if (mEnterCallBack != null)
                    mEnterCallBack(inside[i]);
            }
        }

        // Iterating over a copy lets ids be removed during the loop: an id 7 inside last frame but
        // missing now is removed, then exit(7) is called.
        foreach (int id in mInsideIds.ToArray())
        {
            if (!inside.Contains(id))
            {
                mInsideIds.Remove(id);
                if (mExitCallBack != null)
                    mExitCallBack(id);
            }
        }
    }
}
