/*
 * Lays out a recipe's material tree as reusable NavigatorTreeEntry rows in a scroll view, then
 * sizes the background to fit. UpdateMaterials sorts the materials, creates rows from the prefab
 * only when more are needed, and fills or hides every row. It then links each row whose item has
 * sub-materials to its two child rows, places the target row, and calls SetBackgroudSize.
 * latestRecipe is kept so UpdateCurrentMap can rebuild the same recipe.
 */
using UnityEngine;
using System.Collections.Generic;

public class NavigatorTreeEntries : MonoBehaviour
{
	public GameObject prefabNaviMateiral;
	public UISprite background;
	public Transform startingPosition;
	public UIScrollView scrollView;
	public GameObject scrollbar;

	const int minWidth = 277;  // output 상자는 원래는 width="276" height="50" 이정도이나, 이것보단 큰 277로 가정.. 이는 1px때문에 트리 스크롤시 딸림현상을 최소화하기 위함.
	/// <summary>
	/// Above this height the view scrolls and the background stops growing.
	/// </summary>
	const int maxHeight = 300;
	const int rightMargin = 14;
	const int rightScrollBarWidth = 20;
	const int bottomMargin = 7;

	const int treeGradeFrontWidth = 15;
	const int perHeight = 20;

	/// <summary>
	/// Rows are only ever added, never removed; spare rows are hidden and reused.
	/// </summary>
	List<NavigatorTreeEntry> entrties;
	NavigatorTreeRecipe latestRecipe;

	void Awake()
	{
		entrties = new List<NavigatorTreeEntry>();
	}

	public void UpdateMaterials(NavigatorTreeRecipe recipe)
	{
		latestRecipe = recipe;

		if (recipe == null) {
			ArchLogger.Error ("[NavigatorTreeEntries.UpdateMaterials] recipe is null");
			return;
		}

		if (recipe.materials == null) {
			ArchLogger.Error ("[NavigatorTreeEntries.UpdateMaterials] materials is null");
			return;
		}

		// 거리순, 위치순 정렬
		recipe.materials.Sort ((NaviTreeItem a, NaviTreeItem b) => {
			return a.CompareTo(b);
		});

		int values = 0;
		if (recipe.materials.Count > entrties.Count) {
			// Only the shortfall is created; for example, 7 materials and 5 rows → 2 new rows.
			values = recipe.materials.Count - entrties.Count;
		}
		for (int i = 0; i < values; i++) {
			GameObject obj = NGUITools.AddChild (scrollView.gameObject, prefabNaviMateiral);
			if (obj != null) {
				NavigatorTreeEntry entry = obj.GetComponent<NavigatorTreeEntry> ();
				entrties.Add (entry);
			}
		}

		for (int i = 0; i < entrties.Count; i++) 
		{
			NavigatorTreeEntry entry = entrties [i];
			// Every row is cleared first, so rows reused from the previous recipe keep no old
			// links.
			entry.Clear (scrollView.gameObject);

			if (recipe.materials.Count > i) {
				entry.gameObject.SetActive (true);
				entry.InitTreeItem (recipe.materials [i], treeGradeFrontWidth, perHeight);
			} else {
				// make목록의 갯수는 entries보다 적을 수 있다. 예, make의 라인수가 4줄짜리라면 entry가 5개여도 4줄만 보여줌.
				entry.gameObject.SetActive (false);
			}
		}

		// 재료에 재료가 있으면 따로 재료 obj 를 연결한다.
		for (int i = 0; i < entrties.Count; i++)
		{
			NavigatorTreeEntry item = entrties [i];
			if (item.GetTreeItem () != null && item.GetTreeItem ().item.IsExsitMaterial ()) {
				List<NavigatorTreeEntry> readyToAdd = GetMaterials (item, entrties);
				if (readyToAdd != null) {
					item.AddMaterialEntries (readyToAdd[0], readyToAdd[1]);
				}
			}
		}

		for (int i = 0; i < entrties.Count; i++) 
		{
			NavigatorTreeEntry item = entrties [i];
			if (item.GetTreeItem () != null) {
				if (item.GetTreeItem ().IsTargetItem ()) 
				{
					// Only the target row is moved to startingPosition.
					item.SetPosition (startingPosition.localPosition);
				}
				item.UpdateStatus (recipe.isPickableTarget, item.GetTreeItem ().IsTargetItem ());
			}
		}

		// 배경사이즈 조사
		SetBackgroudSize ();
	}

	/// <summary>
	/// Child rows are those whose parent item code and parent tree grade match this row. Exactly
	/// two are needed; any other count returns null and leaves the row unlinked.
	/// </summary>
	List<NavigatorTreeEntry> GetMaterials(NavigatorTreeEntry targetItem, List<NavigatorTreeEntry> materials)
	{
		List<NavigatorTreeEntry> items = materials.FindAll (x => 
			x.GetTreeItem() != null
			&& x.GetTreeItem().highTreeItemCode == targetItem.GetTreeItem().item.code
			&& x.GetTreeItem().highTreeTreegrade == targetItem.GetTreeItem().treeGrade
		);
			
		// When more than two match, one row is kept per distinct item code among rows not yet
		// used, and each kept row is marked used so no later parent takes it.
		if (items != null && items.Count > 2) {
			List<NavigatorTreeEntry> newItems = new List<NavigatorTreeEntry> ();
			foreach (NavigatorTreeEntry item in items) {
				if (!newItems.Exists(x=>x.GetTreeItem().item.code == item.GetTreeItem().item.code) && !item.IsUsedMateiral) {
					item.IsUsedMateiral = true;
					newItems.Add (item);
				}
			}
			items.Clear ();
			items = newItems;
		}

		if (items == null || items.Count != 2) {
			return null;
		} else {
			return items;
		}
	}
		
	/// <summary>
	/// Runs the whole layout again with the stored recipe, including the sort and the linking.
	/// </summary>
	public void UpdateCurrentMap()
	{
		if (latestRecipe == null) {
			return;
		}

		if (latestRecipe.materials == null) {
			return;
		}
		UpdateMaterials (latestRecipe);
	}


	void SetBackgroudSize()
	{
		int height = 0;
		int width = 0;

		int longestWidth = GetLongestWidth ();

		// A pickable target adds one row of height.
		if (latestRecipe.isPickableTarget) 
		{
			height += perHeight;
		}
		
		// Example: a pickable target and 6 materials → 20 + 5·20 + 7 = 127, which fits without a
		// scrollbar. With 16 materials the height is 327, so it is capped at 300 and 20 px is
		// added to the width for the scrollbar.
		int nCount = latestRecipe.materials.Count - 1; 
		height += nCount * perHeight;

		height += bottomMargin;

		// Each layout scrolls back to the top.
		scrollView.verticalScrollBar.value = 0.0f;
		if (height > maxHeight) {
			scrollbar.SetActive (true);
			scrollView.enabled = true;
			width = longestWidth + rightMargin + rightScrollBarWidth;
			height = maxHeight;
		} else {
			scrollbar.SetActive (false);
			scrollView.enabled = false;
			width = longestWidth + rightMargin;
		}

		if (width < minWidth) {
			width = minWidth;
		}
		background.SetDimensions (width, height);
		if (!background.gameObject.activeSelf) {
			background.gameObject.SetActive (true);
		}
		background.ResizeCollider ();
		scrollView.gameObject.transform.localPosition = Vector3.zero;
	}

	int GetLongestWidth()
	{
		int longestWidth = 0;

		for (int i = 0; i < entrties.Count; i++) 
		{
			NavigatorTreeEntry item = entrties [i];
			if (item.GetTreeItem () != null) {
				int currentWidth = 0;
				// Grade 0 gets the same 15 px indent as grade 1. For example, grade 3 with a 120
				// px description → 3·15 + 120 = 165.
				if (item.GetTreeItem ().treeGrade == 0) {
					currentWidth = treeGradeFrontWidth + item.GetDescWidth ();
				} else {
					currentWidth = item.GetTreeItem ().treeGrade * treeGradeFrontWidth + item.GetDescWidth ();
				}
					
				if (longestWidth <= currentWidth) {
					longestWidth = currentWidth;
				}
			}
		}
		return longestWidth;
	}
}
