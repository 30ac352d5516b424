using UnityEngine;

public class LocalizationDataLoader : MonoBehaviour 
{
    public TextAsset bsLocalizationText = null;
    public LocalizationData localizationData = null;
}
