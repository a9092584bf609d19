/*
 * Reuses a fixed pool of Particle objects in round-robin order. Each call resets up to Amount
 * particles, places them at Pos, points them at Target, scales them, gives them the chosen sprite,
 * spreads their rotation around the circle and activates them.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIParticleHandler : MonoBehaviour 
{
    public static UIParticleHandler Instance;

    public enum sprites { Coin, Diamond, Star, Trash };

    public Sprite Coin;
    public Sprite Diamond;
    public Sprite Star;
    public Sprite Trash;

    public Particle[] Particles;
    /// <summary>
    /// The next pool slot to use; it wraps to 0 after the last slot, so a large burst reuses the
    /// earliest particles.
    /// </summary>
    public int CurrentParticle;

    void Awake()
    {
        Instance = this;
    }

    public void ShowParticles(sprites spr, int Amount, Vector2 Pos, Transform Target, float Scale = 1f)
    {
        for (int i = 0; i < Amount; i++)
        {
            // Integer division: an Amount of 12 gives 30 degrees, and 7 gives 51 rather than
            // 51.43. An Amount of 0 skips the loop, so there is no division by zero.
            float angle = 360 / Amount;

            // Compares i, not CurrentParticle, so at most Particles.Length particles are shown per
            // call.
            if(i < Particles.Length)
            {
                Particles[CurrentParticle].Reset();

                Particles[CurrentParticle].Tr.position = Pos;
                Particles[CurrentParticle].Target = Target;
                Particles[CurrentParticle].Tr.localScale = new Vector3(Scale, Scale, Scale);

                if (spr == sprites.Coin)
                    Particles[CurrentParticle].img.sprite = Coin;

                if (spr == sprites.Diamond)
                    Particles[CurrentParticle].img.sprite = Diamond;

                if (spr == sprites.Star)
                    Particles[CurrentParticle].img.sprite = Star;

                if (spr == sprites.Trash)
                    Particles[CurrentParticle].img.sprite = Trash;

                // Spacing uses the pool slot index rather than i, plus a jitter from
                // Range(-10,10), which yields -10 to 9 degrees.
                Particles[CurrentParticle].Tr.Rotate(0, 0, (angle * (CurrentParticle + 1)) + Random.Range(-10,10));

                Particles[CurrentParticle].gameObject.SetActive(true);
                CurrentParticle += 1;
            }

            if (CurrentParticle >= Particles.Length)
                CurrentParticle = 0;
        }
    }
}
