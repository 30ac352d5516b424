/*
 * Marks SuperEye and HieAndSeek as one-shot minimap skill types; every other type returns false.
 */
using UnityEngine;

public static class MinimapSkillTypeExtension  {
	public static bool IsOneShot(this MinimapSkillType type) {
		switch (type) {
			case MinimapSkillType.SuperEye:
			case MinimapSkillType.HieAndSeek:
				return true;
		}
		return false;
	}
}
