using UnityEngine;

/// <summary>A popup that shows one thing: its type says what the data is.</summary>
public class DetailController : IController
{
    private int mType;
    private object mData;

    public override bool GetPop()
    {
        return true;
    }

    public void SetType(int type)
    {
        mType = type;
    }

    public new int GetType()
    {
        return mType;
    }

    public void SetData(object data)
    {
        mData = data;
    }

    public object GetData()
    {
        return mData;
    }
}
