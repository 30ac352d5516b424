/*
 * Recycles a set of child UITextures among many logical sprites identified by string ids, growing
 * the set only when nothing can be reclaimed. A texture's name marks its state: "free" when idle,
 * "occupid" when attached to a ManagedSprite. GetTexture attaches an idle texture to an id. When
 * none is idle, SpriteGC detaches textures that are hidden or off camera, first saving their
 * visual state into the ManagedSprite so it is reapplied the next time that id asks for a texture.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class UITexturePool : MonoBehaviourInstance<UITexturePool>
{
    public Camera CullingCamera;
    Vector3 localLeftTop;
    Vector3 localRightBottom;

    public List<ManagedSprite> managedSpriteList;
    public List<UITexture> pool;

    private void Awake()
    {
        Init();

        CullingCamera = Camera.main;
        // Screen corners are converted to world space, then into camera-local space, then offset
        // by this pool's local position, giving bounds that IsOutOfCamera compares with the
        // children's local positions.
        Vector3 leftTop = CullingCamera.ScreenToWorldPoint(new Vector3(0, (float)Screen.height));
        Vector3 rightBottom = CullingCamera.ScreenToWorldPoint(new Vector3((float)Screen.width, 0));
        localLeftTop = CullingCamera.transform.InverseTransformPoint(leftTop) - transform.localPosition;
        localRightBottom = CullingCamera.transform.InverseTransformPoint(rightBottom) - transform.localPosition;
    }

    private void Init()
    {
        managedSpriteList = new List<ManagedSprite>();
        pool = new List<UITexture>();
        // Every child UITexture, including ones added by ExtendPool, is reset to free and
        // invisible; existing ManagedSprite entries are dropped with the old list.
        UITexture[] tempArray = gameObject.GetComponentsInChildren<UITexture>();
        pool.AddRange(tempArray);
        for (int i = 0; i < tempArray.Length; ++i)
        {
            tempArray[i].name = "free";
            tempArray[i].alpha = 0;
        }
    }

    public UITexture GetTexture(string id)
    {
        ManagedSprite content = null;
        content = managedSpriteList.Find(x => x.GetID() == id);
        // 최초로 요청하는 id였다면 생성하기
        if (content == null)
        {
            // A first request creates an entry with no saved state, so its first texture gets
            // default fields such as zero width and height and a null mainTexture.
            content = new ManagedSprite(id, null);
            managedSpriteList.Add(content);
        }
        // 텍스쳐가 없었다면 연결하기
        if (content.GetTexture() == null)
        {
            content.SetTexture(FindIdleSprite());
        }
        return content.GetTexture();
    }
    
    public void ReleaseAllTexture()
    {
        for (int index = 0; index < pool.Count; index++)
        {
            if (pool[index].GetComponent<UITweener>() != null)
            {
                pool[index].GetComponent<UITweener>().enabled = false;
                // DOKill(true) completes running DOTween tweens on the transform before killing
                // them.
                pool[index].transform.DOKill(true);
            }
            pool[index].alpha = 0;
        }
        Init();
    }

    private UITexture FindIdleSprite()
    {
        UITexture result = pool.Find(x => x.name == "free");
        if (result == null)
        {
            // A successful reclaim names at least one texture free, so the recursive call finds
            // one and goes no deeper.
            if (SpriteGC())
            {
                result = FindIdleSprite();
            }
            else
            {
                result = ExtendPool();
            }
        }
        return result;
    }

    // If is exist
    // Reset all control values
    // Return true
    // Else (not found)
    // Return false
    private bool SpriteGC()
    {
        // Only textures with a disabled TweenAlpha qualify; one without a TweenAlpha component is
        // not reclaimed, whatever its alpha or position.
        List<ManagedSprite> popUpFor = managedSpriteList.FindAll(x =>
                                                                x.GetTexture() != null
                                                                && x.GetTexture().GetComponent<TweenAlpha>() != null
                                                                && x.GetTexture().GetComponent<TweenAlpha>().enabled == false
                                                                && (x.GetTexture().alpha == 0 || IsOutOfCamera(x.GetTexture())));
        for (int i = 0; i < popUpFor.Count; ++i)
        {
            UITexture temp = popUpFor[i].GetTexture();
            // Alpha is zeroed before SetTexture(null) takes the snapshot, so the saved color
            // carries alpha 0 and the restored texture comes back invisible.
            temp.alpha = 0;
            temp.name = "free";
            popUpFor[i].SetTexture(null);
        }

        return (popUpFor.Count > 0);
    }

    private bool IsOutOfCamera(UITexture texture)
    {
        // Width and height are ints, so the halves use integer division; a 101-wide texture gives
        // 50.
        Vector2 halfSize = new Vector2(texture.width / 2, texture.height / 2);
        return (texture.transform.localPosition.x + halfSize.x < localLeftTop.x
                   || texture.transform.localPosition.x - halfSize.x > localRightBottom.x
                   || texture.transform.localPosition.y + halfSize.y < localRightBottom.y
                   || texture.transform.localPosition.y - halfSize.y > localLeftTop.y);
    }

    private UITexture ExtendPool()
    {
        // The new object is parented to this pool, so a later Init picks it up again from the
        // children.
        GameObject newGo = new GameObject("free");
        newGo.transform.parent = this.transform;
        newGo.transform.localScale = new Vector3(1, 1, 1);
        newGo.transform.localPosition = new Vector3(0, 0, 0);
        UITexture result = newGo.AddComponent<UITexture>();
        pool.Add(result);
        return result;
    }

    public class ManagedSprite
    {
        string id;

        public UITexture uiTexture;
        public Texture texture;
        public Material material;
        public Vector3 position;
        public int width;
        public int height;
        public Quaternion rotation;
        public Color color;

        public ManagedSprite(string id, UITexture uiTexture)
        {
            this.id = id;
            this.uiTexture = uiTexture;
        }
        public string GetID()
        {
            return id;
        }
        public UITexture GetTexture()
        {
            return uiTexture;
        }
        /// <summary>
        /// A non-null argument marks the texture occupied and applies the saved state; null saves
        /// the current texture's state and detaches it, so it needs a texture to be attached.
        /// </summary>
        public void SetTexture(UITexture uiTexture)
        {
            if (uiTexture != null)
            {
                uiTexture.name = "occupid";
                uiTexture.mainTexture = texture;
                uiTexture.material = material;
                uiTexture.transform.localPosition = position;
                uiTexture.SetDimensions(width, height);
                uiTexture.transform.localRotation = this.rotation;
                uiTexture.color = color;
            }
            else
            {
                this.texture = this.uiTexture.mainTexture;
                this.material = this.uiTexture.material;
                this.position = this.uiTexture.transform.localPosition;
                this.width = this.uiTexture.width;
                this.height = this.uiTexture.height;
                this.rotation = this.uiTexture.transform.localRotation;
                this.color = this.uiTexture.color;
            }
            this.uiTexture = uiTexture;
        }
    }
}
