/*
 * Wraps a 2D trigger collider: sleep switches it off and action switches it on. Objects tagged
 * Brick that enter it have their BaseUnit looked up.
 */
using UnityEngine;
using UnityEngine.Events;
public class AreaTrigger : MonoBehaviour
{
    public delegate void actionDelegate(BaseUnit unit);

    public Collider2D triggerCollider;

    // Use this for initialization
    void Start()
    {
        // Only a collider left unassigned is looked up and put to sleep. One set in the Inspector
        // keeps its enabled state.
        if (triggerCollider == null)
        {
            triggerCollider = GetComponent<Collider2D>();
            if (triggerCollider == null)
            {
                Debug.LogError("none collider2D added to an AreaTrigger");
            }

            sleep();
        }
    }

    public void sleep()
    {
        triggerCollider.enabled = false;
    }

    public void action()
    {
        //enable trigger
        triggerCollider.enabled = true;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Brick")
        {
            BaseUnit unit = collision.gameObject.GetComponent<BaseUnit>();
        }
    }
}
