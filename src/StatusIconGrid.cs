using UnityEngine;

/// <summary>
/// The grid of the match's status icons: keeps them ordered by group, then by when they came, and
/// tells where its top is so the tooltip can sit above the icons.
/// </summary>
public class StatusIconGrid : UIGrid
{
	void Awake()
	{
		sorting = Sorting.Custom;
		onCustomSort = CompareIcons;
	}

	private static int CompareIcons(Transform a, Transform b)
	{
		StatusIcon x = a.GetComponent<StatusIcon>();
		StatusIcon y = b.GetComponent<StatusIcon>();
		if (x.sortingGroup != y.sortingGroup)
		{
			return x.sortingGroup.CompareTo(y.sortingGroup);
		}
		return x.index.CompareTo(y.index);
	}

	/// <summary>
	/// The height, in the parent's space, one cell above the highest icon.
	/// </summary>
	public float GetTopPosition()
	{
		float top = 0f;
		foreach (Transform child in GetChildList())
		{
			top = Mathf.Max(top, child.localPosition.y);
		}
		return transform.localPosition.y + top + cellHeight;
	}
}
