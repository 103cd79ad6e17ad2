/*
 * Turns a level's enemy list into waves and releases them one at a time. Each wave holds a door
 * position and two parallel lists, npc ids and spawn points, filled either from the enemy string
 * or from the label rounds. NextWave replaces the door, asks FightManager to create each enemy,
 * and calls FightWin once no wave is left. Unload, also run at the start of both Init overloads,
 * destroys the door and resets the wave counter.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 敌人的波次: 关卡的 enemy 串 "门;npcId_出怪点_数量,npcId_出怪点_数量|门;..." 或标签模式的各轮敌人;
/// NextWave 打开这一波的门并放出敌人, 没有下一波时战斗胜利
/// </summary>
public class EnemyWaveManager
{
	private static EnemyWaveManager _self = null;

	public static EnemyWaveManager GetInstance()
	{
		if (_self != null) return _self;
		_self = new EnemyWaveManager();
		return _self;
	}

	private class EnemyWave
	{
		public EnemyDoor door;
		/// <summary>
		/// npcIds and creators are parallel: entry i is spawned at point creators[i].
		/// </summary>
		public List<int> npcIds = new List<int>();
		public List<int> creators = new List<int>();
	}

	//标签模式的出怪点 EnemyCreater_1..5
	private int mCreaterNum = 5;

	private List<EnemyWave> mWaves = new List<EnemyWave>();
	private int mCurrentWave;
	private GameObject mDoor;

	public void Init(string enemy)
	{
		Unload();
		string[] waves = enemy.Split('|');
		for (int j = 0; j < waves.Length; j++)
		{
			if (waves[j] == string.Empty)
				continue;

			string[] wavesplits = waves[j].Split(';');
			EnemyWave wave = new EnemyWave();
			wave.door = new EnemyDoor();
			// For example, '2;1001_3_2,1002_1_1' gives door 2, npcIds 1001,1001,1002 and creators
			// 3,3,1. Empty segments, such as the one after a trailing '|', are skipped.
			wave.door.pos = int.Parse(wavesplits[0]);

			string[] enemyDatas = wavesplits[1].Split(',');
			for (int i = 0; i < enemyDatas.Length; i++)
			{
				string[] enemyData = enemyDatas[i].Split('_');
				int num = int.Parse(enemyData[2]);
				for (int k = 0; k < num; k++)
				{
					wave.npcIds.Add(int.Parse(enemyData[0]));
					wave.creators.Add(int.Parse(enemyData[1]));
				}
			}
			mWaves.Add(wave);
		}
	}

	public void Init(Dictionary<int, LabelRoundData> rounds)
	{
		Unload();
		// Rounds are looked up by keys 1 to Count, so the keys must run without gaps. Spawn points
		// cycle 1 to 5: seven enemies get 1,2,3,4,5,1,2.
		for (int j = 1; j <= rounds.Count; j++)
		{
			EnemyWave wave = new EnemyWave();
			wave.door = new EnemyDoor();
			wave.door.pos = 1;

			List<LabelEnemyData> enemys = rounds[j].enemys;
			for (int i = 0; i < enemys.Count; i++)
			{
				wave.npcIds.Add(enemys[i].id);
				wave.creators.Add(i % mCreaterNum + 1);
			}
			mWaves.Add(wave);
		}
	}

	public void NextWave()
	{
		// Asked after the last wave, the fight is won instead.
		if (mCurrentWave >= mWaves.Count)
		{
			FightManager.GetInstance().FightWin();
			return;
		}

		EnemyWave wave = mWaves[mCurrentWave];
		mCurrentWave++;

		GameObjectTool.Destroy(mDoor);
		mDoor = FightManager.GetInstance().CreatDoor(wave.door);

		for (int i = 0; i < wave.npcIds.Count; i++)
		{
			FightManager.GetInstance().CreateEnemy(wave.npcIds[i], wave.creators[i]);
		}
	}

	//已经开始的波数
	public int GetCurrentWave()
	{
		return mCurrentWave;
	}

	public void CreateEnemyEffect(int creator, int isBoss)
	{
		FightManager.GetInstance().PlayCreateEnemyEffect(creator, isBoss);
	}

	public void Unload()
	{
		GameObjectTool.Destroy(mDoor);
		mDoor = null;
		mWaves.Clear();
		mCurrentWave = 0;
	}
}

/// <summary>
/// 一波敌人的门, 开在出怪点 EnemyCreater_pos
/// </summary>
public class EnemyDoor
{
	public int pos;
}
