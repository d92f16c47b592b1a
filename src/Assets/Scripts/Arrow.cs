/*
 * Flies a projectile toward a target at a fixed height of 1 and re-reads the target's position
 * each frame while the target exists. Within 1 unit it destroys itself, spawns the optional
 * effect, and calls BeAttack on the target's Actor with its attacker. After 5 seconds of flight
 * without reaching the target, it destroys itself without dealing a hit.
 */
using UnityEngine;

public class Arrow : MonoBehaviour
{
    public Transform target;

    public Vector3 targetPos;

    public float speed = 10.0f;

    private float timer = 0;

    public Attacker attacker = new Attacker();

    public GameObject destroyEffect;

    private void Update()
    {
        if (Time.timeScale == 0.0f)
        {
            return;
        }
        if (target)
        {
            targetPos = target.position;
        }

        // Flattening y to 1 keeps the arrow level, so the distance-1 hit test compares against
        // this flattened point rather than the target's true height.
        targetPos.y = 1;

        transform.LookAt(targetPos);

        transform.position = Vector3.MoveTowards(transform.position, targetPos, Time.deltaTime * speed);

        if (Vector3.Distance(transform.position, targetPos) <= 1)
        {
            // Destroy is deferred to the end of the frame, so PlayEffect can still read this
            // object's position.
            GameObject.Destroy(gameObject);
            PlayEffect();

            if (target)
            {
                target.GetComponent<Actor>().BeAttack(attacker);
            }

            return;
        }

        timer += Time.deltaTime;
        if (timer >= 5.0f)
        {
            GameObject.Destroy(gameObject);
            PlayEffect();
        }
    }

    public void SetTarget(Transform target)
    {
        this.target = target;
        // Seeding targetPos here gives the arrow a destination to finish at if the target
        // Transform is later destroyed.
        targetPos = target.position;
        targetPos.y = 1;
    }

    private void PlayEffect()
    {
        if (!this.destroyEffect)
        {
            return;
        }

        var instance = GameObject.Instantiate<GameObject>(destroyEffect, transform.position, destroyEffect.transform.rotation);

        GameObject.Destroy(instance, 1);

    }
}
