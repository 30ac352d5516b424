/*
 * Static helpers that load textures, atlases, materials and particle prefabs from the
 * AssetBundleManager singleton. Each helper chooses the bundle by an EAssetBundleType name and the
 * asset by a passed or built name. The class also holds small conversions from a skin type to a
 * class number and from a string to an enum value.
 */
using System.Collections.Generic;
using UnityEngine;
using System;


public static class ModelEncoder
{
    public static Texture2D GetCutSceneTexture(int _Num)
    {
        // The number is zero-padded to four digits, so 7 loads Scenario_Cut_0007.
        return SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadFrom<Texture2D>(EAssetBundleType.CutScene.ToString(), string.Format("Scenario_Cut_{0:0000}", _Num));
    }

    public static Texture2D GetLobbyTexture(string TextureName)
    {
        return SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadFrom<Texture2D>(EAssetBundleType.BigSizeUi.ToString(), TextureName);
    }

    public static Texture2D GetMapBackGround()
    {
        return SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadFrom<Texture2D>(EAssetBundleType.BigSizeUi.ToString(), "Map_Back");
    }

    public static Texture2D LoadAssetBundleAtlasTextureObject(string _AtlasName)
    {
        return SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadFrom<Texture2D>(EAssetBundleType.Atlas.ToString(), _AtlasName);
    }

    public static UIAtlas LoadAssetBundleAtlasObject(string _AtlasName) {
        UIAtlas obj = SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadFrom<GameObject>(EAssetBundleType.TextAtlas.ToString(), _AtlasName).GetComponent<UIAtlas>();

        return obj;
    }

    public static Material LoadAssetBundleAtlasMaterial(string _AtlasName) {
        return SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadFrom<Material>(EAssetBundleType.Atlas.ToString(), _AtlasName);
    }
    
    public static GameObject LoadParticleSystem(string particleName)
    {
        return SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadFrom<GameObject>(EAssetBundleType.ParticleEffect.ToString(), particleName);
    }

    public static Texture2D LoadAssetBundleAtlasTexture(string _AtlasName) {
        // Only an atlas named exactly "Text" depends on the language: it is read from the
        // TextAtlas bundle as "Text_" followed by LocalizationDB.language. Every other name is
        // read from the Atlas bundle.
        if (_AtlasName.Equals("Text"))
            return SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadFrom<Texture2D>(EAssetBundleType.TextAtlas.ToString(), string.Format("{0}_{1}", _AtlasName, LocalizationDB.language)); 

        return SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadFrom<Texture2D>(EAssetBundleType.Atlas.ToString(), _AtlasName);        
    }

    public static List<Material> LoadAllAssetBundleParticleMaterial()
    {
        return SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadFormAll<Material>(EAssetBundleType.ParticleEffect.ToString());
    }

    public static int GetCharacterClassBySkinType( int _skinType )
    {
        // Integer division drops the last two digits, so skin type 305 gives class 3.
        return _skinType/100;
    }

    /// <summary>
    /// Extension form: it throws if T is not an enum, and returns the member whose name matches
    /// enumString exactly (case-sensitive). If nothing matches, it returns the value it was called
    /// on as the fallback.
    /// </summary>
    public static T ConvertToModel<T>(this T _converToModelType, string enumString)
    {
        if (!typeof(T).IsEnum)
            throw new Exception();

        foreach (T output in Enum.GetValues(typeof(T)))
        {
            if (output.ToString().Equals(enumString))
                return output;
        }

        return _converToModelType;
    }


    /// <summary>
    /// This form has no enum check, so a non-enum T makes Enum.GetValues throw ArgumentException.
    /// An unmatched name returns default(T), the enum's zero value.
    /// </summary>
    public static T ConvertToModel<T>(string enumString)
    {
     

        foreach (T output in Enum.GetValues(typeof(T)))
        {
            if (output.ToString().Equals(enumString))
                return output;
        }

        return default(T);
    }

}
