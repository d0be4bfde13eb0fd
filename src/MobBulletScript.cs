/*
 * Pooled enemy bullet: InitBullet must run first to find the particle player and park the bullet
 * hidden. Shoot places it at the gun point and turns it on. Update moves it each frame, and
 * hitting a "Finish" collider damages the hero and recycles it.
 */
using UnityEngine;

public class MobBulletScript : MonoBehaviour
{
    public int dmg;
    public AudioClip shootSound;
    public AudioClip hitSound;
    public Vector2 speed;
    private bool isShooting;
    private ParticleEffectPlayer effectHandle;
    public void InitBullet(int dmg,Vector2 spd)
    {
        effectHandle = GetComponentInChildren<ParticleEffectPlayer>();
        // Recycle here needs effectHandle, so the lookup just above must come first.
        recycle();
        this.dmg = dmg;
        speed = spd;
    }

    public void Shoot(Vector2 gunPoint)
    {
        transform.position = gunPoint;
        gameObject.SetActive(true);
        effectHandle.Play();
        isShooting = true;
    }

    public void recycle()
    {
        // Parks the bullet 99 units up, out of the play area, while it waits to be shot again.
        transform.position = Vector3.up * 99f;
        effectHandle.Stop();
        isShooting = false;
        gameObject.SetActive(false);
    }
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (isShooting)
        {
            // The step is not scaled by frame time, so speed is a distance per frame; e.g. (0,
            // -0.1) moves the bullet 6 units per second at 60 fps.
            Vector3 sp3 = speed;
            transform.position += sp3;
        }
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only colliders tagged "Finish" react; the hit effect, hero damage and sound all use the
        // bullet's position before recycle moves it away.
        if (collision.tag == "Finish")
        {
            HitEffectManager.instance.PlayHitWallRange(transform.position);
            HeroController.instance.takeDamage(dmg,transform);
            SoundManager.instance.PlayShootWall(transform);
            recycle();
        }
    }
}
