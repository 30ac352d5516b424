/*
 * Asset bundles the game loads assets from; each member's name is the bundle's name.
 */
public enum EAssetBundleType
{
    Atlas,
    TextAtlas,
    BigSizeUi,
    CutScene,
    ParticleEffect,
}
