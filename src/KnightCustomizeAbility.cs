/*
 * Dresses a knight with one material per armour slot (body, legs, arms, helmet), applied to every
 * renderer in that slot. A slot number of -1 means a random material is drawn the first time Set
 * runs and then kept. Any other number is used as given. AbilityAwake applies the set once.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class KnightCustomizeAbility : CustomizeMaterialAbility
{
	[Header("Body:")]
	public Renderer[] BodyArmorRenderer;
	public Material[] BodyArmorMaterials;

	[Header("Legs:")]
	public Renderer[] LegsArmorRenderer;
	public Material[] LegsArmorMaterials;

	[Header("Arms:")]
	public Renderer[] ArmsArmorRenderer;
	public Material[] ArmsArmorMaterials;

	[Header("Helmet:")]
	public Renderer[] HelmetArmorRenderer;
	public Material[] HelmetArmorMaterials;

	public int BodyArmorMaterialNumber = -1;
	public int LegsArmorMaterialNumber = -1;
	public int ArmsArmorMaterialNumber = -1;
	public int HelmetArmorMaterialNumber = -1;

	public override void AbilityAwake()
	{
		base.AbilityAwake();

		Set();
	}

	protected override void Set()
	{
		// Slots with no materials are skipped. The int Random.Range excludes its upper bound, so
		// three materials give 0, 1 or 2.
		if (BodyArmorRenderer != null && BodyArmorMaterials.Length > 0)
		{
			// The drawn index is stored, so later calls to Set reproduce the same look.
			if(BodyArmorMaterialNumber == -1)
				BodyArmorMaterialNumber = Random.Range(0, BodyArmorMaterials.Length);
			foreach (var item in BodyArmorRenderer)
				item.material = BodyArmorMaterials[BodyArmorMaterialNumber];
		}


		// Legs follow the same rules as the body.
		if (LegsArmorRenderer != null && LegsArmorMaterials.Length > 0)
		{
			if(LegsArmorMaterialNumber == -1)
				LegsArmorMaterialNumber = Random.Range(0, LegsArmorMaterials.Length);
			foreach (var item in LegsArmorRenderer)
				item.material = LegsArmorMaterials[LegsArmorMaterialNumber];
		}


		// Arms follow the same rules as the body.
		if (ArmsArmorRenderer != null && ArmsArmorMaterials.Length > 0)
		{
			if(ArmsArmorMaterialNumber == -1)
				ArmsArmorMaterialNumber = Random.Range(0, ArmsArmorMaterials.Length);
			foreach (var item in ArmsArmorRenderer)
				item.material = ArmsArmorMaterials[ArmsArmorMaterialNumber];
		}
			

		// The helmet follows the same rules as the body.
		if (HelmetArmorRenderer != null && HelmetArmorMaterials.Length > 0)
		{
			if(HelmetArmorMaterialNumber == -1)
				HelmetArmorMaterialNumber = Random.Range(0, HelmetArmorMaterials.Length);
			foreach (var item in HelmetArmorRenderer)
				item.material = HelmetArmorMaterials[HelmetArmorMaterialNumber];
		}
	}
}
