/*
 * Ball launched by AdSkill. Shoot makes its body dynamic, pushes it upward and plays a sound. The
 * ball deactivates itself after two seconds, or on its first Brick hit, where it damages that
 * brick's BaseUnit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdSkillBullet : MonoBehaviour
{
    public AudioClip shootAudio;
    public AudioClip hitAudio;
    public int damge;
    Rigidbody2D rig;

    // Use this for initialization
    void Start()
    {
        rig = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    internal void Shoot()
    {
        // AdSkill activates and shoots a ball in the same frame, before Start has run, so the body
        // is fetched here when it is still missing.
        if (!rig)
        {
            rig = GetComponent<Rigidbody2D>();
        }
        rig.isKinematic = false;
        rig.AddForce(Vector3.up * 500);
        SoundManager.instance.PlayAt(transform.position, shootAudio);
        StartCoroutine(CleanUp());
    }

    IEnumerator CleanUp()
    {
        yield return new WaitForSeconds(2);
        // Deactivating the object on a hit also stops this coroutine, so the timeout only ends
        // balls that miss.
        gameObject.SetActive(false);

    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Brick")
        {
            // Every Brick-tagged object is expected to carry a BaseUnit, since the result is used
            // without a check.
            BaseUnit unit = collision.gameObject.GetComponent<BaseUnit>();
            HitEffectManager.instance.PlayParticleEffect(unit.transform.position, "Hit_GZ_Aoshu");
            unit.takeDamage(damge, unit.transform.position, false);
            SoundManager.instance.PlayAt(transform.position, hitAudio);
            this.gameObject.SetActive(false);
        }
    }
}
