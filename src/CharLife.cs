/*
 * Holds a character's health plus difficulty scaling, fire resistance, knock-downs and the death
 * sequence. Enabled characters register themselves and their transforms in two static lists and
 * leave them on disable. A static difficulty value divides damage to non-player characters and
 * changes on each NPC death. It is loaded from PlayerPrefs in the player's Start and saved in the
 * player's OnDestroy. The three-argument TakeDamage calls the two-argument one, which records the
 * source and raises the damaged event. That in turn calls the one-argument one, which scales the
 * damage and hands off to the base class.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharLife : DestroyableObject, IFire
{
    public static List<CharLife> charlifes = new List<CharLife>();
    public static List<Transform> charls = new List<Transform>();

    private float fireResistance;
    public float maxFireResistance = 50;
    private bool isPlayer;

    private const string DifficultyStringParam = "GameDifficultyParam";

	[SerializeField]
	float _ragdollMultiplier = 1f;

	[SerializeField]
	int _rewardMoney = 100;
    
    private GameObject _lastDamageSource;

	static float _difficultyParam = 1f;

    private void OnDestroy()
    {
        if (isPlayer)
        {
            PlayerPrefs.SetFloat(DifficultyStringParam, _difficultyParam);
        }
    }
    
	private void OnEnable()
	{
		// Destroyed Unity objects compare equal to null, so a slot left that way is filled before
		// the list grows.
		bool find = false;
		int count = charlifes.Count;

		for (int i = 0; i < count; ++i)
		{
			if (charlifes[i] == null)
			{
				charlifes[i] = this;
				find = true;

				break;
			}
		}

		if (!find)
		{
			charlifes.Add(this);
		}

		find = false;
		count = charls.Count;

		for (int i = 0; i < count; ++i)
		{
			if (charls[i] == null)
			{
				charls[i] = transform;
				find = true;

				break;
			}
		}

		if (!find)
		{
			charls.Add(transform);
		}
	}

	private void OnDisable()
	{
		if (charlifes.Contains(this))
		{
			charlifes.Remove(this);
		}

		if (charls.Contains(transform))
		{
			charls.Remove(transform);
		}
	}

    public float MaxFireResistance
    {
        get { return maxFireResistance; }
    }

    public float FireResistance
    {
        get { return fireResistance; }
        set { fireResistance = value; }
    }

    public bool IsPlayer
    {
        get { return isPlayer; }
    }

    protected override void Start()
    {
        base.Start();
        // Unparents the character so it sits at the scene root.
        transform.SetParent(null);

        isPlayer = gameObject.CompareTag("Player");
        if (isPlayer)
        {
            _difficultyParam = PlayerPrefs.GetFloat(DifficultyStringParam, 1f);
        }

        var animator = GetComponent<Animator>();
        // Only humanoid rigs get a TargetableObject, on the spine bone.
        if (animator && animator.isHuman)
        {
            GetComponent<Animator>().GetBoneTransform(HumanBodyBones.Spine).gameObject.AddComponent<TargetableObject>();
        }
    }

    public override void RestoreHealthPercentage(float p)
    {
        base.RestoreHealthPercentage(p);
    }

    public override void RestoreHealth(float count)
    {
        base.RestoreHealth(count);
    }

    public override void RestoreHealth()
    {
        base.RestoreHealth();
    }

    /// <summary>
    /// Destroys the object.
    /// </summary>
    public override void DestroyObject()
    {
        base.DestroyObject();
        if(NPCEventMaster.Instance.OnNPCDied != null)
        {
            NPCEventMaster.Instance.OnNPCDied.Invoke(this);
        }
        if (GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>())
        {
            GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>().SetIsStandable(false);
        }
        else
        {
            // Characters without the third-person character component stop here, skipping ragdoll,
            // difficulty change and reward.
            return;
        }

        if (!isPlayer)
        {
            if (_lastDamageSource && _lastDamageSource.transform.root.gameObject.CompareTag("Player"))
            {
                // An NPC killed by the player (damage source root tagged Player) gets ×1.02 here
                // and ×0.8 below, ×0.816 in all, so 1.0 becomes 0.816. Any other NPC death gives
                // ×0.8. Both results are clamped to 0.3–2.
                _difficultyParam = Mathf.Clamp(_difficultyParam * 1.02f, 0.3f, 2f);
            }
            GetComponent<Collider>().enabled = false;
            Destroy(GetComponent<AICharacter>());
            Destroy(GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonUserControl>());
            Destroy(GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>());

            GetComponent<Animator>().enabled = false;
            Destroy(GetComponent<Rigidbody>());
            if(GetComponentInChildren<RagdollEnabler>())
                GetComponentInChildren<RagdollEnabler>().ActivateRagdoll();
            GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>().SetIsStandable(false);
        }
        if (!isPlayer)
        {
			_difficultyParam = Mathf.Clamp(_difficultyParam * 0.8f, 0.3f, 2f);
        }
		if (!isPlayer)
		{
            // The reward is paid when the player caused the death.
            if (_lastDamageSource && _lastDamageSource.transform.root.gameObject.CompareTag("Player"))
            {
                AchievementsManager.AddGold(_rewardMoney);
            }
		}
    }

    public override void TakeDamage(float damage)
    {
        if (!isPlayer)
        {
            // A higher value shields NPCs: 10 damage is 5 at 2.0 and about 33 at 0.3.
            damage /= _difficultyParam;
        }

        base.TakeDamage(damage);
    }

    public override void TakeDamage(float damage, GameObject damageSource)
    {
        _lastDamageSource = damageSource;
        // The damaged event fires only while alive, before the damage is applied.
        if (NPCEventMaster.Instance.OnNPCDamaged != null && CurrentHealth > 0)
        {
            NPCEventMaster.Instance.OnNPCDamaged.Invoke(this, damageSource);
        }
        TakeDamage(damage);
    }

	public void TakeDamage(float damage, GameObject damageSource, float knockDownProbability)
	{
		TakeDamage(damage, damageSource);
		// Knock-down chance is knockDownProbability times _ragdollMultiplier, so 0.5 × 1 gives
		// 50%; otherwise a random hit animation index from 0 to 4 plays.
		if (Random.value < knockDownProbability * _ragdollMultiplier
			&& GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>())
		{
			GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>().SetIsStandable(false);
		}
		else
		{
			GetComponent<Animator>().SetFloat("TakeHitIndex", (float)Random.Range(0, 5));
			GetComponent<Animator>().SetTrigger("ResivePunch");
		}
		
	}

    /// <summary>
    /// Методы интерфейса IFire
    /// </summary>
    /// <param name="damage"></param>
    public void DealFireDamage(float damage)
    {
        // Fire damage drains FireResistance first and reaches health only once it is at or below
        // zero. The crossing hit is absorbed whole, so 5 resistance against 20 damage leaves -15
        // and full health.
        if (FireResistance > 0)
        {
            FireResistance -= damage;
        }
        else
        {
            TakeDamage(damage);
        }
    }

    public void RenewFireResistance()
    {
        FireResistance = MaxFireResistance;
    }

    void OnCollisionEnter(Collision c)
    {
        foreach (var col in c.contacts)
        {
            float dam = 0;
            if (col.otherCollider.transform.root.GetComponent<Rigidbody>())
            {
                // Only the first contact is read. Damage uses the other root rigidbody's own speed
                // times mass over 1000, so 1000 kg at 6 m/s gives 6. Only results above 5 apply,
                // with knock-down probability 1.
                dam = col.otherCollider.transform.root.GetComponent<Rigidbody>().velocity.magnitude * col.otherCollider.transform.root.GetComponent<Rigidbody>().mass / 1000;
            }
            else
            {
                dam = GetComponent<Rigidbody>().velocity.magnitude / 2;
            }
            if (dam > 5)
            {
                TakeDamage(dam, c.collider.gameObject, 1);
            }
            break;
        }
    }
}
