using System.Collections.Generic;

/// <summary>Holds the player's role and hands out the unused unique ids of new hero and item rows.</summary>
public class SceneService
{
    private RoleObject mMainRole = null;
    private HashSet<int> mNpcIds = new HashSet<int>();
    private HashSet<int> mItemIds = new HashSet<int>();

    public void Start()
    {
        mMainRole = new RoleObject();
    }

    public RoleObject GetMainRole()
    {
        return mMainRole;
    }

    public int GetRandomNpcId()
    {
        return GetRandomId(mNpcIds);
    }

    public int GetRandomItemId()
    {
        return GetRandomId(mItemIds);
    }

    /// <summary>An id already used by a saved row.</summary>
    public void AddRandomNpcId(int id)
    {
        mNpcIds.Add(id);
    }

    public void AddRandomItemId(int id)
    {
        mItemIds.Add(id);
    }

    private static int GetRandomId(HashSet<int> used)
    {
        int id = UnityEngine.Random.Range(1, int.MaxValue);
        while (!used.Add(id))
        {
            id = UnityEngine.Random.Range(1, int.MaxValue);
        }
        return id;
    }
}
