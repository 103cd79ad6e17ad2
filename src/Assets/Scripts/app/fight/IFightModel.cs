/*
 * Holds one fighter's stats and hp and applies hits, heals and buffs to its view. CreateModel
 * builds it from the hero or npc config, which supplies its skill and sounds, and hangs an hp bar
 * under the view. Hits and heals change currentHp, rescale the bar and show a floating number.
 * ModelStateInstance calls Update each frame to run the buffs and watches IsDie to report deaths.
 * ReLive restores full hp.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 战斗单位: a fighter (hero, enemy, boss or baby) over its model: stats, hp, hits, buffs.
/// type: 0 hero, 1 enemy, 2 boss, 3 baby; camp: heroes and baby 0, enemies 1.
/// </summary>
public class IFightModel
{
	public int id;
	public int type;
	public int boss;
	public int camp;
	// the fighter's own skill (HeroData/NpcData.skillId), cast by its AI
	public int skillId;
	public int attack;
	public int def;
	public int crit;
	public int hurtmiss;
	public int currentHp;
	public int maxHp;

	public RoleController mController;
	public GameObject mModel;

	// 500: dead and taken off the field (FightManager.RemoveModel)
	private int mState;
	private GameObject mHpBar;
	private List<IBuffBase> mBuffs = new List<IBuffBase>();
	private List<string> mAttackSounds = new List<string>();
	private string mBeAttackSound;

	public static IFightModel CreateModel(int type , int boss , int id , int cfgId , int hp , int attack , int def , int crit , int hurtmiss , GameObject go)
	{
		IFightModel model = new IFightModel();
		model.type = type;
		model.boss = boss;
		// Only types 1 and 2 (enemy, boss) are camp 1; a baby (type 3) is camp 0, like the heroes.
		model.camp = (type == 1 || type == 2) ? 1 : 0;
		model.id = id;
		model.maxHp = hp;
		model.currentHp = hp;
		model.attack = attack;
		model.def = def;
		model.crit = crit;
		model.hurtmiss = hurtmiss;
		model.mModel = go;
		model.mController = go.GetComponent<RoleController>();

		string[] sounds;
		// cfgId must be an id in the hero table for camp 0 and in the npc table otherwise.
		if (model.camp == 0) {
			HeroData hero = ConfigManager.Instance.HeroConfigClass.GetHeroData(cfgId);
			sounds = new string[] { hero.attacksound1 , hero.attacksound2 , hero.attacksound3 };
			model.mBeAttackSound = hero.beattacksound;
			model.skillId = hero.skillId;
		} else {
			NpcData npc = ConfigManager.Instance.NpcConfigClass.GetNpcData(cfgId);
			sounds = new string[] { npc.attacksound1 , npc.attacksound2 , npc.attacksound3 };
			model.mBeAttackSound = npc.beattacksound;
			model.skillId = npc.skillId;
		}
		// Empty sound names are skipped, so PlaySkill picks only from real clips and may find
		// none.
		for (int i = 0; i < sounds.Length; i++) {
			if (sounds[i] != string.Empty) {
				model.mAttackSounds.Add(sounds[i]);
			}
		}

		model.mHpBar = GameObjectTool.Instantiate(IResManager.Instance.GetRes("force/model/hp" , "hp"));
		model.mHpBar.transform.parent = go.transform;
		model.mHpBar.transform.localPosition = Vector3.zero;
		model.mHpBar.name = "hp";

		if (boss == 1) {
			SceneBGSoundManager.Instance.Play(IResManager.Instance.GetRes("force/sound/fightbgboss" , "fightbgboss"));
		}
		return model;
	}

	public GameObject GetModel()
	{
		return mModel;
	}

	public RoleController GetController()
	{
		return mController;
	}

	public Vector3 GetPosition()
	{
		return mModel.transform.position;
	}

	public void SetPosition(Vector3 pos)
	{
		mModel.transform.position = pos;
	}

	public bool IsDie()
	{
		return currentHp <= 0;
	}

	public void HideModel()
	{
		mModel.SetActive(false);
	}

	public void ShowModel()
	{
		mModel.SetActive(true);
	}

	/// <summary>The hero in the fight, at full size.</summary>
	public void ShowBigModel()
	{
		mModel.transform.localScale = Vector3.one;
	}

	/// <summary>A reserve hero: small and off the field until it is switched in.</summary>
	public void ShowLittleModel()
	{
		mModel.transform.localScale = Vector3.one * 0.5f;
		HideModel();
	}

	public void HideHpBar()
	{
		mHpBar.SetActive(false);
	}

	public void SetState(int state)
	{
		mState = state;
	}

	public void ReLive()
	{
		// State 500 means the view was taken off the field, so a relive shows it again before
		// resetting to full hp.
		if (mState == 500) {
			ShowModel();
		}
		mState = 0;
		currentHp = maxHp;
		ShowHp();
	}

	/// <summary>A hit: deltaHp below 0. A normal hit misses with the chance hurtmiss (skills take it off the damage themselves).</summary>
	public void SetDamageAction(Vector3 from , int deltaHp , bool crit , bool normal , AttackFlyData fly)
	{
		// A dead fighter takes no further hits, so Die below runs only once per life.
		if (IsDie()) {
			return;
		}
		// Random.Range(0, 100) gives 0 to 99, so hurtmiss 30 misses on 30 of the 100 values; a
		// skill passes normal false and never misses here.
		if (normal && Random.Range(0 , 100) < hurtmiss) {
			BattleLabelManager.Instance.Show(GetPosition() , "miss" , false);
			return;
		}
		// Hp is clamped at 0: hp 50 hit by -80 becomes 0, while the label below still shows "-80".
		currentHp = Mathf.Max(0 , currentHp + deltaHp);
		ShowHp();
		BattleLabelManager.Instance.Show(GetPosition() , deltaHp.ToString() , crit);
		FightSkillManager.GetInstance().PlayEffect(GetPosition() , FightManager.GetInstance().GetContainer() , "force/effect/beattack");
		if (mBeAttackSound != string.Empty) {
			FightSoundManager.Instance.PlaySound(mBeAttackSound);
		}
		// The push goes straight away from the attacker on the ground; if from equals this
		// position, the normalized vector is zero and nothing moves.
		if (fly.distance > 0) {
			Vector3 back = GetPosition() - from;
			back.y = 0;
			SetPosition(GetPosition() + back.normalized * fly.distance);
		}
		if (IsDie()) {
			Die();
		}
	}

	private void Die()
	{
		mController.SetCommandNone();
		ClearBuffs();
		if (boss == 1) {
			FightSkillManager.GetInstance().PlayEffect(GetPosition() , FightManager.GetInstance().GetContainer() , "force/effect/baozhaboss");
			FightSoundManager.Instance.PlaySound("force/sound/bossdie");
		}
	}

	public void AddHp(int hp)
	{
		if (IsDie()) {
			return;
		}
		// The heal is capped at maxHp, but the label shows the full amount given: hp 110 of 120
		// healed by 30 ends at 120 and shows "+30".
		currentHp = Mathf.Min(maxHp , currentHp + hp);
		ShowHp();
		BattleLabelManager.Instance.Show(GetPosition() , "+" + hp , false);
	}

	private void ShowHp()
	{
		// The bar's x scale is the hp fraction: 30 of 120 gives 0.25.
		mHpBar.transform.FindChild("bar").localScale = new Vector3((float)currentHp / maxHp , 1 , 1);
	}

	/// <summary>Plays the cast: one of the fighter's attack sounds.</summary>
	public void PlaySkill()
	{
		if (mAttackSounds.Count > 0) {
			// The integer Random.Range excludes its upper bound, so any stored sound can be picked
			// and the index stays in range.
			FightSoundManager.Instance.PlaySound(mAttackSounds[Random.Range(0 , mAttackSounds.Count)]);
		}
	}

	public void AddBuff(IBuffBase buff)
	{
		mBuffs.Add(buff);
	}

	/// <summary>Each frame (ModelStateInstance): the buffs run until they end.</summary>
	public void Update()
	{
		// Walking backwards lets ended buffs be destroyed and removed without skipping the next
		// one.
		for (int i = mBuffs.Count - 1; i >= 0; i--) {
			if (!mBuffs[i].Update()) {
				mBuffs[i].Destroy();
				mBuffs.RemoveAt(i);
			}
		}
	}

	private void ClearBuffs()
	{
		for (int i = 0; i < mBuffs.Count; i++) {
			mBuffs[i].Destroy();
		}
		mBuffs.Clear();
	}

	public void Destroy()
	{
		// Setting mModel to null is what ModelStateInstance takes as this fighter being gone from
		// the field.
		ClearBuffs();
		GameObjectTool.Destroy(mModel);
		mModel = null;
	}
}
