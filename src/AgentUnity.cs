/*
 * Presents one logic-side Agent in the scene. Set picks an asset bundle from the agent's type or
 * card, takes an animation group whose name appears in that bundle name, loads sounds and records
 * the skill VFX. SetModel then parents the loaded model, tunes its clips and attaches animation
 * helpers. The hp shown here is a local copy: UpdateInfo refreshes it from the Agent, and
 * HealthChange moves it and drives the health bar. Coroutines for birth, damage, attack, rush,
 * return and death play clips on the model and repeat them on the accessory animations, and
 * UpdateVFX keeps effect objects in step with the agent's buffs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LogicModule;
using static LogicModule.GameBuff;

public class AgentUnity : MonoBehaviour {
	public Agent Agent { get; private set; }
	public AnimationGroup AnimGroup { get; private set; }

	[SerializeField]
	public Transform m_ModelHolder;

	/// <summary>
	/// Overwritten in SetModel with whatever FindTransformByName returns for the model's child
	/// named Point_Weapon.
	/// </summary>
	public Transform weaponPoint; // dragon need

	public AgentAnimation agentAnimation;
	public SoundSet VOSound;
	public AudioSource SkillSound;

	/// <summary>
	/// Filled in SetModel with one wrapper per child Animation, leaving out the root model and FX_
	/// objects; each clip change on the model is repeated on them.
	/// </summary>
	public List<AccessoryAnimation> AccessoryAnims = new List<AccessoryAnimation>();

	private IngameHealthBar m_HealthBar;
	public IngameHealthBar HealthBar {
		get {
			return this.m_HealthBar;
		}
	}
	/// <summary>
	/// Set by SetModel to the top of the skinned mesh bounds measured from this object's y;
	/// ModelCenter is halfway up that height.
	/// </summary>
	public float ModelHeight { get; set; }
	public Vector3 ModelCenter {
		get {
			return transform.position + Vector3.up * this.ModelHeight / 2;
		}
	}
	
	private string m_GroupName = string.Empty;
	private Transform m_Model;
	private Animation m_Anim;
	/// <summary>
	/// Displayed hp, kept apart from Agent.health so the bar moves by deltas; UpdateInfo is what
	/// resyncs it with the Agent.
	/// </summary>
	private long m_Hp = 0;
	private long m_HpMax = 0;
	/// <summary>
	/// Guards OnDeath so buff effects are cleared and the death coroutine starts only once.
	/// </summary>
	private bool m_Dead = false;
	/// <summary>
	/// Keyed by the full skill id added in Set; GetSkillVFX throws KeyNotFoundException for any id
	/// that was not added.
	/// </summary>
	private Dictionary<int, VFXManager.SkillVFX> m_SkillVFXPrefab = new Dictionary<int, VFXManager.SkillVFX>();
	/// <summary>
	/// Holds at most one live effect object per buff type and is rebuilt by UpdateVFX.
	/// </summary>
	private Dictionary<GameBuff.BF_TYPE, GameObject> m_BuffVFX = new Dictionary<GameBuff.BF_TYPE, GameObject>();

	public long ShowHp {
		get { return m_Hp; }
	}

	public bool IsBoss
	{
		get
		{
            return Agent.type == LogicModule.AgentType.Boss;
		}
	}

    /// <summary>
    /// Boss weakness agents use a crystal model and skip the damage, attack, rush and return
    /// animations.
    /// </summary>
    public bool IsFake
    {
        get
        {
            return Agent.type == LogicModule.AgentType.BossWeakness;
        }
    }


	void Start () {
	}

	void OnDestroy() {
		this.Agent = null;
	}

	public void UpdateInfo() {
		this.m_Hp = this.Agent.health;
		this.m_HpMax = this.Agent.maxHealth;
	}

	/// <summary>
	/// Must run before SetModel, which reads Agent.size.
	/// </summary>
	public void Set(Agent _ag) {
		this.Agent = _ag;

		string bundle = string.Empty;
        if (_ag.type == LogicModule.AgentType.BossWeakness)
        {
            // Weakness crystals pick their bundle by element number, e.g. element 3 gives
            // CH_BossCrystal_3.
            bundle = "CH_BossCrystal_" + (int)_ag.element;
        }
        else {
            bundle = DataManager.Instance.CardData[_ag.cardId].BundleName;
        }

		ResourceManager.LoadModel(bundle, this);
		// The first group whose lowercased name, prefixed with an underscore, occurs in the
		// lowercased bundle name wins; if none matches, the group name stays empty.
		for (int i = 0; i < GamePrefab.instance.AnimGroups.Length; ++i) {
			if (bundle.ToLower().Contains("_" + GamePrefab.instance.AnimGroups[i].GroupName.ToLower())) {
				this.m_GroupName = GamePrefab.instance.AnimGroups[i].GroupName;
				break;
			}
		}

		ResourceManager.LoadSFX(this, ResourceManager.ResType.eSFX);

		// VFX entries are matched on skillId / 1000 but stored under the full id, so skill 12005
		// matches entry 12. A match returns from Set at once, so the default below is added only
		// when no entry matches.
		if (_ag.skill != null) {
			ResourceManager.LoadSFXSkill(_ag.skill.skillId / 1000, this);
			foreach (VFXManager.SkillVFX svfx in VFXManager.Instance.skillVFX) {
				if (svfx.skillID == _ag.skill.skillId / 1000) {
					this.m_SkillVFXPrefab.Add(_ag.skill.skillId, svfx);
					return;
				}
			}
			// default
			this.m_SkillVFXPrefab.Add(_ag.skill.skillId, VFXManager.Instance.skillVFX[0]);
		}
	}

	public void SetModel(Transform _model) {
		this.m_Model = _model;
		_model.parent = this.m_ModelHolder;
		_model.localPosition = Vector3.zero;
		_model.localScale = Vector3.one * this.Agent.size;
		_model.localRotation = Quaternion.identity;

		SkinnedMeshRenderer smr = _model.GetComponentInChildren<SkinnedMeshRenderer>();
		// Because size is twice extents, this is the bounds top minus this object's y: center 1.2,
		// extents 0.9 and position 0.1 give 1.8 + 1.2 - 0.1 - 0.9 = 2.0.
		this.ModelHeight = smr.bounds.size.y + smr.bounds.center.y - this.transform.position.y - smr.bounds.extents.y;
		
		if (_model.animation == null) {
            _model.gameObject.AddComponent<Animation>();
        }

		this.m_Anim = _model.animation;
		// fix animation jinx
		VFXManager.Instance.Play(VFXManager.Instance.commonVFX[2], this);
		weaponPoint = FindTransform.FindTransformByName(_model, "Point_Weapon");

		// Models without a child named after the group keep AnimGroup null and skip clip setup,
		// AgentAnimation and the accessory wrappers.
		if (m_Model.FindChild(m_GroupName) == null) return;//process for accessory
		this.AnimGroup = this.m_Model.FindChild(m_GroupName).GetComponent<AnimationGroup>();
		
		AnimationState anim;
		
		// Idle, damage and move sit on layer -1, while death, intro, attacks, summon and dash sit
		// on layer 1, which gives them blend priority over the lower layer; a missing clip yields
		// a null state and is skipped.
		anim = this.m_Anim[this.AnimGroup.GetClipName(AnimationGroup.ClipType.Clip_Idle1)];
		if (anim) {
			anim.wrapMode = WrapMode.Loop;
			anim.layer = -1;
		}
		anim = this.m_Anim[this.AnimGroup.GetClipName(AnimationGroup.ClipType.Clip_Death1)];
		if (anim) {
			anim.wrapMode = WrapMode.ClampForever;
			anim.layer = 1;
		}
		anim = this.m_Anim[this.AnimGroup.GetClipName(AnimationGroup.ClipType.Clip_Damage1)];
		if (anim) {
			anim.wrapMode = WrapMode.Default;
			anim.layer = -1;
		}
		anim = this.m_Anim[this.AnimGroup.GetClipName(AnimationGroup.ClipType.Clip_Out)];
		if (anim) {
			anim.wrapMode = WrapMode.Default;
			anim.layer = 1;
		}
		anim = this.m_Anim[this.AnimGroup.GetClipName(AnimationGroup.ClipType.Clip_Attack1)];
		if (anim) {
			anim.wrapMode = WrapMode.Default;
			anim.layer = 1;
		}
		anim = this.m_Anim[this.AnimGroup.GetClipName(AnimationGroup.ClipType.Clip_Attack2)];
		if (anim) {
			anim.wrapMode = WrapMode.Default;
			anim.layer = 1;
		}		
		anim = this.m_Anim[this.AnimGroup.GetClipName(AnimationGroup.ClipType.Clip_Attack_Summon)];
		if (anim) {
			anim.wrapMode = WrapMode.Default;
			anim.layer = 1;
		}	
		anim = this.m_Anim[this.AnimGroup.GetClipName(AnimationGroup.ClipType.Clip_Dash)];
		if (anim) {
			anim.wrapMode = WrapMode.Loop;
			anim.layer = 1;
		}		
		anim = this.m_Anim[this.AnimGroup.GetClipName(AnimationGroup.ClipType.Clip_Move1)];
		if (anim) {
			anim.wrapMode = WrapMode.Loop;
			anim.layer = -1;
		}
		
		this.m_Anim.cullingType = AnimationCullingType.AlwaysAnimate;

		//add agent animation script
		agentAnimation = _model.gameObject.AddComponent<AgentAnimation>();

		//add acc animation script
		Animation[] anims = _model.GetComponentsInChildren<Animation>();
		foreach(Animation anim_temp in anims)
		{
			// Skips the model's own Animation, which is played directly, and any effect object
			// whose name starts with FX_.
			if(anim_temp.gameObject == _model.gameObject || anim_temp.gameObject.name.StartsWith("FX_")) continue;
			AccessoryAnimation accAnim = anim_temp.gameObject.AddComponent<AccessoryAnimation>();
			accAnim.m_Anim = anim_temp;
			AccessoryAnims.Add(accAnim);
		}
	}

	public void SetHealthBar(IngameHealthBar bar) {
		this.m_HealthBar = bar;
	}

	public VFXManager.SkillVFX GetSkillVFX(int id) {
		return this.m_SkillVFXPrefab[id];
	}

    /// <summary>
    /// Clamps to the range 0 to max after adding: hp 80 of 100 plus 30 gives 100, and minus 200
    /// gives 0. The bar gets the fraction, so 40 of 100 gives 0.4.
    /// </summary>
    public void HealthChange(long delta)
    {
    	this.m_Hp += delta;

    	if(this.m_Hp > m_HpMax)
    			this.m_Hp = m_HpMax;
    	if(this.m_Hp < 0)
    			this.m_Hp = 0;

		LogManager.Log_Debug("healthchange " + this.m_Hp + "/" + m_HpMax + " " + delta);

        if(m_HealthBar != null)
        	m_HealthBar.SetValue((float)this.m_Hp / (float)m_HpMax);
    }

	public void OnBorn(bool _born) {
		this.StartCoroutine(bornCoroutine(_born));
	}

	public void OnDeath() {
		if (this.m_Dead) return;
		this.m_Dead = true;
		
		foreach(KeyValuePair<GameBuff.BF_TYPE, GameObject> pair in this.m_BuffVFX)
			Destroy(pair.Value);
		this.m_BuffVFX.Clear();
		
		this.StartCoroutine(this.deathCoroutine());
	}

	public void OnDamage() {
		if(this.IsFake) return;
		if (this.AnimGroup != null) {
			this.StartCoroutine(this.damageCoroutine());
		}
	}

	/// <summary>
	/// Snaps back to the parent's origin and idle; backCoroutine calls this once its move ends.
	/// </summary>
	public void Reset() {
		this.transform.localPosition = Vector3.zero;
		this.transform.localRotation = Quaternion.identity;
		this.m_Anim.Play(this.AnimGroup.GetClipName(AnimationGroup.ClipType.Clip_Idle1));
		foreach(AccessoryAnimation anim in AccessoryAnims)
			anim.Play(AnimationGroup.ClipType.Clip_Idle1);
	}

	public void DoAttack() {
		if(this.IsFake) return;
		agentAnimation.normalHit = false;
		this.StartCoroutine(this.attackCoroutine());

		
	}

	public void RushTo(Transform _target) {
		if(this.IsFake) return;
		this.StartCoroutine(this.rushCoroutine(_target));
	}

	
	/// <summary>
	/// Plays the hit reaction for its full clip length, then puts the model and accessories back
	/// into idle.
	/// </summary>
	IEnumerator damageCoroutine() {
		string clipName = this.AnimGroup.GetClipName(AnimationGroup.ClipType.Clip_Damage1);
		this.m_Anim.Play(clipName);
		
		foreach(AccessoryAnimation anim in AccessoryAnims)
			anim.Play(AnimationGroup.ClipType.Clip_Damage1);

		if (VOSound != null) VOSound.Play("Impact",this.gameObject);// VO Impact
		
		yield return new WaitForSeconds(this.m_Anim.GetClip(clipName).length);
		
		this.m_Anim.Play(this.AnimGroup.GetClipName(AnimationGroup.ClipType.Clip_Idle1));
		
		foreach(AccessoryAnimation anim in AccessoryAnims)
			anim.Play(AnimationGroup.ClipType.Clip_Idle1);
	}

	IEnumerator rushCoroutine(Transform _target) {
		string clipName = this.AnimGroup.GetClipName(AnimationGroup.ClipType.Clip_Dash);
		this.m_Anim.Play(clipName);

		foreach(AccessoryAnimation anim in AccessoryAnims)
			anim.Play(AnimationGroup.ClipType.Clip_Dash);

		if (VOSound != null) VOSound.Play("Move",this.gameObject);

		this.transform.LookAt(_target);
		// Aims at a point 6 units ahead of the target along the target's own forward axis, not at
		// the target itself.
		Vector3 targetPos = _target.TransformPoint(Vector3.forward * 6f);
		Vector3 speed = targetPos - this.transform.position;
		
		float startTime = Time.time;
		Vector3 startpos = this.transform.position;
		// The Lerp factor is elapsed seconds, so it reaches 1 at the one-second mark; the dash
		// clip keeps playing afterwards.
		while (Time.time < startTime + 1f) {
			this.transform.position = Vector3.Lerp(startpos, targetPos, Time.time - startTime);
			yield return null;
		}
	}

	public void GoBack() {
		if(this.IsFake) return;
		this.StartCoroutine(this.backCoroutine());
	}

	IEnumerator backCoroutine() {
		string clipName = this.AnimGroup.GetClipName(AnimationGroup.ClipType.Clip_Move1);
		this.m_Anim.Play(clipName);
		// The parent's world position is the agent's home slot; Reset then zeroes the local
		// position at the end.
		Vector3 targetPos = this.transform.parent.position;
		
		foreach(AccessoryAnimation anim in AccessoryAnims)
			anim.Play(AnimationGroup.ClipType.Clip_Move1);
		
		this.transform.LookAt(targetPos);
		Vector3 speed = targetPos - this.transform.position;
		
		float startTime = Time.time;
		Vector3 startpos = this.transform.position;
		while (Time.time < startTime + .5f) {
			// Dividing by 0.5 maps the half second onto 0 to 1, so 0.25 s in puts the agent
			// halfway.
			this.transform.position = Vector3.Lerp(startpos, targetPos, (Time.time - startTime) / .5f);
			yield return null;
		}
		this.Reset();
	}

	/// <summary>
	/// Returns the length of the clip it plays so the caller can time the skill. Type 1 plays
	/// Attack1, type 2 plays Attack2 and any other value plays the summon clip. It clears
	/// skillAttack first.
	/// </summary>
	public float DoSkill(int type) {
		agentAnimation.skillAttack = false;
		if (SkillSound != null) SkillSound.Play();
		if (type == 1)
		{
			string clipName1 = this.AnimGroup.GetClipName(AnimationGroup.ClipType.Clip_Attack1);
			this.m_Anim.Play(clipName1);
		
			foreach(AccessoryAnimation anim in AccessoryAnims)
				anim.Play(AnimationGroup.ClipType.Clip_Attack1);

			return this.m_Anim.GetClip(clipName1).length;
		}
		else if (type == 2)
		{
				string clipName2 = this.AnimGroup.GetClipName(AnimationGroup.ClipType.Clip_Attack2);
				this.m_Anim.Play(clipName2);

				foreach(AccessoryAnimation anim in AccessoryAnims)
					anim.Play(AnimationGroup.ClipType.Clip_Attack2);

				return this.m_Anim.GetClip(clipName2).length;
		}
		else
		{
			string clipName2 = this.AnimGroup.GetClipName(AnimationGroup.ClipType.Clip_Attack_Summon);
			this.m_Anim.Play(clipName2);
		
			foreach(AccessoryAnimation anim in AccessoryAnims)
				anim.Play(AnimationGroup.ClipType.Clip_Attack_Summon);

			return this.m_Anim.GetClip(clipName2).length;
		}
	}

	IEnumerator bornCoroutine(bool _born) {
		// Waits until SetModel has set both the Animation and AnimGroup, so OnBorn may be called
		// before the model is ready.
		while (this.m_Anim == null || this.AnimGroup == null) {
			yield return null;
		}

		if (this.AnimGroup != null) {
			if (_born) {
				string clipName = this.AnimGroup.GetClipName(AnimationGroup.ClipType.Clip_Out);
				this.m_Anim.Play(clipName);
			
				foreach(AccessoryAnimation anim in AccessoryAnims)
					anim.Play(AnimationGroup.ClipType.Clip_Out);

				if (VOSound != null) VOSound.Play("Intro",this.gameObject);
				
				yield return new WaitForSeconds(this.m_Anim[clipName].length);

				// Bosses follow the intro with the summon clip before going idle.
				if(IsBoss)
				{
					clipName = this.AnimGroup.GetClipName(AnimationGroup.ClipType.Clip_Attack_Summon);
					this.m_Anim.Play(clipName);
			
					foreach(AccessoryAnimation anim in AccessoryAnims)
						anim.Play(AnimationGroup.ClipType.Clip_Attack_Summon);
		
					yield return new WaitForSeconds(this.m_Anim[clipName].length);	
				}
			}
			this.m_Anim.Play(this.AnimGroup.GetClipName(AnimationGroup.ClipType.Clip_Idle1));
		
			foreach(AccessoryAnimation anim in AccessoryAnims)
				anim.Play(AnimationGroup.ClipType.Clip_Idle1);
			
			// Buff effects are attached only after the intro sequence has finished.
			this.UpdateVFX();
		}
	}

	IEnumerator deathCoroutine() {

		// Only team 1 agents in PvE games drop items, and only team 1 objects are destroyed at the
		// end.
		if(Agent.teamId == 1 && MainGameUnity.instance.game.gameType == MainGame.EGameStyle.eGameStyle_PvE)
			MainGameUnity.instance.GenDropItem(this);

		// Without an AnimGroup no death clip plays and the wait below is skipped, so cleanup
		// follows at once.
		string clipName = this.AnimGroup != null ? this.AnimGroup.GetClipName(AnimationGroup.ClipType.Clip_Death1) : null;
		if (clipName != null) this.m_Anim.Play(clipName);
		
		if (VOSound != null) VOSound.Play("Death",this.gameObject);

		foreach(AccessoryAnimation anim in AccessoryAnims)
			anim.Play(AnimationGroup.ClipType.Clip_Death1);
		// spawn Death VFX
		bool find = false;
		// Uses the first deathVFX entry that lists this card's ModelID, falling back to
		// commonVFX[1]; either effect is unparented so it outlives this object.
		for(int j = 0; j < VFXManager.Instance.deathVFX.Length; j++)
		{
			for(int i = 0; i < VFXManager.Instance.deathVFX[j].ModelID.Length; i++)
			{
				if(VFXManager.Instance.deathVFX[j].ModelID[i] == DataManager.Instance.CardData[Agent.cardId].ModelID)
				{
					Transform t = VFXManager.Instance.Play(VFXManager.Instance.deathVFX[j].VFX, this);
					t.parent = null;
					find = true;
					break;
				}
			}
			if(find) break;
		}
		if(!find) 
		{
			Transform t = VFXManager.Instance.Play(VFXManager.Instance.commonVFX[1], this);
			t.parent = null;
		}
		
		if (clipName != null) yield return new WaitForSeconds(this.m_Anim.GetClip(clipName).length);
		
		// Once the bar is emptied and the reference dropped, later HealthChange calls no longer
		// update it.
		if (this.m_HealthBar != null) {
			this.m_HealthBar.MakeEmpty();
			m_HealthBar = null;
		}

		if(Agent.teamId == 1)
			GameObject.Destroy(this.gameObject);
	}

	IEnumerator attackCoroutine() {
		string clipName = this.AnimGroup.GetClipName(AnimationGroup.ClipType.Clip_Move1);
		this.m_Anim.Play(clipName);
		
		foreach(AccessoryAnimation anim in AccessoryAnims)
			anim.Play(AnimationGroup.ClipType.Clip_Move1);
		
		// Walks to the shared attack position in half a second and restores the local rotation. It
		// then swings, moves the camera to standby and waits for the walk home.
		Vector3 targetPos = MainGameUnity.instance.attackPosition.position;
		this.transform.LookAt(targetPos);
		Vector3 speed = targetPos - this.transform.position;
		
		float startTime = Time.time;
		Vector3 startpos = this.transform.position;
		while (Time.time < startTime + .5f) {
			this.transform.position = Vector3.Lerp(startpos, targetPos, (Time.time - startTime) / .5f);
			
			yield return null;
		}

		this.transform.localRotation = Quaternion.identity;
		
		clipName = this.AnimGroup.GetClipName(AnimationGroup.ClipType.Clip_Attack1);
		this.m_Anim.Play(clipName);

		if (VOSound != null) VOSound.Play("Attack",this.gameObject);
		
		foreach(AccessoryAnimation anim in AccessoryAnims)
			anim.Play(AnimationGroup.ClipType.Clip_Attack1);
		
		yield return new WaitForSeconds(this.m_Anim[clipName].length);
		
		MainGameUnity.instance.MainCamera.Set(GameCamera.CameraPos.Standby, false);
		
		yield return this.StartCoroutine(this.backCoroutine());
	}


	public void UpdateVFX() {
		// Effects for buffs that are still present move into the new map. New buffs spawn one: the
		// special attack buff by the agent's element index, others from the first BuffVFX entry
		// listing the type. Buffs with no entry get none.
		Dictionary<GameBuff.BF_TYPE, GameObject> newBuffVFX = new Dictionary<GameBuff.BF_TYPE, GameObject>();
		foreach(KeyValuePair<GameBuff.BF_TYPE, GameBuff> item in Agent.buff) {
			// if already have vfx
			if (this.m_BuffVFX.ContainsKey(item.Key)) {
				newBuffVFX.Add(item.Key, this.m_BuffVFX[item.Key]);
				this.m_BuffVFX.Remove(item.Key);
			} else {
				if (item.Key == GameBuff.BF_TYPE.BF_TYPE_SPECIAL_ATTACK) {
					newBuffVFX.Add(item.Key, VFXManager.Instance.Play(VFXManager.Instance.specialAttackBuffVFX[(int)Agent.element], this).gameObject);
				} else {
					foreach(VFXManager.BuffVFX vfx in VFXManager.Instance.buffVFX) {
						bool found = false;
						foreach(GameBuff.BF_TYPE type in vfx.buffType) {
							if (type == item.Key) {
								newBuffVFX.Add(item.Key, VFXManager.Instance.Play(vfx.VFX, this).gameObject);
								found = true;
								break;
							}
						}
						if (found) break;
					}
				}
			}
		}
		// What remains in the old map belongs to buffs that have ended; e.g. old {A, B} with buffs
		// {B, C} keeps B, spawns C and destroys A.
		foreach(KeyValuePair<GameBuff.BF_TYPE, GameObject> item in this.m_BuffVFX) {
			Destroy(item.Value);
		}
		this.m_BuffVFX.Clear();
		this.m_BuffVFX = newBuffVFX;
	}

	public void SetLayer(int layer)
	{
		// Only objects that carry a Renderer change layer; their parents keep theirs.
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		foreach(Renderer r in renderers)
			r.gameObject.layer = layer;
	}

}
