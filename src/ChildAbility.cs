/*
 * A newborn that roams around its home and is on a timer. On start it switches off its own
 * peaceful and ally abilities and moves at quarter speed. If it has a mother, it switches off her
 * ally and peaceful abilities and makes her path finder follow the child. Each Act sends the child
 * to a random point near home. Update drains the parent's timer bar over 90 seconds and then calls
 * parent.AllDie. GrowUp brings back normal behaviour, full speed and a 0.75 scale, and destroys
 * the mother.
 */
using UnityEngine;

public class ChildAbility : PassiveAbility
{
	public Transform home;

	public Animal parentFemale;

	public MakeChildAbility parent;

	public float eatFoodRadius = 0.5f;

	public LayerMask foodLayerMask;

	private EatAbility eatAbility;

	private PathFindAbility pathFindAbility;

	private PeacefulAbility peacefulAbility;

	private AllyAbility allyAbility;

	private MoveAbility moveAbility;

	private Transform runTargetTransform;

	private PeacefulAbility parentPeacefulAbility;

	private AllyAbility parentAllyAbility;

	private PathFindAbility parentPathFindAbility;

	private Health healthAbility;

	public float childsBirthTime;

	public override void AbilityStart()
	{
		base.AbilityStart();
		pathFindAbility = GetAbility<PathFindAbility>();
		peacefulAbility = GetAbility<PeacefulAbility>();
		allyAbility = GetAbility<AllyAbility>();
		moveAbility = GetAbility<MoveAbility>();
		healthAbility = GetAbility<Health>();
		if (parentFemale != null)
		{
			parentAllyAbility = parentFemale.GetAbility<AllyAbility>();
			parentAllyAbility.AddDeactivator(this);
			parentPeacefulAbility = parentFemale.GetAbility<PeacefulAbility>();
			parentPeacefulAbility.AddDeactivator(this);
			parentPathFindAbility = parentFemale.GetAbility<PathFindAbility>();
			parentPathFindAbility.target = transform;
		}
		peacefulAbility.AddDeactivator(this);
		allyAbility.AddDeactivator(this);
		if (home != null)
		{
			// A marker object is needed because the path finder targets a Transform, not a
			// position.
			runTargetTransform = new GameObject("childRunTarget").transform;
			runTargetTransform.position = home.position;
		}
		moveAbility.speedMultiplyer = 0.25f;
		childsBirthTime = Time.time;
	}

	public void ForceStart()
	{
		AbilityStart();
	}

	public override void Act()
	{
		base.Act();
		// A child without a home has nowhere to roam.
		if (home == null)
		{
			return;
		}
		// With eatFoodRadius 0.5 the offset falls in a square of ±0.5 on x and z around home.
		float x = Random.Range(-1f, 1f) * eatFoodRadius;
		float z = Random.Range(-1f, 1f) * eatFoodRadius;
		runTargetTransform.position = home.position + new Vector3(x, 0f, z);
		pathFindAbility.target = runTargetTransform;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		// The count goes down only when the object is inactive in the hierarchy and health is
		// exactly 0. The new count is saved in PlayerPrefs under "childsCount".
		if (gameObject.activeInHierarchy || healthAbility.Value != 0f)
		{
			return;
		}
		parent.childsCount--;
		PlayerPrefs.SetInt("childsCount", parent.childsCount);
	}

	public void GrowUp()
	{
		// Lifts the blocks that AbilityStart put on this animal; the mother's blocks are left,
		// since she is destroyed.
		peacefulAbility.RemoveDeactivator(this);
		allyAbility.RemoveDeactivator(this);
		AddDeactivator(this);
		moveAbility.speedMultiplyer = 1f;
		animal.transform.localScale = Vector3.one * 0.75f;
		if (parentFemale != null)
		{
			Object.Instantiate(GamePrefabs.Instance.childGrowUpParticles, animal.transform.position, Quaternion.identity);
			Object.Destroy(parentFemale.gameObject, 0.1f);
		}
	}

	private void Update()
	{
		// For example, 45 seconds after birth the fill is 1 - 45/90 = 0.5; after 90 seconds AllDie
		// is called.
		parent.childsTimerBar.fillAmount = 1f - (Time.time - childsBirthTime) / 90f;
		if (childsBirthTime + 90f < Time.time)
		{
			parent.AllDie();
		}
	}
}
