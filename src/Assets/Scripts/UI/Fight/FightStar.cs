/*
 * Hides a star in two steps as the fight clock runs down. When the time passed to SetTime reaches
 * the danger time, its tween is enabled. When it reaches the over time, the star is hidden and
 * Alive turns false. FightHeroSelect is a plain record of a hero's fight state.
 */
using UnityEngine;

public class FightHeroSelect
{
	public int id;
	public int heroId;
	public int isFight;
	public int isDie;
	public string icon;
}

public class FightStar
{
    private Transform mRoot;
    private int mOverTime;
    private int mDangerTime;

    private int state = 0 ; //0表示初始状态 没有到危险时间， 1表示危险时间状态， -1表示没有这种状态
    public static FightStar CreatStar(Transform _root , int overtime , int dangertime)
    {
        FightStar star = new FightStar();
        star.mRoot = _root;
        star.mOverTime = overtime;
        star.mDangerTime = dangertime;
        return star;
    }

    public bool Alive()
    {
        return state != -1 ;
    }

    /// <summary>
    /// Each call advances at most one step, so a time already past both limits needs two calls.
    /// </summary>
    public void SetTime(int time)
    {

        if (state == 0)
        {
            if (time <= mDangerTime)
            {
                ShowEffect();
                state = 1;
            }
        }
        else if(state == 1)
        {
            if (time <= mOverTime)
            {
                HideStar();
                state = -1;
            }
        }

    }

    private void HideStar()
    {
        mRoot.gameObject.SetActive (false);
    }

    private void ShowEffect()
    {
        var tweener = mRoot.GetComponent<UITweener>();
        tweener.enabled = true;
    }

}
