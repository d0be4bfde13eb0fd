/*
 * Drives a UI button whose fill bar climbs toward a target value and whose images switch between
 * normal, full and active looks. Update animates the fill and picks the state from it. A tap while
 * full or active enters the active look and calls the game manager's super mode. Start chooses the
 * fire or arcane sprite set from the player's current bullet.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GuoZaiButtonCtrl : MonoBehaviour, IPointerDownHandler, IEventSystemHandler
{
    private enum GuoZaiState
    {
        deactive,
        ready,
        active
    }

    public Sprite fireNormal;

    public Sprite fireFull;

    public Sprite fireActive;

    public Sprite arcaneNormal;

    public Sprite arcaneFull;

    public Sprite arcaneActive;

    public Image normal;

    public Image full;

    public Image active;

    public Image progress;

    /// <summary>
    /// Target fill, set through SetProgress; animProgress chases it each frame and is what the bar
    /// shows.
    /// </summary>
    public float realProgress;

    public float animProgress;

    private GuoZaiState state = GuoZaiState.ready;

    /// <summary>
    /// Fill added per frame, so the climb depends on frame rate: at 0.05, empty to full takes 20
    /// frames.
    /// </summary>
    public float animSpeed = 0.05f;

    private void Start()
    {
        realProgress = 0f;
        animProgress = 0f;
        // curBullet 0 selects arcane sprites and 1 fire; any other value leaves the Images'
        // sprites unchanged.
        if (GameContext.Instance.GetUserProfiles().curBullet == 0)
        {
            SwitchArcane();
        }
        else if (GameContext.Instance.GetUserProfiles().curBullet == 1)
        {
            SwitchFire();
        }
    }

    private void Update()
    {
        // Animation only moves upward; a lower target is not followed until clearPorgress resets
        // both values.
        if (animProgress < realProgress)
        {
            animProgress += animSpeed;
            if (animProgress > realProgress)
            {
                animProgress = realProgress;
            }
        }
        progress.fillAmount = animProgress;
        // Any fill below 1 drops back to normal, even from active; at full, the active state is
        // kept instead of reverting to ready.
        if (progress.fillAmount < 1f)
        {
            SwitchNormalState();
        }
        else if (state != GuoZaiState.active)
        {
            SwitchFullState();
        }
    }

    private void SwitchNormalState()
    {
        state = GuoZaiState.deactive;
        normal.enabled = true;
        progress.enabled = true;
        full.enabled = false;
        active.enabled = false;
    }

    private void SwitchFullState()
    {
        state = GuoZaiState.ready;
        normal.enabled = false;
        progress.enabled = true;
        full.enabled = true;
        active.enabled = false;
    }

    private void SwitchActiveState()
    {
        state = GuoZaiState.active;
        normal.enabled = false;
        full.enabled = false;
        progress.enabled = true;
        active.enabled = true;
    }

    public void SwitchFire()
    {
        normal.sprite = fireNormal;
        full.sprite = fireFull;
        active.sprite = fireActive;
    }

    public void SwitchArcane()
    {
        normal.sprite = arcaneNormal;
        full.sprite = arcaneFull;
        active.sprite = arcaneActive;
    }

    public void SetProgress(float value)
    {
        realProgress = value;
    }

    public void clearPorgress()
    {
        // Resets instantly without animation; the next Update then switches to the normal state.
        realProgress = 0f;
        animProgress = 0f;
        progress.fillAmount = 0f;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Taps in the deactive state are ignored; taps in ready or active both call
        // switchToSuperMode.
        if (state == GuoZaiState.ready || state == GuoZaiState.active)
        {
            SwitchActiveState();
            TestGameManager.instance.switchToSuperMode();
        }
    }
}
