/*
 * Sizes the material list popup. The grid is rebuilt from a recipe, and the widest label it
 * returns sets the background width. The row count sets the height, which is clamped with a
 * scrollbar past maxHight.
 */
using UnityEngine;

public class NavigatorMaterialList : MonoBehaviour {
    const int minWidth = 277;
    const int maxHight = 300;
    const int leftMargin = 60;
    const int bottomMargin = 30;

    public GameObject prefabNaviMateiral;
    public UISprite background;
    public NavigatorMaterialsGrid materialsGrid;
    public UIScrollView scrollView;
    public GameObject scrollbar;
    public BoxCollider2D scollcollider;

    /// <summary>
    /// Kept from the last UpdateMaterials so UpdateCurrentMap can resize without a recipe.
    /// </summary>
    int materialCount;

    void Awake() {
        materialsGrid.Init(prefabNaviMateiral);
    }

    public void UpdateMaterials(NavigatorRecipe recipe) {
        // recipe.materials must be non-null here, because its Count is read right after the grid
        // call.
        int materialWidth = materialsGrid.CreateMateirals(recipe.materials);
        int width = materialWidth + leftMargin;
        materialCount = recipe.materials.Count;
        SetBackgroudSize(width, materialCount);

    }

    public void UpdateCurrentMap() {
        int materialWidth = materialsGrid.UpdateCurrentMap() + leftMargin;
        SetBackgroudSize(materialWidth, materialCount);
    }

    void SetBackgroudSize(int width, int count) {
        // Height = cellHeight × count + 30. With cellHeight 60 and 5 rows that is 330, which
        // exceeds 300, so height clamps to 300 and scrolling turns on. With 4 rows it is 270 and
        // scrolling stays off.
        int hight = (int)materialsGrid.cellHeight * count + bottomMargin;
        // The scroll position resets to the top on every resize.
        scrollView.verticalScrollBar.value = 0;
        if(hight > maxHight) {
            scrollbar.SetActive(true);
            scrollView.enabled = true;
            hight = maxHight;
        } else {
            scrollView.enabled = false;
            scrollbar.SetActive(false);
        }

        // Width never drops below 277; the scroll collider is centered on half the width with a
        // fixed height of 300.
        if(width < minWidth) {
            width = minWidth;
        }

        scollcollider.offset = new Vector2(width * 0.5f, -145f);
        scollcollider.size = new Vector2(width, 300f);
        background.SetDimensions(width, hight);
    }
}
