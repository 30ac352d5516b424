/*
 * Spawns one particle effect per kind of weapon attack under this object and replays the matching
 * effect at a requested size, then plays the weapon's sound. Bind must run once before Play,
 * because it creates the seven ScaleParticle wrappers that Play dispatches to. Each wrapper
 * records the original scale, start size and start speed of every particle system in its effect.
 * Each play therefore scales from those recorded values rather than from the result of the
 * previous play.
 */
using UnityEngine;
using BlackSurvival;
using BlackSurvival.Model;

public class ParticleScaleManager : MonoBehaviour
{
    private ScaleParticle Attack_Gun;
    private ScaleParticle Attack_Bow;
    private ScaleParticle Attack_Punch;
    private ScaleParticle Attack_stab;
	private ScaleParticle Attack_blunt;
	private ScaleParticle Attack_blade;
	private ScaleParticle Attack_Throw;

    private ScaleParticle scaleParticle;
    private ParticleSystem selectParticle;

    public void Bind()
    {
        Attack_Gun = BindParticle("Gun");
        Attack_Bow = BindParticle("Bow");
        // The loaded prefab names differ from the field names in places: the punch effect loads
        // "Hand" and the blade effect loads "Cut".
        Attack_Punch = BindParticle("Hand");
        Attack_stab = BindParticle("Stab");
        Attack_blunt = BindParticle("Blunt");
        Attack_blade = BindParticle("Cut");
        Attack_Throw = BindParticle("Throw");

        // Only the blade effect is moved, to 60 units along local x; the other effects keep the
        // position they were instantiated with.
        Attack_blade.ModifyPos(new Vector3(60f, 0f, 0f));
    }

    private ScaleParticle BindParticle(string name)
    {
        // Reparenting and resetting localScale to one happen before the wrapper is built, so the
        // scales it records as originals are the ones under this object.
        GameObject temp = (GameObject)Instantiate(ModelEncoder.LoadParticleSystem(name));
        temp.transform.SetParent(transform);
        temp.transform.localScale = Vector3.one;
        temp.name = name;
        return new ScaleParticle(temp.GetComponent<ParticleSystem>());
    }

    /// <summary>
    /// NONE shares the punch effect with PUNCH; a type with no case here plays no particle but
    /// still plays its sound.
    /// </summary>
    public void Play(WeaponType type ,float scale)
    {
        switch (type)
        {
            case WeaponType.GUN:
                Attack_Gun.Play(scale);
                break;

            case WeaponType.BOW:
                Attack_Bow.Play(scale);
                break;

            case WeaponType.NONE:
            case WeaponType.PUNCH:
                Attack_Punch.Play(scale);
                break;

            case WeaponType.BLUNT:
                Attack_blunt.Play(scale);
                break;

            case WeaponType.BLADE:
                Attack_blade.Play(scale);
                break;

            case WeaponType.THROW:
                Attack_Throw.Play(scale);
                break;

            case WeaponType.STAB:
                Attack_stab.Play(scale);
                break;
        }

       SoundManager.Instance.PlaySoundFX(type.GetSoundFXType());
    }

    private class ScaleParticle
    {
        private ParticleSystem mainParticle;
        private ParticleSystem[] particleSystems;
        private Vector3[] originScales;
        private float[] originStartSize;
        private float startSpeed = 1f;
        private float[] originStartSpeed;

        public ScaleParticle(ParticleSystem mainParticle)
        {
            this.mainParticle = mainParticle;
            // The three arrays that follow are index-aligned with particleSystems, which covers
            // the root system and all of its descendants.
            particleSystems = mainParticle.GetComponentsInChildren<ParticleSystem>();
            originScales = new Vector3[particleSystems.Length];
            originStartSize = new float[particleSystems.Length];
            originStartSpeed = new float[particleSystems.Length];

            for (int i = 0; i < particleSystems.Length; i++)
            {
                Vector3 temp = particleSystems[i].transform.localScale;
                originScales[i] = temp;
                originStartSize[i] = particleSystems[i].startSize;
                originStartSpeed[i] = particleSystems[i].startSpeed;
            }
        }

        public void Play(float scale)
        {
            // Restoring the originals first keeps each result independent of earlier calls.
            // Scaling (1,2,3) by 2 gives (2,4,6) on every play rather than (4,8,12) on the second.
            ResetScale();
            for (int i = 0; i < particleSystems.Length; i++)
            {
                ParticleSystem temp = particleSystems[i];
                float ScaleValeX = temp.gameObject.transform.localScale.x * scale,
                        ScaleValueY = temp.gameObject.transform.localScale.y * scale,
                        ScaleValueZ = temp.gameObject.transform.localScale.z * scale;
                temp.transform.localScale = new Vector3(ScaleValeX, ScaleValueY, ScaleValueZ);
                // avg is the mean of the new scale axes. For origin (1,2,3) and scale 2 it is
                // (2+4+6)/3 = 4, so start speed and the freshly reset start size both become four
                // times their originals.
                float avg = (temp.transform.localScale.x + temp.transform.localScale.y + temp.transform.localScale.z) / 3;
                // Speed is taken from the recorded original rather than multiplied in place,
                // because ResetScale does not restore startSpeed.
                temp.startSpeed = originStartSpeed[i] * avg;
                temp.startSize *= avg;
            }

            mainParticle.Play();
        }

        public void ModifyPos(Vector3 vec)
        {
            this.mainParticle.transform.localPosition = vec;
        }

        /// <summary>
        /// 개별적으로 지저분하게 재생되었을 때 스케일이 뻥튀기되는 것을 방지하기 위함
        /// </summary>
        private void ResetScale()
        {
            for (int i = 0; i < particleSystems.Length; i++)
            {
                particleSystems[i].transform.localScale = new Vector3(originScales[i].x, originScales[i].y, originScales[i].z);
                particleSystems[i].startSize = originStartSize[i];
            }
        }
    }
}
