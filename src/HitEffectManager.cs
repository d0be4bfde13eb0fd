/*
 * Plays short visual effects and floating combat text. Most effects are spawned by name from the
 * PoolManager pool "sfxPool", placed at a position, often given a random Z spin, and despawned
 * after a fixed delay. Damage, heal and block numbers are TextUI objects from "UIObjPool". They
 * are parented to the "textCanvas" canvas, scaled with DOTween, and returned to the pool when the
 * tween completes. A static instance is set in Start so other code can reach these methods. The UI
 * camera and canvas are also found by name there.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using PathologicalGames;
using Spine.Unity;
using Spine;

public class HitEffectManager : MonoBehaviour {

    public GameObject hitEffectPrefab;
    public GameObject dieEffectPrefab;
    public GameObject explodeEffectPrefab;
    public GameObject bulletFadeEffectPrefab;

    public static HitEffectManager instance = null;

	public RectTransform healTran;

	private Canvas canvas;
	Camera uiCamera;

	void Start() {
        
        // Both lookups depend on scene objects named exactly "UI Camera" and "textCanvas".
        uiCamera = GameObject.Find ("UI Camera").GetComponent<Camera> ();
        canvas = GameObject.Find ("textCanvas").GetComponent<Canvas> ();
        //make sure only one instance of this class
        if (instance == null) {
            instance = this;
        } else {
            // A second copy only logs an error. It is not assigned, and it is not destroyed.
            Debug.LogError ("there is more than one instance of HitEffectManager");
        }
    }

    public void PlayMobSpawn(Vector3 pos)
    {
        Transform go = PoolManager.Pools["sfxPool"].Spawn("chuxian");
        go.transform.position = pos;
        // Random.Range(0, 1f) times 360 gives a random Z rotation from 0 to 360 degrees.
        go.transform.rotation = Quaternion.Euler(new Vector3(0, 0, Random.Range(0, 1f) * 360f));
        PoolManager.Pools["sfxPool"].Despawn(go, 0.5f);
    }

    public void PlayHitWallRange(Vector3 pos)
    {
        Transform go = PoolManager.Pools["sfxPool"].Spawn("Hit_fangyu");
        go.transform.position = pos;
        PoolManager.Pools["sfxPool"].Despawn(go, 0.5f);
    }

    public void PlayEnergyParticle(Transform target)
    {
        Transform go = PoolManager.Pools["sfxPool"].Spawn("Fx_NengLiang_blast");
        go.transform.position = target.position;
        // The effect is parented to the target so it follows it. Passing the pool's transform to
        // Despawn returns the effect under the pool when it is despawned.
        go.transform.SetParent(target);
        PoolManager.Pools["sfxPool"].Despawn(go, 0.5f, PoolManager.Pools["sfxPool"].transform);
    }

    public void PlayHitWallMere(Vector3 pos)
    {
        Transform go = PoolManager.Pools["sfxPool"].Spawn("hit_last");
        go.transform.position = pos;
        PoolManager.Pools["sfxPool"].Despawn(go, 0.5f);
    }

	public void PlayHitEffect(Vector3 pos)
    {
        Transform go = PoolManager.Pools["sfxPool"].Spawn("Hit_a");
        go.transform.position = pos;
        go.transform.rotation = Quaternion.Euler(new Vector3(0, 0, Random.Range(0, 1f) * 360f));
        PoolManager.Pools["sfxPool"].Despawn(go, 0.5f);
    }

    public void PlayHitEffect(Vector3 pos, Transform prefab)
    {
        // Spawns from a prefab rather than a name, and stays a little longer at 0.8 seconds.
        Transform go = PoolManager.Pools["sfxPool"].Spawn(prefab, pos, Quaternion.identity);
        go.transform.position = pos;
        go.transform.rotation = Quaternion.Euler(new Vector3(0, 0, Random.Range(0, 1f) * 360f));
        PoolManager.Pools["sfxPool"].Despawn(go, 0.8f);
    }

    public void PlayRunDustEffect(Transform tgt)
    {
        Transform go = PoolManager.Pools["sfxPool"].Spawn("fx_dust");
        go.transform.position = tgt.position;
        go.parent = tgt;
        PoolManager.Pools["sfxPool"].Despawn(go, 0.5f, PoolManager.Pools["sfxPool"].transform);
    }

    public void PlayBlockEffect(Vector3 pos)
    {
        Transform go = PoolManager.Pools["sfxPool"].Spawn("Hit_b");
        go.transform.position = pos;
        go.transform.rotation = Quaternion.Euler(new Vector3(0, 0, Random.Range(0, 1f) * 360f));
        PoolManager.Pools["sfxPool"].Despawn(go, 0.5f);
    }

	public void PlayMobDieEffect(Vector3 pos)
	{
		Transform go = PoolManager.Pools["sfxPool"].Spawn("xiaoshi");
		go.transform.position = pos;
		PoolManager.Pools["sfxPool"].Despawn(go, 0.5f);
	}

	public void PlayBossDieEffect(Vector3 pos)
	{
		Transform go = PoolManager.Pools["sfxPool"].Spawn("xiaoshi_boss");
		go.transform.position = pos;
		PoolManager.Pools["sfxPool"].Despawn(go, 0.5f);
	}

    public void PlaySheepDieEffect(Vector3 pos)
    {
        Transform go = PoolManager.Pools["sfxPool"].Spawn("xiaoshi_sheep");
        go.transform.position = pos;
        PoolManager.Pools["sfxPool"].Despawn(go, 0.5f);
    }

    public void PlayBoss1DieEffect(Vector3 pos)
    {
        Transform go = PoolManager.Pools["sfxPool"].Spawn("xiaoshi_boss");
        go.transform.position = pos;
        PoolManager.Pools["sfxPool"].Despawn(go, 0.5f);
    }
	internal void PlayAbsorbEffect(Vector3 pos)
	{
		Transform go = PoolManager.Pools ["sfxPool"].Spawn ("Fx_XiShouFaQiu");
		go.transform.position = pos;
		PoolManager.Pools["sfxPool"].Despawn(go, 0.5f);
	}

	public void playEffect(Vector3 pos, GameObject effect)
    {
        // Unlike the pooled methods, this creates a plain instance, and nothing here despawns or
        // destroys it.
        GameObject go = GameObject.Instantiate(effect);
        go.transform.position = pos;
        go.transform.rotation = Quaternion.Euler(new Vector3(0, 0, Random.Range(0, 1f) * 360f));
    }

    public void PlayParticleEffect(Vector3 pos, ParticleEffectPlayer effect)
    {
        // Detaching first lets the effect outlive its parent. It is destroyed after its own
        // GetDuration, which is -1 for looping systems.
        effect.transform.parent = null;
        effect.Play();
        Destroy(effect.gameObject, effect.GetDuration());
    }

    public void PlayParticleEffect(Vector3 pos, string effectname)
    {
        Transform go = PoolManager.Pools["sfxPool"].Spawn(effectname);
        go.transform.position = pos;
        go.transform.rotation = Quaternion.Euler(new Vector3(0, 0, Random.Range(0, 1f) * 360f));
        PoolManager.Pools["sfxPool"].Despawn(go, 0.9f);
    }

    public void PlayParticleEffect(Vector3 pos, string effectname, float delay)
    {
        StartCoroutine(_PlayParticleEffect(pos, effectname, delay));
    }
    
    IEnumerator _PlayParticleEffect(Vector3 pos, string effectname, float delay)
    {
        // The coroutine runs on this component, so disabling or destroying the manager cancels any
        // effect still waiting.
        yield return new WaitForSeconds(delay);
        Transform go = PoolManager.Pools["sfxPool"].Spawn(effectname);
        go.transform.position = pos;
        PoolManager.Pools["sfxPool"].Despawn(go, 0.9f);
    }

    public void PlayBulletCancelEffect(Vector3 pos, ParticleEffectPlayer effect)
    {
        if (effect == null) {
            return;
        }
        // Detached and moved to the hit point, then played through PlayOnce, which stops emission
        // after GetDuration.
        effect.transform.parent = null;
        effect.transform.position = pos;
        effect.PlayOnce ();
    }


	public void PlayHealNumber(int amount) {

        Transform textObj = PoolManager.Pools["UIObjPool"].Spawn("TextUI");
		Text textScript = textObj.GetComponent<Text> ();
		textScript.fontSize = 25;
		textScript.text = "+" + amount + string.Empty;

		textScript.color = Color.green;

		textObj.SetParent(canvas.transform);

		textObj.position = healTran.position;
		// Grows from 0.1 to 1.2 over 0.9 seconds. The scale is reset to 1 before despawning so the
		// next reuse starts clean.
		textObj.localScale = Vector3.one * 0.1f;
		textObj.DOScale (1.2f, 0.9f).OnComplete(delegate () {
            textObj.localScale = Vector3.one;
            PoolManager.Pools["UIObjPool"].Despawn(textObj);
        });
	}

    public void PlayDamgeNumber(Transform tran, int dmg)
    {
        // Converts the target's world position to screen space with the main camera and lifts it
        // 40 pixels. It then maps that point back onto the canvas plane through the UI camera.
        Vector2 pos = RectTransformUtility.WorldToScreenPoint(Camera.main, tran.position) + Vector2.up * 40f;
        Vector3 posdst = Vector3.zero;
        RectTransformUtility.ScreenPointToWorldPointInRectangle(canvas.GetComponent<RectTransform>(), pos, uiCamera, out posdst);
        
        Transform textObj = PoolManager.Pools["UIObjPool"].Spawn("TextUI");
        Text textScript = textObj.GetComponent<Text>();
        textScript.fontSize = 25;
        textScript.color = Color.white;
        textScript.text = "-" + dmg + string.Empty;
        textObj.SetParent(canvas.transform);

        // Random jitter of ±0.15 on x and -0.1 to 0.05 on y keeps repeated hits from stacking
        // exactly.
        textObj.position = posdst + new Vector3(Random.Range(-0.15f, 0.15f), Random.Range(-0.1f, 0.05f), 0);
        textObj.localScale = Vector3.one * 1.2f;
        textObj.DOScale(0.7f, 0.2f).OnComplete(delegate () {
            textObj.localScale = Vector3.one;
            PoolManager.Pools["UIObjPool"].Despawn(textObj);
        });
    }

    public void PlayDamgeNumber(Transform tran, int dmg, Color color)
    {
        Vector2 pos = RectTransformUtility.WorldToScreenPoint(Camera.main, tran.position) + Vector2.up * 50f;
        Vector3 posdst = Vector3.zero;
        RectTransformUtility.ScreenPointToWorldPointInRectangle(canvas.GetComponent<RectTransform>(), pos, uiCamera, out posdst);

        Transform textObj = PoolManager.Pools["UIObjPool"].Spawn("TextUI");
        Text textScript = textObj.GetComponent<Text>();
        textScript.fontSize = 25;
        textScript.text = "-" + dmg + string.Empty;
        textScript.color = color;
        // Sets the Text color and also passes the same color to the TextCtrl on the pooled object.
        textObj.GetComponent<TextCtrl>().SetColor(color);


        textObj.SetParent(canvas.transform);

        textObj.position = posdst + new Vector3(Random.Range(-0.15f, 0.15f), Random.Range(-0.1f, 0.05f), 0);
        float duration = 0.4f;
        // Red numbers start larger, 1.8 against 1.2, and shrink to 0.9 in 0.4 seconds. Other
        // colors shrink over 0.5 seconds.
        if (color == Color.red) {
            textObj.localScale = Vector3.one * 1.8f; 
            duration = 0.4f;
        } else {
            textObj.localScale = Vector3.one * 1.2f;       
            duration = 0.5f;
        }
        
        textObj.DOScale(0.9f, duration).OnComplete(delegate () {
            textObj.localScale = Vector3.one;
            PoolManager.Pools["UIObjPool"].Despawn(textObj);
        });
    }

    public void PlayHitBlockText(Transform tran)
    {
        Vector2 pos = RectTransformUtility.WorldToScreenPoint(Camera.main, tran.position) + Vector2.up * 40f;
        Vector3 posdst = Vector3.zero;
        RectTransformUtility.ScreenPointToWorldPointInRectangle(canvas.GetComponent<RectTransform>(), pos, uiCamera, out posdst);

        Transform textObj = PoolManager.Pools["UIObjPool"].Spawn("TextUI");
        Text textScript = textObj.GetComponent<Text>();
        textScript.fontSize = 25;
        textScript.color = Color.white;
        textScript.text = "block";
        textObj.SetParent(canvas.transform);

        // Unlike the damage numbers, the block text gets no random jitter.
        textObj.position = posdst;
        textObj.localScale = Vector3.one * 0.9f;
        textObj.DOScale(0.7f, 0.2f).OnComplete(delegate () {
            textObj.localScale = Vector3.one;
            PoolManager.Pools["UIObjPool"].Despawn(textObj);
        });
    }
}
