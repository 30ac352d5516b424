/*
 * Renders one node of a crafting tree: an item label, a status icon and up to two material child
 * entries that are reparented under it. A builder calls InitTreeItem with the node's item and base
 * size, then AddMaterialEntries, then UpdateStatus. UpdateStatus picks the label and icon from
 * whether the item is owned or both materials are owned, then lays the children out. Heights add
 * up recursively, so the second material sits below the whole subtree of the first. Clear moves
 * the entry back under a given parent and drops its item, its child links and its flag.
 */
using UnityEngine;

/// <summary>
/// 제작 조합식 하나를 담당하는 Entry 오브젝트.
/// </summary>
public class NavigatorTreeEntry :  MonoBehaviour
{
#region Public
	public UILabel desc;
	public UISprite icon;
	public GameObject iconBg;
	
	public NavigatorTreeEntry materialEntry1;
	public NavigatorTreeEntry materialEntry2;
#endregion

#region variables
	NaviTreeItem treeItem;
	float baseWidth;
	float baseHeight;
	bool isDirty;
#endregion

#region Properties

	/// <summary>
	/// Only reads and writes the isDirty flag, which Clear resets to false.
	/// </summary>
	public bool IsUsedMateiral
	{
	    get{
            return isDirty;
        }
        set
        {
            isDirty = value;
        }   
	}
#endregion

#region public

    void Awake()
    {
        
    }

	public void Clear(GameObject originParent)
	{
        InitChild(originParent);
        
		treeItem = null;
		materialEntry1 = null;
		materialEntry2 = null;
		isDirty = false;
    }

	public int GetDescWidth()
	{
		return desc.width;
	}

	public NaviTreeItem GetTreeItem()
	{
		return treeItem;
	}

	/// <summary>
	/// Adds this entry's base height to the full heights of both material subtrees; for example,
	/// base 40 with two leaf materials of 40 each gives 120.
	/// </summary>
	public float GetTotalHeight()
	{
		float totalHeight = baseHeight;
		
		if(materialEntry1 != null)
            totalHeight += materialEntry1.GetTotalHeight();

        if(materialEntry2 != null)
            totalHeight += materialEntry2.GetTotalHeight();

		return totalHeight;
	}
	
	public Transform GetTransform()
	{
		return transform;
	}
#endregion

#region private
	
	/// <summary>
	/// Makeable needs both material entries present and both of their items owned.
	/// </summary>
	bool IsMakeable()
	{
		if(IsExistMaterial() && materialEntry1.treeItem.isHaveItem
			&& materialEntry2.treeItem.isHaveItem)
			return true;
				
        return false;
	}

	bool IsExistMaterial()
	{
		if(materialEntry1 != null && materialEntry2 != null)
			return true;
		return false;
	}
#endregion

#region Methods
    public void InitTreeItem(NaviTreeItem treeItem, int width, int height)
    {
    	this.treeItem = treeItem;
    	baseWidth = width;
    	baseHeight = height;
    }

	public void UpdateStatus(bool isPickableTarget, bool isTargetItem)
	{
		if(IsExistMaterial())
		{
			// With both materials present, the icon shows, tinted green, only when the item is
			// makeable.
			SetMakeable(IsMakeable(),treeItem.item.GetItemName(), treeItem.GetFieldDesc());
		}
		else
		{
			if(treeItem.isHaveItem)
			{
				// An owned leaf that is not a pickable target shows just the item name, with no
				// field text.
				if(false == isPickableTarget)
				{
					SetHave(treeItem.item.GetItemName(),null);
				}
				else 
				{
					SetHave(treeItem.item.GetItemName(), treeItem.GetFieldDesc());
				}
			}
			else
			{
				SetNoneHave(treeItem.item.GetItemName(), treeItem.GetFieldDesc());
			}
			
		}

		// For a target item that is not pickable, the icon, its background and the label are
		// hidden. Otherwise the background and label show, and the icon keeps the state set above.
		if(false == isPickableTarget && false != isTargetItem)
		{
			iconBg.gameObject.SetActive(false);
            icon.gameObject.SetActive(false);
            desc.gameObject.SetActive(false);
		}
		else
		{
			iconBg.gameObject.SetActive(true);
            desc.gameObject.SetActive(true);
		}

		UpdatePosition(isTargetItem);
	}

	public void AddMaterialEntries(NavigatorTreeEntry materialEntry1, NavigatorTreeEntry materialEntry2)
	{
		this.materialEntry1 = materialEntry1;
		this.materialEntry2 = materialEntry2;

		// Both fields are stored even when one is null, but children are reparented only when both
		// are given.
		if(materialEntry1 == null || materialEntry2 == null)
			return;
		
		MoveChild(materialEntry1.gameObject);
		MoveChild(materialEntry2.gameObject);
	}
    #endregion

	#region Implementation

	void InitChild(GameObject parent)
	{
		if(parent != null && gameObject != null)
		{
	        Transform transform = this.transform;
	        // Resets local position, rotation and scale after reparenting, so the entry sits at
	        // the new parent's origin, and takes the parent's layer.
	        transform.parent = parent.transform;
	        transform.localPosition = Vector3.zero;
	        transform.localRotation = Quaternion.identity;
	        transform.localScale = Vector3.one;

	        gameObject.layer = parent.layer;
		}
    }

	void MoveChild(GameObject go)
	{
		if(go != null && gameObject != null)
        {
	        Transform transform = go.transform;
	        transform.parent = this.transform;
	        transform.localPosition = Vector3.zero;
	        transform.localRotation = Quaternion.identity;
	        transform.localScale = Vector3.one;

	        go.layer = gameObject.layer;
        }
	}

	void SetMakeable(bool isMakeable, string itemName, string fields)
	{
		if(isMakeable)
		{
			icon.gameObject.SetActive(true);
            icon.color = new Color32(51, 255, 0, 255);
            desc.text = string.Format("{0} {1}",itemName, LocalizationDB.Dynamic("제작 가능"));
        }
        else
        {
        	icon.gameObject.SetActive(false);
        	if(string.IsNullOrEmpty(fields))
			{
				desc.text = itemName;
			}
			else
	        {
	            desc.text = string.Format("{0} : {1}", itemName, fields);
	        }
        }
    }

	void SetHave(string itemName, string fields)
	{
		icon.gameObject.SetActive(true);
		icon.color = new Color32(255, 255, 255, 255);

		if(string.IsNullOrEmpty(fields))
		{
			desc.text = itemName;
		}
		else
        {
            desc.text = string.Format("{0} : {1}", itemName, fields);
        }
	}

    void SetNoneHave(string itemName, string fields)
    {
    	// Unlike SetHave, the separator is written even when fields is empty.
    	icon.gameObject.SetActive(false);
        desc.text = string.Format("{0} : {1}", itemName, fields); 
    }

    public void SetPosition( Vector2 position)
    {
    	gameObject.transform.localPosition = position;
    }

    void UpdatePosition(bool isTargetItem)
    {
    	if(materialEntry1 == null || materialEntry2 == null)
    		return;

        // For the target item the stored base size is zeroed, so its materials start at its own
        // origin; later GetTotalHeight calls also see the zero.
        if (isTargetItem){
            baseWidth = 0;
            baseHeight = 0;
        }

    	// The second material is offset by the first subtree's total height. For example, base
    	// (100, 40) with a first subtree of 80 puts material 1 at (100, -40) and material 2 at
    	// (100, -120).
    	materialEntry1.SetPosition(new Vector2(baseWidth, -baseHeight));
        materialEntry2.SetPosition(new Vector2(baseWidth, -baseHeight - materialEntry1.GetTotalHeight()));
    }
	#endregion
}
