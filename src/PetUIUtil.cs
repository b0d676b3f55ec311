/*
 * Static helpers for pet screens: colours for attribute quality, sprite names built from pet IDs,
 * skill IDs and quality, and calls that open the skill-up and star-up popups with the old and new
 * values.
 */
using UnityEngine;

public class PetUIUtil
{
	public PetUIUtil ()
	{
	}
	
	public static Color GetPetAttriColor (IxdeZo.Data.PetAssistAttriInfo attri)
	{
		switch (attri.QualityType) {
		case IxdeZo.Data.AttriQualityType.S:
			
			// Each component is written on a 0–255 scale and divided by 255 to fit Unity's 0–1
			// Color range. Any quality not listed falls back to the S colour.
			return new Color (255f / 255f, 185f / 255f, 81f / 255f);
		case IxdeZo.Data.AttriQualityType.A:
			return new Color (175f / 255f, 97f / 255f, 255f / 255f);
		case IxdeZo.Data.AttriQualityType.B:
			return new Color (81f / 255f, 200f / 255f, 255f / 255f);
		case IxdeZo.Data.AttriQualityType.C:
			return new Color (61f / 255f, 221f / 255f, 72f / 255f);
		default:
			
			return new Color (255f / 255f, 185f / 255f, 81f / 255f);
		}
	}
	
	public static string GetPetIconName (IxdeZo.Data.PetInfo pet)
	{
		// PetID 12 gives "p12". Both skill-name overloads use the "cwjn_" prefix, one with the pet
		// ID and the other with the skill ID.
		return "p" + pet.PetID;
	}
	
	public static string GetPetSkillName (IxdeZo.Data.PetInfo pet)
	{
		return "cwjn_" + pet.PetID;
	}
	
	public static string GetPetSkillName (IxdeZo.Data.PetSkillInfo petSkill)
	{
		return "cwjn_" + petSkill.PetSkillId;
	}
	
	public static string GetPetFrameName (IxdeZo.Data.PetInfo pet)
	{
		// Qualities C through S map to kuang_2 through kuang_5, and any quality not listed gets
		// "kuang_1".
		switch (pet.ThisQuality) {
		case IxdeZo.Data.PetQualityType.C:
			return "kuang_2";
		case IxdeZo.Data.PetQualityType.B:
			return "kuang_3";
		case IxdeZo.Data.PetQualityType.A:
			return "kuang_4";
		case IxdeZo.Data.PetQualityType.S:
			return "kuang_5";
		default:
			return "kuang_1";
		}
	}
	
	public static void ShowPetSkillUp (IxdeZo.Data.PetSkillInfo oldSkill, IxdeZo.Data.PetSkillInfo newSkill)
	{
		// The array alternates keys and values, giving the popup OldSkill and NewSkill entries;
		// ShowPetStarUp passes OldPet and NewPet the same way.
		FensaVel.UI.MMUIManager.Instance.OpenWindow ("CommonPetSkillUpPopup",
		                                           FensaVel.UI.MMUIHelper.Hash (new object[] {
			"OldSkill",
			oldSkill,
			"NewSkill",
			newSkill
		}));
	}
	
	public static void ShowPetStarUp (IxdeZo.Data.PetInfo oldPet, IxdeZo.Data.PetInfo newPet)
	{
		FensaVel.UI.MMUIManager.Instance.OpenWindow ("CommonPetStarUpPopup",
		                                           FensaVel.UI.MMUIHelper.Hash (new object[] {
			"OldPet",
			oldPet,
			"NewPet",
			newPet
		}));
	}
}
