/*
 * Declares two internal enums: GPGACState with three states and GPGACType with two.
 */
using UnityEngine.SocialPlatforms;
using UnityEngine;

namespace UnityEngine.SocialPlatforms {
	internal enum GPGACState
	{
		State_Unlocked,
		State_Revealed,
		State_Hidden
	}

	internal enum GPGACType
	{
		Type_Standard,
		Type_Incremental
	}

}
