/*
 * Manages one side of a book-style page that shows text or a picture. Init picks the left or right
 * root from the page type and finds the title, content and image blocks under it. It then shows
 * exactly one block according to the style. Update writes the text and can load a character's
 * default skin into the image block. ChangePic swaps in a downloaded picture and captions it. Init
 * must run before any other member, since each one uses the widgets it finds.
 */
using System;
using UnityEngine;




public class Page
{ 

    #region const
    /// <summary>
    /// Character id 0 means no profile image; Update skips the image then.
    /// </summary>
    private const int   CHARACTER_PROFILE_NONE = 0;
    #endregion

    #region Field
    UILabel title;
    UILabel title_content;
    UILabel content;

    UILabel labelLoading;

    GameObject image;
    UITexture image_texture;
    UILabel image_label;

    PageType pageType;

    GameObject deco;
    GameObject BG;
    
    #endregion



    #region Public_Method
    public void Init(GameObject page, PageType pageType, PageStyleType type)
    {
        this.pageType = pageType;

        title = page.transform.FindChild(string.Format("{0}/Type_0", GetPageType())).GetComponent<UILabel>();
        // The title block's first child holds the body text shown under the title in the Full
        // style.
        title_content = title.transform.GetChild(0).GetComponent<UILabel>();
        content = page.transform.FindChild(string.Format("{0}/Type_1", GetPageType())).GetComponent<UILabel>();
        image = page.transform.FindChild(string.Format("{0}/Type_2", GetPageType())).gameObject;
        image_texture = image.transform.FindChild("CharacterProfile").GetComponent<UITexture>();
        image_label = image.transform.FindChild("Title").GetComponent<UILabel>();
        deco = image.transform.FindChild("Deco").gameObject;
        BG = image.transform.FindChild("BG").gameObject;
        labelLoading = image.transform.FindChild("LoadingLabel").GetComponent<UILabel>();

        // Every piece of the image block starts hidden; ChangePic or SetCharProfileImg turns on
        // the pieces each one needs.
        image.GetComponent<UISprite>().enabled = false;
        image_texture.gameObject.SetActive(false);
        image_label.gameObject.SetActive(false);
        deco.SetActive(false);
        BG.SetActive(false);

        labelLoading.text = LocalizationDB.Dynamic("사진로딩시도");

        // Full shows only the title block, OnlyContent only the content block, and Image only the
        // image block. Any other style leaves visibility as the prefab has it.
        switch (type)
        {
            case PageStyleType.Full:
                title.gameObject.SetActive(true);
                content.gameObject.SetActive(false);
                image.gameObject.SetActive(false);
                break;
            case PageStyleType.OnlyContent:
                title.gameObject.SetActive(false);
                content.gameObject.SetActive(true);
                image.gameObject.SetActive(false);
                break;
            case PageStyleType.Image:
                title.gameObject.SetActive(false);
                content.gameObject.SetActive(false);
                image.gameObject.SetActive(true);
                break;
            default:
                break;
        }
    }

    public void Update(string  str_title, string str_content, int characterId = CHARACTER_PROFILE_NONE)
    {
        SetContent(str_content);
        SetTitle(str_title);

        // Text is written on every call, but the profile image changes only for a non-zero id.
        if (characterId != CHARACTER_PROFILE_NONE)
            SetCharProfileImg(characterId);
    }

    public void ChangePic(string imageName, Texture2D texture)
    {
        // On a null texture only the loading label changes to the failure text; all other widgets
        // keep their state.
        if (texture == null)
        {
            labelLoading.text = LocalizationDB.Dynamic("사진로딩실패");
            return;
        }

        BG.SetActive(false);
        image.GetComponent<UISprite>().enabled = false;
        image_texture.gameObject.SetActive(true);

        image_texture.mainTexture = texture;
        // Pictures use 391×425 with the deco raised 25, while character profiles use 340×340 with
        // the deco at the origin.
        image_texture.SetDimensions(391, 425);
        deco.SetActive(true);
        deco.transform.localPosition = new Vector3(0, 25, 0);

        // Names containing either substring get no caption; any other name is used as a
        // localization key for the caption.
        if (imageName.Contains("Lobby_Scenario_Nadja_Rulebook_Pic") == true || imageName.Contains("Interview_") == true)
        {
            image_label.gameObject.SetActive(false);
        }
        else
        {
            if(image_label.gameObject.activeSelf == false)
                image_label.gameObject.SetActive(true);
            image_label.text = LocalizationDB.Dynamic(imageName);
        }
        
        
    }

    public UITexture texture
    {
     get
        {
            return image_texture;
        }
    }

    public void Clear()
    {
        SetContent(string.Empty);
        SetTitle(string.Empty);
    }

    /// <summary>
    /// Only drops the texture reference from the widget; the Texture2D object itself is left as is.
    /// </summary>
    public void DiposeTex()
    {
        image_texture.mainTexture = null;
    }
    #endregion

    #region private_Methods
    string GetPageType()
    {
        if (pageType == PageType.NONE)
            return string.Empty;

        // Any type other than NONE and LEFT maps to the right page.
        return pageType == PageType.LEFT ? "Page_Left" : "Page_Right" ;
    }

    void SetTitle(string str_title)
    {
        title.text = MakeColorText(str_title);
    }

    void SetContent(string str_content)
    {
        // The same text goes to both body labels, so whichever one the style shows has it.
        title_content.text = MakeColorText(str_content);
        content.text = MakeColorText(str_content);
    }

    string MakeColorText(string text)
    {
        // Wraps the text in an NGUI color tag that ends with [-], so "Hi" becomes "[2D2012]Hi[-]".
        return string.Format("[2D2012]{0}[-]", text);
    }

    void SetCharProfileImg(int characterId = CHARACTER_PROFILE_NONE)
    {
        BG.SetActive(true);
        deco.SetActive(true);
        image.GetComponent<UISprite>().enabled = true;
        image_texture.gameObject.SetActive(true);


        CharacterClassData charData = GameDB.character.Find(characterId);
        // Uses the character's default skin as the texture; the caption is hidden below.
        image_texture.mainTexture = charData.DefaultSkin;
        deco.transform.localPosition = Vector3.zero;
        image_texture.SetDimensions(340, 340);

        if (image_label.gameObject.activeSelf == true)
            image_label.gameObject.SetActive(false);
    }

    #endregion
}
